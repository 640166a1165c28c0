/*
 * Stores the perimeters from one control perimeter calculation and answers queries for the
 * shortest one, either overall or per perimeter type. Both queries compute on first request and
 * cache the answer, in m_perimeterMin and in m_minimalPerimeters keyed by type. The overall search
 * honours the segment criterion flag, while the per-type search does not.
 */
using Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter.Abstract;
using System.Collections.Generic;
using System.Linq;

namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter
{
    public class XEP_CPResults : XEP_ICPResults
    {
        #region interface properties

        public eCPCalcResult CalcResult { get; private set; }

        public bool SegmentsCriterion { get; private set; }

        #endregion

        #region fields

        private readonly List<IXEP_CPerimeter> m_perimeters;
        /// <summary>
        /// Filled by GetMinimalPerimeter(type), so each type is searched at most once.
        /// </summary>
        private readonly Dictionary<ePerimeterType, IXEP_CPerimeter> m_minimalPerimeters;

        private IXEP_CPerimeter m_perimeterMin;

        #endregion

        #region Constructors

        public XEP_CPResults(List<IXEP_CPerimeter> perimeters, eCPCalcResult calcResult, bool bSegmentsCriterion)
        {
            m_perimeters = perimeters;
            CalcResult = calcResult;
            SegmentsCriterion = bSegmentsCriterion;
            m_minimalPerimeters = new Dictionary<ePerimeterType, IXEP_CPerimeter>();
        }

        #endregion

        #region public methods

        public IXEP_CPerimeter GetMinimalPerimeter()
        {
            // When no perimeter qualifies, the search returns null. A null result is not cached,
            // so the search runs again on the next call.
            if (m_perimeterMin == null)
            {
                m_perimeterMin = FindMinimalPerimeter();
            }

            return m_perimeterMin;
        }

        public IXEP_CPerimeter GetMinimalPerimeter(ePerimeterType type)
        {
            if (m_minimalPerimeters.ContainsKey(type) == false)
            {
                m_minimalPerimeters[type] = FindMinimalPerimeter4Type(type);
            }

            return m_minimalPerimeters[type];
        }

        public double GetPerimeterCount()
        {
            return m_perimeters.Count;
        }

        public IList<IXEP_CPerimeter> GetAllPerimeters()
        {
            // Returns the same list the constructor received, not a copy.
            return m_perimeters;
        }

        #endregion

        #region private methods

        private IXEP_CPerimeter FindMinimalPerimeter()
        {
            IXEP_CPerimeter result = null;

            // Example: with an Inner perimeter of length 2.0 and an OppositeEdges perimeter of
            // length 1.5, the result is the OppositeEdges one when SegmentsCriterion is false and
            // the Inner one when it is true. The strict less-than keeps the first of equal
            // lengths.
            foreach (var perimeter in m_perimeters)
            {
                if (SegmentCriterionFilter(perimeter) == false)
                {
                    if (result == null || perimeter.Length < result.Length)
                    {
                        result = perimeter;
                    }
                }
            }

            return result;
        }

        private IXEP_CPerimeter FindMinimalPerimeter4Type(ePerimeterType type)
        {
            var perims = from p in m_perimeters where p.Type == type select p;

            // First throws InvalidOperationException when no perimeter has the requested type.
            // Otherwise the loop starts from the first match.
            var result = perims.First();
            foreach (var perim in perims)
            {
                if (perim.Length < result.Length)
                {
                    result = perim;
                }
            }

            return result;
        }

        private bool SegmentCriterionFilter(IXEP_CPerimeter perimeter)
        {
            return SegmentsCriterion && perimeter.Type == ePerimeterType.ePerimOppositeEdges;
        }

        #endregion

    }
}
