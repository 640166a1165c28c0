/*
 * Per-instruction schema data, holding a breakpoint flag and a box used for drawing the schema and
 * for hit testing. The box's X and Y mark the top of a vertical centre line, with Left and Right
 * measured out from it.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Ralnotec
{
    public class TInstInfo
    {
        public TSchemaSize SchemaSize = new TSchemaSize(0, 0, 0);
        public Boolean BreakPoint = false;
        
        public TInstInfo()
        {
        }
    }

    public class TSchemaSize
    {
        public float X, Y, Left, Right, Height;

        public float Width { get { return (Left + Right); } }

        public TSchemaSize(String Text, Font F)
        {
            var Size = CF.MeasureText(Text, F);
            // The text is centred with 3 units of margin on each side and 3 above and below, so a
            // 40 × 14 text gives Left 23, Right 23 and Height 20.
            Left = Size.Width / 2 + 3;
            Right = Size.Width / 2 + 3;
            Height = Size.Height + 6;
        }
        public TSchemaSize(float _Left, float _Right, float _Height)
        {
            Left = _Left;
            Right = _Right;
            Height = _Height;
        }
        public Boolean Contains(PointF P)
        {
            // Bounds are inclusive on all four edges.
            return ((P.X >= X - Left) && (P.X <= X + Right) && (P.Y >= Y) && (P.Y <= Y + Height));
        }
        public Boolean IntersectWith(RectangleF R)
        {
            // The rectangle starts Left units before the centre line and spans the full Width.
            var RR = new RectangleF(X - Left, Y, Width, Height);
            // True when the box overlaps R in any way, including a box that fully contains R.
            return RR.IntersectsWith(R);
        }
        
    }
}
