using System;
using System.Collections.Generic;

namespace Ralnotec
{
    /// <summary>
    /// Stack of the extents of the blocks being drawn. Drawn content enlarges the innermost block;
    /// PushBlock starts a block at its origin, PopBlock turns it into the VCSize of the block
    /// component (Width right of the origin, Up above and Down below it).
    /// </summary>
    public class TSizeManager
    {
        private readonly Stack<TBlockSize> Blocks = new Stack<TBlockSize>();
        private readonly Stack<System.Drawing.PointF> Origins = new Stack<System.Drawing.PointF>();

        /// <summary>
        /// Empties the stack; Root (reset to an empty extent) collects the whole drawing.
        /// </summary>
        public void Reset(TBlockSize Root)
        {
            Blocks.Clear();
            Origins.Clear();
            Root.Reset();
            Blocks.Push(Root);
            Origins.Push(new System.Drawing.PointF(0, 0));
        }

        /// <summary>
        /// Starts a block whose extent holds its origin X, Y.
        /// </summary>
        public void PushBlock(float X, float Y)
        {
            Blocks.Push(new TBlockSize(X, Y, X, Y));
            Origins.Push(new System.Drawing.PointF(X, Y));
        }

        public TBlockSize Pop()
        {
            Origins.Pop();
            return Blocks.Pop();
        }

        /// <summary>
        /// Ends the block. With Replace the block's size becomes Size; without it Size (already
        /// holding e.g. a caption) only grows to cover the block.
        /// </summary>
        public void PopBlock(ref VCSize Size, bool Replace)
        {
            System.Drawing.PointF O = Origins.Peek();
            TBlockSize B = Pop();
            float Width = B.Right - O.X, Up = O.Y - B.Top, Down = B.Bottom - O.Y;
            if (Replace)
            {
                Size.Width = Width;
                Size.Up = Up;
                Size.Down = Down;
            }
            else
            {
                Size.Width = Math.Max(Size.Width, Width);
                Size.Up = Math.Max(Size.Up, Up);
                Size.Down = Math.Max(Size.Down, Down);
            }
        }

        public void Enlarge(VisualComponent VC)
        {
            Enlarge(VC.X, VC.Y - VC.Size.Up, VC.X + VC.Size.Width, VC.Y + VC.Size.Down);
        }

        public void Enlarge(float X1, float Y1, float X2, float Y2)
        {
            Blocks.Peek().Enlarge(X1, Y1, X2, Y2);
        }

        public void Enlarge(float X, float Y)
        {
            Blocks.Peek().Enlarge(X, Y);
        }
    }
}
