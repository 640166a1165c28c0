/*
 * A drawing contract that takes a System.Drawing Graphics and a size, plus arrow end shapes
 * numbered 0 to 8, with None as 0.
 */
using System.Drawing;

namespace Ralnotec.DynamicGraphics
{
    public interface IInternalGraphics
    {
        void Draw(Graphics G, float Width, float Height);
        void GetSize(Graphics G, float Width, float Height);
    }

    public enum eArrowShape
    {
        None = 0,
        Circle = 1,
        Arrow1 = 2,
        Arrow2 = 3,
        Arrow3 = 4,
        Triangle1 = 5,
        Triangle2 = 6,
        Triangle3 = 7,
        Line = 8
    }
}
