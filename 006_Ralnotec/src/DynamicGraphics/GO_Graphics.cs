using System.Drawing;

namespace Ralnotec.DynamicGraphics
{
    /// <summary>This class draws an other TGraphics inside the drawing</summary>
    class GO_Graphics : TGraphicsOp
    {
        float X;                //X of the insertion point
        float Y;                //Y of the insertion point
        float ZoomX;            //horizontal zoom of the inserted drawing
        float ZoomY;            //vertical zoom of the inserted drawing
        float Angle;            //rotation of the inserted drawing
        TGraphics ExtGraphics;  //the inserted drawing

        /// <summary>Creates a new inserted drawing.</summary>
        /// <param name="G">the drawing to insert</param>
        /// <param name="X">X of the insertion point</param>
        /// <param name="Y">Y of the insertion point</param>
        /// <param name="ZoomX">horizontal zoom of the inserted drawing</param>
        /// <param name="ZoomY">vertical zoom of the inserted drawing</param>
        /// <param name="Angle">rotation of the inserted drawing</param>
        public GO_Graphics(TGraphics G, float X, float Y, float ZoomX, float ZoomY, float Angle)
        {
            ExtGraphics = G;
            this.X = X;
            this.Y = Y;
            this.ZoomX = ZoomX;
            this.ZoomY = ZoomY;
            this.Angle = Angle;
        }

        /// <summary>Enlarges the Rectangle to encapsulate the inserted drawing</summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // The zoom and angle of the nested drawing are composed with those of the enclosing
            // transform. ZoomY is negated, which matches the Y flip used in Draw.
            ExtGraphics.ZoomX = TM.ZoomX * ZoomX;
            ExtGraphics.ZoomY = -TM.ZoomY * ZoomY;
            ExtGraphics.Angle = TM.Angle + Angle;
            // After GetSize, ExtGraphics.Size is relative to the insertion point, so it is offset
            // by P.
            ExtGraphics.GetSize(G);
            PointF P = TM.T(X, Y);
            GO.Enlarge(Rect, P.X + ExtGraphics.Size.Left, P.Y + ExtGraphics.Size.Top);
            GO.Enlarge(Rect, P.X + ExtGraphics.Size.Right, P.Y + ExtGraphics.Size.Bottom);
        }

        /// <summary>Draws the inserted drawing.</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            PointF P = TM.T(X, Y);
            // P.Y is negated here because DrawBMP is given the flipped Y zoom.
            ExtGraphics.DrawBMP(G, P.X, -P.Y, TM.ZoomX * ZoomX, -TM.ZoomY * ZoomY, TM.Angle + Angle);
        }
    }
}
