using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace Ralnotec.DynamicGraphics
{
    /// <summary>draws a filled polygon</summary>
    class GO_FillPolygon : TGraphicsOp
    {
        PointF[] Points;                //points of the polygon
        Brush B;                        //Brush used to draw
        FillMode FillMode;              //decides the inside of the polygon

        /// <summary>Initializes the instance.</summary>
        /// <param name="Points">points of the polygon</param>
        /// <param name="B">Brush used to draw</param>
        /// <param name="FillMode">decides the inside of the polygon</param>
        public GO_FillPolygon(IEnumerable<PointF> Points, Brush B, FillMode FillMode)
        {
            // The points are copied, so later changes to the caller's collection do not affect the
            // polygon.
            this.Points = new List<PointF>(Points).ToArray();
            this.B = B;
            this.FillMode = FillMode;
        }

        /// <summary>Enlarges the Rectangle to encapsulate the filled shape.</summary>
        /// <param name="G">the destination Graphics</param>
        /// <param name="TM">the TransformMatrix used to transform the points</param>
        /// <param name="Rect">the Rectangle to enlarge</param>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            foreach (PointF Pt in Points)
                GO.Enlarge(Rect, TM.T(Pt));
        }

        /// <summary>Draws the filled shape with the Points transformed by TM</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            // A MyLinearGradientBrush cannot be painted directly and is converted using the
            // current transform.
            if (B is MyLinearGradientBrush)
                G.FillPolygon((B as MyLinearGradientBrush).GetLGB(TM), Points.Select(Pt => TM.T(Pt)).ToArray(), FillMode);
            else
                G.FillPolygon(B, Points.Select(Pt => TM.T(Pt)).ToArray(), FillMode);
        }
    }

    /// <summary>draws a filled ellipse</summary>
    class GO_FillEllipse : TGraphicsOp
    {
        float X1, Y1, Width, Height;    //center and size of the ellipse
        Brush B;                        //a brush used to draw

        /// <summary>
        /// Initiates a new instance of the filled ellipse to draw.
        /// </summary>
        /// <param name="_X1">X1 and Y1 is the center of the ellipse</param>
        /// <param name="_Y1">X1 and Y1 is the center of the ellipse</param>
        /// <param name="_Width">Width and Height of the defining rectangle</param>
        /// <param name="_Height">Width and Height of the defining rectangle</param>
        /// <param name="B">the Brush used to fill</param>
        public GO_FillEllipse(float _X1, float _Y1, float _Width, float _Height, Brush B)
        {
            X1 = _X1;
            Y1 = _Y1;
            Width = _Width;
            Height = _Height;
            this.B = B;
        }

        /// <summary>Enlarges the Rectangle to eincapsulate the ellipse</summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            double a = Width / 2;
            double b = Height / 2;
            // The rim is sampled every 30°, 12 points in all, so the box is approximate. Rotated
            // ellipses can bulge slightly past the sampled points.
            double dFi = 30 * Math.PI / 180;
            for (int i = 0; i < 12; i++)
            {
                double Fi = i * dFi;
                // Between 90° and 270° the tangent has the wrong sign for the quadrant, so k
                // mirrors the point to the left side.
                double k = (Fi > Math.PI / 2 && Fi <= 3 * Math.PI / 2) ? -1 : 1;
                double tg = Math.Tan(Fi);
                // r is the x-extent for the ray with slope tg. At 90° Math.Tan gives a huge value,
                // so r is close to 0 and the point lands near (X1, Y1 ± b).
                double r = Math.Sqrt(1 / (1 / (a * a) + Math.Pow(tg / b, 2)));
                GO.Enlarge(Rect, TM.T(X1 + k * r, Y1 + k * r * tg));
            }
        }

        /// <summary>Draws the ellipse.</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            Matrix M = G.Transform;
            // X1 and Y1 are offset by half the size to get a corner, so this treats them as the
            // center.
            PointF P1 = TM.T(X1 - Width / 2, Y1 - Height / 2);
            G.TranslateTransform(P1.X, P1.Y);
            if (TM.Angle != 0) G.RotateTransform((float)TM.Angle);
            // NTM keeps the zoom without the rotation, because the Graphics rotation has already
            // been applied, and its origin is placed so the gradient lines up inside the
            // translated frame.
            TTransformMatrix NTM = TM.Clone();
            NTM.Rotate(-TM.Angle);
            NTM.dX = 0; NTM.dY = 0;
            PointF P2 = NTM.T(Width / 2, Height / 2);
            NTM.dX = P2.X; NTM.dY = P2.Y;
            if (B is MyLinearGradientBrush)
                G.FillEllipse((B as MyLinearGradientBrush).GetLGB(NTM), 0, 0, Width * (float)TM.ZoomX, Height * (float)TM.ZoomY);
            else
                G.FillEllipse(B, 0, 0, Width * (float)TM.ZoomX, Height * (float)TM.ZoomY);
            G.Transform = M;
        }
    }
}
