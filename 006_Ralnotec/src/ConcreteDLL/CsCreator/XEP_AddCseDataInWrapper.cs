/*
 * Builds the interop input structure for adding a component. The constructor fixes three settings:
 * recalculation on, no move, and same materials per component type. Convert maps each setting
 * through the Conventor overloads. The setters are private and only the constructor assigns them,
 * so every instance converts to these same values.
 */
using System;
using Interop.EP_ConcreteToolboxLib;
using Ralnotec.ConcreteDLL.General;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    /// <summary>
    /// IDL structure SEP_AddCseDataInWrapper.
    /// </summary>
    internal class XEP_AddCseDataInWrapper
    {

        #region Constructor

        internal XEP_AddCseDataInWrapper()
        {
            RecalculatePod = General.XEP_BoolWrapper.eEP_True;

            MoveType = XEP_CssCompAddCreateMoveTypeWrapper.eEP_CssCompAddCreateMoveType_NoMove;

            WDdiagramInputType = XEP_WDdiagramInputTypeWrapper.eEP_WDdiagramInputType_InOneComponentTypeAreSameMaterials;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Conversion to the IDL structure.
        /// </summary>
        internal SEP_AddCseDataIn Convert()
        {
            // The struct is declared without new, so C# definite assignment requires every field
            // to be set before return. If a field is added to SEP_AddCseDataIn, this method will
            // not compile until that field is assigned.
            SEP_AddCseDataIn tRes;

            tRes.moveType = Conventor.Convert(MoveType);
            tRes.wdInputType = Conventor.Convert(WDdiagramInputType);
            // The bool wrapper goes through General.Conventor, not the CsCreator Conventor, which
            // handles only the component enums.
            tRes.recalculatePOD = General.Conventor.Convert(RecalculatePod);

            return tRes;
        }                                             // Convert()


        #endregion Methods

        #region Properties

        internal XEP_BoolWrapper RecalculatePod
        {
            get;
            private set;
        }

        internal XEP_CssCompAddCreateMoveTypeWrapper MoveType
        {
            get;
            private set;
        }

        internal XEP_WDdiagramInputTypeWrapper WDdiagramInputType
        {
            get;
            private set;
        }
        #endregion Properties

    }
}
