/*
 * Defines the input for adding a concrete component: a cross-section id plus untyped lists of
 * shape points and diagram points. The base class stores them and checks minimum counts. The
 * derived class adds nothing and only forwards its constructor arguments.
 */
using Interop.EP_ConcreteToolboxLib;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    public class XEP_AddConcreteComponentBase
    {
        public XEP_AddConcreteComponentBase(double csID, IList shape, IList diagram)
        {
            CsID = csID;
            // The list references are kept as given, so the caller and this object share the same
            // lists.
            Shape = shape;
            Diagram = diagram;
        }


        public double CsID
        {
            get;
            set;
        }


        /// <summary>
        /// (IList of XEP_PointWrapper).
        /// </summary>
        public IList Shape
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

            if (Shape == null || Diagram == null)
            {
                return false;
            }

            // The shape needs at least three points and the diagram at least two. For example, a
            // shape of three points with a two-point diagram passes, but two shape points fail.
            if (Shape.Count < 3 || Diagram.Count < 2)
            {
                return false;
            }

            // Correct.

            return true;
        }
    }

    /// <summary>
    /// Exposes the base type under an input-specific name, with identical data and checks.
    /// </summary>
    public class XEP_AddConcreteComponentIn : XEP_AddConcreteComponentBase
    {
        public XEP_AddConcreteComponentIn(double csID, IList shape, IList diagram)
            : base(csID, shape, diagram)
        {
        }
    }
}
