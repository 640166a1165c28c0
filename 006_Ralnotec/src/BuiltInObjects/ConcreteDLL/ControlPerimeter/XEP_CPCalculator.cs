/*
 * Runs a control perimeter calculation through a toolbox calculator and turns its answer into
 * managed result objects. The constructor takes one calculator from the supplied EP_EsaCalculators
 * and keeps it for every call. Calculate first clears the calculator's cross-section and slab
 * points and reloads them from the input. It then calls Calc with the offset and segment test
 * diameter, and finally walks the returned perimeters, curves and points to build an
 * XEP_CPResults. Point values cross the boundary through the two struct conversions at the end.
 */
using System.Collections.Generic;
using Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter.Abstract;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter
{
    public class XEP_CPCalculator : IXEP_CPCalculator
    {
        #region fields, constructors

        /// <summary>
        /// Holds state between calls. The points added by SetInputsIntoCalculator stay in it until
        /// the next ResetAllPoints.
        /// </summary>
        internal IEP_CPCalculator Calculator;

        public XEP_CPCalculator(EP_EsaCalculators Calculators)
        {
            this.Calculator = Calculators.GetCPCalculator();
        }

        #endregion

        #region public methods

        public XEP_ICPResults Calculate(IXEP_CPInput input)
        {
            // Points must be loaded before Calc, because Calc works on whatever points the
            // calculator currently holds.
            SetInputsIntoCalculator(input);
            IEP_CPResult results = Calculator.Calc(input.Offset, input.SegmentTestDiameter);
            return CreateResults(results);
        }

        #endregion

        #region private methods

        private void SetInputsIntoCalculator(IXEP_CPInput input)
        {
            // Clearing first keeps points from a previous Calculate call from mixing into this
            // one.
            Calculator.ResetAllPoints();
            foreach (PointD pointcss in input.CssPointsArray)
            {
                SEP_Point2D Point = ToPoint2D(pointcss);
                // AddCssPoint takes its argument by ref, so the converted struct is put in a local
                // first.
                Calculator.AddCssPoint(ref Point);
            }
            foreach (PointD pointExtend in input.SlabPointsArray)
            {
                SEP_Point2D Point = ToPoint2D(pointExtend);
                Calculator.AddSlabPoint(ref Point);
            }
        }

        private XEP_CPResults CreateResults(IEP_CPResult result)
        {
            List<IXEP_CPerimeter> perimeters = new List<IXEP_CPerimeter>();
            int perimeterCount = result.GetPerimetersCount();
            for (int indexPerimeter = 0; indexPerimeter < perimeterCount; indexPerimeter++)
            {
                IEP_CPerimeter perimeter = result.GetPerimeter(indexPerimeter);
                XEP_CPerimeter perim = CreatePerimeterResult(perimeter);
                perimeters.Add(perim);
            }
            bool bSegmentsCriterion = result.GetSegmentCriterionResult() == eEP_Bool.eEP_True;
            // The status passed here is always eCalcOk; only the segment criterion flag comes from
            // the toolbox result.
            return new XEP_CPResults(perimeters, eCPCalcResult.eCalcOk,bSegmentsCriterion);
        }

        private XEP_CPerimeter CreatePerimeterResult(IEP_CPerimeter perimeter)
        {
            // GetType here is the toolbox interface's own method returning eEP_PerimeterType, not
            // object.GetType, which is why its result fits Convertor.Convert.
            ePerimeterType t = Convertor.Convert(perimeter.GetType());
            double l = perimeter.GetLength();
            double a = perimeter.GetArea();
            SEP_Point2D c = perimeter.GetCentroid();
            IList<IList<PointD>> pts = CreateCurves(perimeter);

            // Wx, Wy, Ex and Ey are not constructor arguments, so they are set through the object
            // initializer.
            return new XEP_CPerimeter(t, l, pts, a, ToPoindD(c)) { Wx = perimeter.GetWx(), Wy = perimeter.GetWy(), Ex = perimeter.GetEx(), Ey = perimeter.GetEy() };
        }

        private IList<IList<PointD>> CreateCurves(IEP_CPerimeter perimeter)
        {
            List<IList<PointD>> curves = new List<IList<PointD>>();
            int curveCount = perimeter.GetCurveNumber();
            for (int curveIndex = 0; curveIndex < curveCount; curveIndex++)
            {
                curves.Add(CreateCurve(perimeter, curveIndex));
            }
            return curves;
        }

        private IList<PointD> CreateCurve(IEP_CPerimeter perimeter, int curveIndex)
        {
            IList<PointD> curve = new List<PointD>();
            int pointCount = perimeter.GetPointNumber(curveIndex);
            for (int pointIndex = 0; pointIndex < pointCount; pointIndex++)
            {
                SEP_Point2D point = perimeter.GetCurvePoint(curveIndex, pointIndex);
                curve.Add(ToPoindD(point));
            }
            return curve;
        }

        private PointD ToPoindD(SEP_Point2D point2D)
        {
            return new PointD(point2D.dX, point2D.dY);
        }

        private SEP_Point2D ToPoint2D(PointD pointD)
        {
            SEP_Point2D point2D;
            point2D.dX = pointD.X;
            point2D.dY = pointD.Y;
            return point2D;
        }

        #endregion

    }
}
