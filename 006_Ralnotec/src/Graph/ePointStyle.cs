/*
 * Marker shapes for graph points, numbered 0 to 3 from Cross.
 */
namespace Ralnotec.Graph
{
    public enum ePointStyle
    {
        Cross = 0,
        Circle = 1,
        Rect = 2,
        Diamond = 3
    }
}
