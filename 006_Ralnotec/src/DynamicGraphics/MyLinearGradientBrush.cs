using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralnotec.DynamicGraphics
{
    /// <summary>The class describes a brush for draving filled shapes</summary>
    public class MyLinearGradientBrush : Brush
    {
        public PointD Start;
        public PointD End;
        public Color StartColor;
        public Color EndColor;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="_Start">the brush changes from StartColor to EndColor along a line joinig Start and End points</param>
        /// <param name="_End">the brush changes from StartColor to EndColor along a line joinig Start and End points</param>
        /// <param name="_StartColor">the brush changes from StartColor to EndColor along a line joinig Start and End points</param>
        /// <param name="_EndColor">the brush changes from StartColor to EndColor along a line joinig Start and End points</param>
        public MyLinearGradientBrush(PointD _Start, PointD _End, Color _StartColor, Color _EndColor)
        {
            Start = _Start;
            End = _End;
            StartColor = _StartColor;
            EndColor = _EndColor;
        }

        /// <summary>This function is used internally to get a standard LinearGradientBrush with the given TransformMatrix</summary>
        internal LinearGradientBrush GetLGB(TTransformMatrix TM)
        {
            // The end points go through TM, so the gradient follows moves, rotations and zooms of
            // the drawing. A new brush is created on every call.
            return new LinearGradientBrush(TM.T(Start.X, Start.Y), TM.T(End.X, End.Y), StartColor, EndColor);
        }

        public override object Clone()
        {
            // Points and colours are value types, so the copy shares no state with this brush.
            return new MyLinearGradientBrush(Start, End, StartColor, EndColor);
        }
    }
}
