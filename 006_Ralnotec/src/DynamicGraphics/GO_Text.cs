/*
 * Places one text string in a drawing by passing its stored position, angle, font and alignment to
 * GO helpers: GetTextSize grows the bounding block in the sizing pass, and DrawText renders the
 * text through the transform matrix.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralnotec.DynamicGraphics
{
    /// <summary>This class puts thetext in the drawing</summary>
    class GO_Text : TGraphicsOp
    {
        float X, Y, Angle;
        string TXT;
        Font F;
        Brush B;
        ContentAlignment Alignment;
        Color Color;

        public GO_Text(Color _Color, string _TXT, Font _Font, float _X, float _Y, float _Angle, ContentAlignment Alignment)
        {
            Color = _Color;
            // The brush is built once from the color here and reused by every Draw call.
            B = new SolidBrush(Color);
            TXT = _TXT;
            F = _Font;
            X = _X;
            Y = _Y;
            Angle = _Angle;
            this.Alignment = Alignment;
        }

        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            GO.GetTextSize(TXT, F, TM, X, Y, Angle, Alignment, Rect);
        }

        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            GO.DrawText(G, TXT, F, B, TM, X, Y, Angle, Alignment);
        }
    }
}
