using System.Drawing;

namespace Ralnotec.DynamicGraphics
{
    /// <summary>The base class of all the drawing objects</summary>
    abstract class TGraphicsOp
    {
        internal abstract void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect);
        internal abstract void Draw(Graphics G, TTransformMatrix TM);
    }
}
