/*
 * Holds the settable input of a control perimeter calculation. Both point lists are untyped;
 * XEP_CPCalculator enumerates them as PointD, so any other element type fails with an invalid
 * cast.
 */
using Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter.Abstract;
using System;
using System.Collections;

namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter
{
    public class XEP_CPInput : IXEP_CPInput
    {
        public IList CssPointsArray { get; set; }

        public IList SlabPointsArray { get; set; }

        public Double Offset{ get; set; }

        public eCssShapeType CssShapeType { get; set; }

        public double SegmentTestDiameter { get; set; }
    }
}
