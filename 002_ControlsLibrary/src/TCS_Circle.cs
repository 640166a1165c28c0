/*
 * Defines a range attribute for cross-section properties and a circular concrete cross-section.
 * The constructor stores the diameter and adds a first reinforcement layer; Update rebuilds a
 * 36-point outline and then calls Reinf.Update(). PrepareGr reads that outline, so Update must run
 * before PrepareGr.
 */
using System;

using Ralnotec;

namespace ControlsLibrary
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class CSProperty : Attribute
    {
        public double Min { get; private set; }
        public double Max { get; private set; }
        public bool UseUnit { get; private set; }

        public CSProperty(double Min, double Max, bool UseUnit)
        {
            this.Min = Min;
            this.Max = Max;
            this.UseUnit = UseUnit;
        }
    }

    public class TCS_Circle : ConcreteCrossSection
    {
        #region CrossSectionparameters

        [MyCategory("Dimension")]
        [MyDescription("Diameter")]
        [CSProperty(0, 999999, true)]
        public double D { get; set; }

        #endregion

        #region Privat Member
        /// <summary>
        /// 36 steps of π/18 (10°) cover one full turn.
        /// </summary>
        Double AngleStep = Math.PI / 18;
        #endregion

        //konstruktor setzt als erste ReinfoLayer
        public TCS_Circle(double _D)
        {
            D = _D;
            //erste Bewehrungsschicht wird automatisch geladen
            Reinfs.Add(new TCS_Circle_Reinf1(this));
            SelectedReinf = 0;

            FormCode = eFormCodes.fcCircleBulkBased;
        }

        public override void Update()
        {
            Outline = new PointD[36];

            for (int i = 0; i < 36; i++)
            {
                // Each point lies on radius D/2; for example, with D = 2, index 9 (90°) gives
                // roughly (0, 1).
                Outline[i] = new PointD(D * Math.Cos(AngleStep * i) / 2, D * Math.Sin(AngleStep * i) / 2);
            }
            Reinf.Update();
        }

        public override void PrepareGr(DynamicGraphics.TDimStyle DimStyle, PointD? P, bool DrawReinf)
        {
            base.PrepareGr(DimStyle, P, DrawReinf);
            // Index 0 is at angle 0 and index 18 is at angle π, so the dimension spans opposite
            // ends of a diameter.
            Gr.DrawDiameterDim(Outline[0], Outline[18]);
        }
    }
}
