/*
 * Carries the input for adding reinforcement to a cross-section: an id plus untyped lists of bars
 * and diagram points. IsCorrect checks only presence and minimum counts, not the item types.
 */
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    public class XEP_AddReinfComponentIn
    {
        public XEP_AddReinfComponentIn(double csID, IList reinfBars, IList diagram)
        {
            CsID = csID;
            // The caller's list references are stored, not copied, so later changes to those lists
            // show up here.
            ReinfBars = reinfBars;
            Diagram = diagram;
        }


        public double CsID
        {
            get;
            set;
        }


        /// <summary>
        /// (IList of XEP_ReinfBarWrapper).
        /// </summary>
        public IList ReinfBars
        {
            get;
            set;
        }


        /// <summary>
        /// (IList of XEP_PointWrapper).
        /// </summary>
        public IList Diagram
        {
            get;
            set;
        }
        /// <summary>
        /// Returns true if all items are correctly defined.
        /// </summary>
        internal bool IsCorrect()
        {
            // Null reference.

            if (ReinfBars == null || Diagram == null)
            {
                return false;
            }

            // At least one bar and two diagram points are needed. For example, one bar with a
            // single point fails, while one bar with two points passes.
            if (ReinfBars.Count < 1 || Diagram.Count < 2)
            {
                return false;
            }

            // Correct.

            return true;
        }

    }
}
