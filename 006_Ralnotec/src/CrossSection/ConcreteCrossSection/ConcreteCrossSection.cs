/*
 * Extends TCrossSection with longitudinal bars and stirrups read from TStructure data, and draws
 * them onto a TGraphics in red. The TStructure constructor first lets the base class build the
 * concrete components, then reads bars from the Beam.Reinforcement.Bar list and stirrups from
 * Beam.Reinforcement.StirrupChars. Bars are drawn as filled circles and stirrups as polylines.
 */
using Ralnotec.DynamicGraphics;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System;

namespace Ralnotec.CrossSection.ConcreteCrossSection
{
    public class TConcreteCrossSection : TCrossSection
    {
        /// <summary>
        /// Both constructors assign this field again, so the initializer's collection is replaced.
        /// </summary>
        private TStirrupCollection _Stirrups = new TStirrupCollection();
        private TReinfBarCollection _LongReinf;

        public TReinfBarCollection LongReinf
        {
            set { _LongReinf = value; }
            get { return _LongReinf; }
        }

        public TStirrupCollection Stirrups
        {
            set { _Stirrups = value; }
            get { return _Stirrups; }
        }

        public TConcreteCrossSection()
        {
            _LongReinf = new TReinfBarCollection();
            _Stirrups = new TStirrupCollection();
        }

        public TConcreteCrossSection(TStructure IO) : base(IO)
        {
            _LongReinf = new TReinfBarCollection(IO["Beam.Reinforcement.Bar",false] as IList);
            _Stirrups = new TStirrupCollection(IO["Beam.Reinforcement.StirrupChars", false] as TStructure);
        }

        public void DrawLongReinf(object Graphics)
        {
            // Graphics is typed as object, so its type is checked at run time, and anything that
            // is not a TGraphics throws.
            if (!(Graphics is TGraphics))
                throw new Exception("Parameter is not a Graphics object.");

            SolidBrush SBr = new SolidBrush(Color.Red);
            TGraphics G = (Graphics as TGraphics);
            foreach (TReinfBar item in LongReinf)
                G.FillCircle(item.X, item.Y, item.D, SBr);

        }

        public void DrawStirrups(object Graphics)
        {
            if (!(Graphics is TGraphics))
                throw new Exception("Parameter is not a Graphics object.");

            Pen Pn = new Pen(Color.Red, 2);
            TGraphics G = (Graphics as TGraphics);
            foreach (TStirrup stirrup in Stirrups)
                G.DrawPolyLine(stirrup.Shape, Pn);
        }
    }

    public class TReinfBarCollection : List<TReinfBar>
    {
        public TReinfBarCollection()
        {
        }

        public TReinfBarCollection(IList BarsIO)
        {
            // Each item is typed dynamic, so the CF.ToReinfBar overload is chosen at run time from
            // the item's actual type.
            foreach (dynamic item in BarsIO)
                Add(CF.ToReinfBar(item));
        }
    }

    public class TStirrupCollection : List<TStirrup>
    {
        public TStirrupCollection()
        {
        }

        public TStirrupCollection(TStructure StirrupsIO)
        {
            // Every branch becomes one stirrup, and all stirrups take the same diameter from the
            // shared D value. For example, two Branch entries with D = 8 give two stirrups of
            // diameter 8.
            foreach (TStructure item in StirrupsIO["Branch"] as IList)
            {
                List<PointF> Points = (from P in (item["Point"] as IList).Cast<dynamic>() select (PointF)CF.ToPointF(P)).ToList();
                Add(new TStirrup(Points, Convert.ToDouble(StirrupsIO["D"])));
            }
        }
    }

    public class TStirrup
    {
        List<PointF> _Shape = new List<PointF>();
        public List<PointF> Shape
        {
            set { _Shape = value; }
            get { return _Shape; }
        }

        public double Diameter;

        public TStirrup(List<PointF> Points, double _Diam)
        {
            _Shape = Points;
            Diameter = _Diam;
        }
    }
}
