/*
 * Drives the concrete toolbox's cross-section creator to build a section from shape points and a
 * material diagram, to add concrete or reinforcement components to it, and to move it. Each public
 * operation first validates its input and the Available flag, then runs prepare data, then the
 * items, then a create, add or move call on the one shared creator, and converts the toolbox
 * result into a wrapper result. Any exception turns into a not-OK result rather than escaping.
 * After a toolbox attempt the matching Log overload writes the inputs and outcome to the context
 * trace when tracing is active. The internal wrapper classes translate between these wrappers and
 * the toolbox's SEP_ structures.
 */
using System;
using System.Collections;
using Interop.EP_ConcreteToolboxLib;
using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    /// <summary>
    /// Interface object class for CsCreator
    /// </summary>
    public class XEP_CsCreator
    {
        /// <summary>
        /// One creator instance serves every operation, so the prepare, item and create or add
        /// calls of one operation feed the same object in sequence.
        /// </summary>
        private readonly EP_CSECreator m_cseCreator;
        /// <summary>
        /// May be null; every Log overload checks for null before touching Trace, so a missing
        /// context only disables tracing.
        /// </summary>
        private readonly TInterfaceObjectBaseContext m_toolBoxContext;

        public XEP_CsCreator(EP_CSECreator creator, TInterfaceObjectBaseContext toolBoxContext)
        {
            m_cseCreator = creator;
            m_toolBoxContext = toolBoxContext;
        }

        /// <summary>
        /// Gates every toolbox call: unless it equals eAvailable.Available, operations return their
        /// failure result without calling the creator or logging. Only code in this assembly can
        /// set it.
        /// </summary>
        internal eAvailable Available { get; set; }

        public XEP_CreateCs4MoreShapesIn CreateCreateCs4MoreShapesIn(double csID, IList shape, IList diagram)
        {
            return new XEP_CreateCs4MoreShapesIn(csID, shape, diagram);
        }
        public XEP_AddConcreteComponentIn CreateAddConcreteComponentIn(double csID, IList shape, IList diagram)
        {
            return new XEP_AddConcreteComponentIn(csID, shape, diagram);
        }


        public XEP_AddReinfComponentIn CreateAddReinfComponentIn(double csID, IList reinfBars, IList diagram)
        {
            return new XEP_AddReinfComponentIn(csID, reinfBars, diagram);
        }

        /// <summary>
        /// The move type is fixed here to the geometric-centre move, so callers of this factory
        /// cannot pick another mode.
        /// </summary>
        public XEP_MoveCseIn CreateMoveCseIn(double csID)
        {
            return new XEP_MoveCseIn(csID, XEP_cssMoveType_IDLWrapper.eEP_CssMoveType_Move2GeometricCenter);
        }

        /// <summary>
        /// Builds a new cross-section: a null or incorrect input yields IncorrectInput, an
        /// unavailable toolbox yields ToolBoxNotAvailable, and both return before any toolbox call
        /// or trace output.
        /// </summary>
        public XEP_CreateCs4MoreShapesOut CreateCs4MoreShapes(XEP_CreateCs4MoreShapesIn input)
        {
            var retval = new XEP_CreateCs4MoreShapesOut();
            if (input == null || !input.IsCorrect())
            {
                retval.Result = XEP_eCreateResult.eCreateResult_IncorrectInput;
                return retval;
            }
            if (Available != eAvailable.Available)
            {
                retval.Result = XEP_eCreateResult.eCreateResult_ToolBoxNotAvailable;
                return retval;
            }

            if (Available == eAvailable.Available)
            {
                try
                {
                    var preparationData = new XEP_CsePreparationDataWrapper();
                    preparationData.Prepare(input);
                    // The preparation data must reach the creator before any items, because the
                    // items that follow belong to the section being prepared.
                    m_cseCreator.PrepareCseData(preparationData.Convert());

                    // Shape points go in first, then the diagram points tagged as concrete, all
                    // through the same AddCseItem call.
                    foreach (var cseItem in XEP_CseItemWrapper.PrepareShapePoints(input.Shape))
                        m_cseCreator.AddCseItem(cseItem);

                    foreach (var cseItem in XEP_CseItemWrapper.PrepareDiagPoints(input.Diagram, XEP_compType_IDLWrapper.eEP_compType_Concrete))
                        m_cseCreator.AddCseItem(cseItem);

                    // A fresh creation input always carries the defaults set in its constructor:
                    // no move, and same materials within one component type.
                    var cseCreationIn = new XEP_CseCreationInWrapper();
                    var cseCreationOut = new XEP_CseCreationOutWrapper();
                    cseCreationOut.Convert(m_cseCreator.CreateCseData(cseCreationIn.Convert()));
                    // Only the explicit failure value counts as failure; any other converted
                    // result is reported as OK.
                    if (cseCreationOut.Result == XEP_CssCreationResultWrapper.eEP_CssCreationFailed)
                    {
                        retval.Result = XEP_eCreateResult.eCreateResult_NotOK;
                    }
                    else
                    {
                        retval.Result = XEP_eCreateResult.eCreateResult_OK;
                        // CsID is copied to the output only on success, so a failed attempt
                        // returns without it.
                        retval.CsID = input.CsID;
                    }
                }
                catch (Exception)
                {
                    // A thrown toolbox or conversion error is reported like a failed creation, and
                    // Log still runs afterwards.
                    retval.Result = XEP_eCreateResult.eCreateResult_NotOK;
                }
                Log(input, retval);
            }
            return retval;
        }

        /// <summary>
        /// Adds a concrete component with the same prepare-then-items sequence as creation, but
        /// finishes with AddCseData and returns the toolbox's adding result unchanged. Invalid
        /// input and an unavailable toolbox both give eEP_CssAddingResult_NotOK, so callers cannot
        /// tell them apart.
        /// </summary>
        public XEP_AddConcreteComponentOut AddConcreteComponent(XEP_AddConcreteComponentIn input)
        {
            var retval = new XEP_AddConcreteComponentOut();
            if (input == null || !input.IsCorrect())
            {
                retval.Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotOK;
                return retval;
            }
            if (Available != eAvailable.Available)
            {
                retval.Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotOK;
                return retval;
            }

            if (Available == eAvailable.Available)
            {
                try
                {
                    var preparationData = new XEP_CsePreparationDataWrapper();
                    preparationData.Prepare(input);
                    m_cseCreator.PrepareCseData(preparationData.Convert());

                    foreach (var cseItem in XEP_CseItemWrapper.PrepareShapePoints(input.Shape))
                        m_cseCreator.AddCseItem(cseItem);

                    foreach (var cseItem in XEP_CseItemWrapper.PrepareDiagPoints(input.Diagram, XEP_compType_IDLWrapper.eEP_compType_Concrete))
                        m_cseCreator.AddCseItem(cseItem);


                    var cseCreationIn = new XEP_AddCseDataInWrapper();

                    var cseCreationOut = new XEP_AddCseDataOutWrapper();
                    cseCreationOut.Convert(m_cseCreator.AddCseData(cseCreationIn.Convert()));
                    // The adding result is passed through as converted, with no mapping to a
                    // separate result enum as in CreateCs4MoreShapes.
                    retval.Result = cseCreationOut.Result;

                }
                catch (Exception)
                {
                    retval.Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotOK;
                }
                Log(input, retval);
            }
            return retval;
        }

        /// <summary>
        /// Same flow as AddConcreteComponent, except that the items are reinforcement bars instead
        /// of shape points.
        /// </summary>
        public XEP_AddReinfComponentOut AddReinfComponent(XEP_AddReinfComponentIn input)
        {
            var retval = new XEP_AddReinfComponentOut();
            if (input == null || !input.IsCorrect())
            {
                retval.Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotOK;
                return retval;
            }
            if (Available != eAvailable.Available)
            {
                retval.Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotOK;
                return retval;
            }

            if (Available == eAvailable.Available)
            {
                try
                {
                    var preparationData = new XEP_CsePreparationDataWrapper();
                    preparationData.Prepare(input);
                    m_cseCreator.PrepareCseData(preparationData.Convert());

                    foreach (var cseItem in XEP_CseItemWrapper.PrepareReinfBars(input.ReinfBars))
                        m_cseCreator.AddCseItem(cseItem);

                    // The diagram is tagged as reinforcement here, unlike the concrete tag used
                    // for shape-based components.
                    foreach (var cseItem in XEP_CseItemWrapper.PrepareDiagPoints(input.Diagram, XEP_compType_IDLWrapper.eEP_compType_Reinforcement))
                        m_cseCreator.AddCseItem(cseItem);

                    var cseCreationIn = new XEP_AddCseDataInWrapper();

                    var cseCreationOut = new XEP_AddCseDataOutWrapper();
                    cseCreationOut.Convert(m_cseCreator.AddCseData(cseCreationIn.Convert()));
                    retval.Result = cseCreationOut.Result;
                }
                catch (Exception)
                {
                    retval.Result = XEP_CssAddingResultWrapper.eEP_CssAddingResult_NotOK;
                }
                Log(input, retval);
            }

            return retval;
        }

        /// <summary>
        /// Moves an existing section: it selects the section by id and then asks the creator to
        /// move it with the input's move type. Every failure path reports
        /// eEP_MoveCseResult_NotDone.
        /// </summary>
        public XEP_MoveCseOut MoveCse(XEP_MoveCseIn input)
        {
            var retval = new XEP_MoveCseOut();
            if (input == null || !input.IsCorrect())
            {
                retval.Result = XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NotDone;
                return retval;
            }
            if (Available != eAvailable.Available)
            {
                retval.Result = XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NotDone;
                return retval;
            }

            if (Available == eAvailable.Available)
            {
                try
                {
                    // The double id is truncated to int before selection, for example 3.7 selects
                    // section 3. Selection must come before MoveCseData so that the move acts on
                    // this section.
                    m_cseCreator.SetCSEId((int)input.CsID);
                    var moveIn = new XEP_MoveCseInWrapper { MoveType = input.MoveType };

                    var moveOut = new XEP_MoveCseOutWrapper();
                    moveOut.Convert(m_cseCreator.MoveCseData(moveIn.Convert()));
                    retval.Result = moveOut.Result;
                }
                catch (Exception)
                {
                    retval.Result = XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NotDone;
                }
                Log(input, retval);
            }

            return retval;
        }

        /// <summary>
        /// Traces only the operation name, the input CsID and the result, since a move input
        /// carries no geometry.
        /// </summary>
        private void Log(XEP_MoveCseIn input, XEP_MoveCseOut retval)
        {
            if (m_toolBoxContext != null && m_toolBoxContext.Trace.Active)
            {
                m_toolBoxContext.Trace.TraceInfo("CONCRETE - MoveCse");
                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator result CsID = " + input.CsID);
                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator result = " + retval.Result);
            }
        }


        private void Log(XEP_AddReinfComponentIn input, XEP_AddReinfComponentOut retval)
        {
            if (m_toolBoxContext != null && m_toolBoxContext.Trace.Active)
            {
                m_toolBoxContext.Trace.TraceInfo("CONCRETE - AddReinfComponent");

                m_toolBoxContext.Trace.TraceInfo("CSS Bars: ");
                // Bars are listed as X, Y and diameter with three decimals, for example 0.12345
                // prints as 0.123, using the current culture's decimal separator.
                foreach (var bar in CF.ToReinfBar(input.ReinfBars))
                    m_toolBoxContext.Trace.TraceInfo("  [" + bar.X.ToString("0.000") + "; " + bar.Y.ToString("0.000") + "; " + bar.D.ToString("0.000") + "]");

                m_toolBoxContext.Trace.TraceInfo("Reinforcement Material Diagram: ");
                foreach (var diag in CF.ToPointD(input.Diagram))
                    m_toolBoxContext.Trace.TraceInfo("  [" + diag.X.ToString("0.000") + "; " + diag.Y.ToString("0.000") + "]");

                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator result CsID = " + input.CsID);
                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator result = " + retval.Result);
            }
        }

        /// <summary>
        /// Serves CreateCs4MoreShapes, whose input is an XEP_AddConcreteComponentBase; the output
        /// type picks this overload rather than the AddConcreteComponent one.
        /// </summary>
        private void Log(XEP_AddConcreteComponentBase input, XEP_CreateCs4MoreShapesOut retval)
        {
            if (m_toolBoxContext != null && m_toolBoxContext.Trace.Active)
            {
                m_toolBoxContext.Trace.TraceInfo("CONCRETE - CreateCs4MoreShapes");

                m_toolBoxContext.Trace.TraceInfo("CSS Shape: ");
                foreach (var shape in CF.ToPointD(input.Shape))
                    m_toolBoxContext.Trace.TraceInfo("  [" + shape.X.ToString("0.000") + "; " + shape.Y.ToString("0.000") + "]");

                m_toolBoxContext.Trace.TraceInfo("Concrete Material Diagram: ");
                foreach (var diag in CF.ToPointD(input.Diagram))
                    m_toolBoxContext.Trace.TraceInfo("  [" + diag.X.ToString("0.000") + "; " + diag.Y.ToString("0.000") + "]");

                // Logs the output's CsID, not the input's, so the id appears only as set on the
                // success branch.
                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator CsID = " + retval.CsID);
                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator result = " + retval.Result);
            }
        }

        /// <summary>
        /// Same shape and diagram trace as the creation overload, but it reports the input CsID
        /// because the adding output carries none.
        /// </summary>
        private void Log(XEP_AddConcreteComponentBase input, XEP_AddConcreteComponentOut retval)
        {
            if (m_toolBoxContext != null && m_toolBoxContext.Trace.Active)
            {
                m_toolBoxContext.Trace.TraceInfo("CONCRETE - AddConcreteComponent");

                m_toolBoxContext.Trace.TraceInfo("CSS Shape: ");
                foreach (var shape in CF.ToPointD(input.Shape))
                    m_toolBoxContext.Trace.TraceInfo("  [" + shape.X.ToString("0.000") + "; " + shape.Y.ToString("0.000") + "]");

                m_toolBoxContext.Trace.TraceInfo("Concrete Material Diagram: ");
                foreach (var diag in CF.ToPointD(input.Diagram))
                    m_toolBoxContext.Trace.TraceInfo("  [" + diag.X.ToString("0.000") + "; " + diag.Y.ToString("0.000") + "]");

                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator result CsID = " + input.CsID);
                m_toolBoxContext.Trace.TraceInfo("CONCRETE.CsCreator result = " + retval.Result);
            }
        }
    }

    /// <summary>
    /// Translates one concrete shape point between the wrapper and the toolbox
    /// SEP_CseConcreteShapeItem structure.
    /// </summary>
    internal class XEP_CseConcreteShapeItemWrapper
    {
        /// <summary>
        /// Fills PointData from a toolbox item by converting its m_point in place.
        /// </summary>
        internal void Convert(SEP_CseConcreteShapeItem data)
        {
            PointData.Convert(data.m_point);
        }

        /// <summary>
        /// Builds a toolbox item from the current PointData; the constructor guarantees PointData
        /// is never null here.
        /// </summary>
        internal SEP_CseConcreteShapeItem Convert()
        {
            return new SEP_CseConcreteShapeItem
            {
                m_point = PointData.Convert()
            };
        }

        internal XEP_Point2DWrapper PointData { get; private set; }

        internal XEP_CseConcreteShapeItemWrapper()
        {
            PointData = new XEP_Point2DWrapper();
        }

        /// <summary>
        /// Replaces PointData with a new point and maps input X to the point's Y and input Y to its
        /// Z. For example, (2, 5) becomes Y = 2, Z = 5.
        /// </summary>
        internal void Prepare(PointD input)
        {
            PointData = new XEP_Point2DWrapper();
            PointData.Y = input.X;
            PointData.Z = input.Y;
        }
    }

    internal class XEP_CseCreationInWrapper
    {
        /// <summary>
        /// Conventor maps both wrapper enums to their toolbox counterparts when the structure is
        /// built.
        /// </summary>
        internal SEP_CseCreationIn Convert()
        {
            return new SEP_CseCreationIn
            {
                moveType = Conventor.Convert(MoveType),
                wdInputType = Conventor.Convert(WDdiagramInputType)
            };
        }

        /// <summary>
        /// The setters are private and nothing else here assigns them, so every instance converts
        /// with these two defaults.
        /// </summary>
        internal XEP_CseCreationInWrapper()
        {
            MoveType = XEP_CssCompAddCreateMoveTypeWrapper.eEP_CssCompAddCreateMoveType_NoMove;
            WDdiagramInputType = XEP_WDdiagramInputTypeWrapper.eEP_WDdiagramInputType_InOneComponentTypeAreSameMaterials;
        }

        internal XEP_CssCompAddCreateMoveTypeWrapper MoveType { get; private set; }
        internal XEP_WDdiagramInputTypeWrapper WDdiagramInputType { get; private set; }
    }

    internal class XEP_CseCreationOutWrapper
    {
        /// <summary>
        /// Overwrites the default with the toolbox's converted result.
        /// </summary>
        internal void Convert(SEP_CseCreationOut data)
        {
            Result = Conventor.Convert(data.result);
        }

        /// <summary>
        /// Starts as failed, so an instance that is never converted reads as a failed creation.
        /// </summary>
        internal XEP_CseCreationOutWrapper()
        {
            Result = XEP_CssCreationResultWrapper.eEP_CssCreationFailed;
        }

        internal XEP_CssCreationResultWrapper Result { get; private set; }
    }


}
