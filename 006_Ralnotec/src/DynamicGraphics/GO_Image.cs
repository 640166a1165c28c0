using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralnotec.DynamicGraphics
{
    /// <summary>This class draws an image</summary>
    class GO_Image : TGraphicsOp
    {
        Image IMG;      //the image to draw
        float X;    //X of left top corner
        float Y;    //Y of left top corner
        float Width;//Width of the image
        float Height;//Height of the image

        /// <summary>
        /// Creates a new image to draw
        /// </summary>
        /// <param name="_IMG">the image to draw</param>
        /// <param name="_X">X of left top corner</param>
        /// <param name="_Y">Y of left top corner</param>
        /// <param name="_Width">Width of the image</param>
        /// <param name="_Height">Height of the image</param>
        public GO_Image(Image _IMG, float _X, float _Y, float _Width, float _Height)
        {
            IMG = _IMG;
            X = _X;
            Y = _Y;
            Width = _Width;
            Height = _Height;
        }

        /// <summary>Enlarges the Rectangle to encapsulate the image</summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            GO.Enlarge(Rect, TM.T(X, Y));
            // The image extends downwards from Y in model space, with Y pointing up, so the second
            // corner is Y - Height.
            GO.Enlarge(Rect, TM.T(X, Y - Height));
            GO.Enlarge(Rect, TM.T(X + Width, Y));
            GO.Enlarge(Rect, TM.T(X + Width, Y - Height));
        }

        /// <summary>Draws the images.</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            PointF P = TM.T(X, Y);
            Matrix M_ = G.Transform;
            G.TranslateTransform(P.X, P.Y);
            if (TM.Angle != 0) G.RotateTransform((float)TM.Angle);
            // The height is negated, which matches the image extending to Y - Height in GetSize.
            G.DrawImage(IMG, 0, 0, (float)TM.ZoomX * Width, -(float)TM.ZoomY * Height);
            G.Transform = M_;
        }
    }
}
