using System;
using System.Drawing;

namespace Ralnotec
{
    /// <summary>
    /// Extent of drawn content: it only grows through Enlarge. A new block (or one after Reset) is
    /// inverted (Left above Right) until something enlarges it. A non-empty Clip bounds the points
    /// taken in, so content cut off by a clip does not widen the block.
    /// </summary>
    public class TBlockSize
    {
        public float Left, Top, Right, Bottom;
        public RectangleF Clip = RectangleF.Empty;

        public float Width { get { return Right - Left; } }
        public float Height { get { return Bottom - Top; } }

        public TBlockSize()
        {
            Reset();
        }

        public TBlockSize(float _Left, float _Top, float _Right, float _Bottom)
        {
            Left = _Left;
            Top = _Top;
            Right = _Right;
            Bottom = _Bottom;
        }

        internal void Reset()
        {
            Left = Top = float.MaxValue;
            Right = Bottom = float.MinValue;
            Clip = RectangleF.Empty;
        }

        public void Enlarge(double X, double Y)
        {
            float x = (float)X, y = (float)Y;
            if (!Clip.IsEmpty)
            {
                x = Math.Min(Math.Max(x, Clip.Left), Clip.Right);
                y = Math.Min(Math.Max(y, Clip.Top), Clip.Bottom);
            }
            Left = Math.Min(Left, x);
            Top = Math.Min(Top, y);
            Right = Math.Max(Right, x);
            Bottom = Math.Max(Bottom, y);
        }

        public void Enlarge(double X1, double Y1, double X2, double Y2)
        {
            Enlarge(X1, Y1);
            Enlarge(X2, Y2);
        }

        /// <summary>
        /// A block that nothing enlarged (or that got NaN) becomes 0,0,0,0, so no sentinel or NaN
        /// reaches the callers.
        /// </summary>
        public void ClearOnError()
        {
            if (!(Left <= Right) || !(Top <= Bottom) || float.IsInfinity(Width) || float.IsInfinity(Height))
                Left = Top = Right = Bottom = 0;
        }
    }
}
