/*
 * Models a cross-section outline as one or more polygon components of PointF, built from
 * TStructure data or a point list, and renders it into a TGraphics. TCrossSection keeps two views
 * in step: setting Outline replaces all components with a single one, and setting Components
 * rebuilds Outline by joining every component's points in order. The constructors assign the
 * backing fields directly, so only the point-list constructor goes through the Outline setter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Collections;
using Ralnotec.DynamicGraphics;

namespace Ralnotec.CrossSection
{
    public class TCSComponentCollection : List<TCSComponent>
    {
        public TCSComponentCollection()
        {
        }

        public TCSComponentCollection(object ComponentIO)
        {
            // A single TStructure gives one component. Anything else is enumerated as a list of
            // TStructure, giving one component each. In both cases the points are read from the
            // Shape.Point key.
            if (ComponentIO is TStructure)
            {
                IList CS = (ComponentIO as TStructure)["Shape.Point", false] as IList;
                Add(new TCSComponent((from P in CS.Cast<dynamic>() select (PointF)CF.ToPointF(P)).ToList()));
            }
            else
                foreach (TStructure IO in ComponentIO as IList)
                {
                    IList CS = IO["Shape.Point", false] as IList;
                    Add(new TCSComponent((from P in CS.Cast<dynamic>() select (PointF)CF.ToPointF(P)).ToList()));
                }
        }
    }

    public class TCSComponent
    {
        List<PointF> _Outline;
        public List<PointF> Outline
        {
            set { _Outline = value; }
            get { return _Outline; }
        }

        public TCSComponent(List<PointF> Points)
        {
            Outline = Points;
        }
    }

    public class TCrossSection
    {
        TCSComponentCollection _Components;
        List<PointF> _Outline = new List<PointF>();

        public List<PointF> Outline
        {
            set
            {
                _Outline = value;
                Components.Clear();
                // The new component shares the same list instance as _Outline.
                Components.Add(new TCSComponent(value));
            }
            get { return _Outline; }
        }

        public TCSComponentCollection Components
        {
            set
            {
                _Components = value;
                _Outline = new List<PointF>();
                foreach (TCSComponent item in value)
                    _Outline.AddRange(item.Outline);
            }
            get { return _Components; }
        }

        public TCrossSection()
        {
            _Components = new TCSComponentCollection();
        }

        public TCrossSection(IList<dynamic> Points)
        {
            // This must come first, because the Outline setter clears Components.
            _Components = new TCSComponentCollection();
            Outline = (from p in Points select (PointF)CF.ToPointF(p)).ToList();
        }

        public TCrossSection(TStructure IO)
        {
            // Only _Components is set, so Outline stays the empty list from its initializer.
            _Components = new TCSComponentCollection(IO["CS.Component",false]);
        }

        public TGraphics GetOutlineGraphics()
        {
            Pen pen = new Pen(Color.Black, 2);
            SolidBrush SBr = new SolidBrush(Color.Silver);
            TGraphics G = new TGraphics(null);
            foreach (TCSComponent component in Components)
            {
                // Filling before drawing puts the black outline on top of the silver fill.
                G.FillPolygon(component.Outline, SBr);
                G.DrawPolyLine(component.Outline, pen);
            }
            return G;
        }
    }
}
