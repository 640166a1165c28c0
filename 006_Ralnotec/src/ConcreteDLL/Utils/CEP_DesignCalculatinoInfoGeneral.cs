/*
 * Receives general design calculation info from the interop layer: Convert copies the result code,
 * a numeric return value and the design type out of an SEP_DesignCalculatinoInfoOut. The nested
 * result enum takes each member's value from the interop enum, so the plain integer cast in
 * Convert maps each interop code to the member with the same value.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    /// <summary>
    /// Genral Design Calculation Info.<br/>
    /// </summary>
    public class CEP_DesignCalculatinoInfoGeneral
    {
        /// <summary>
        /// Result state of CEP_DesignCalculatinoInfoGeneral.
        /// </summary>
        public enum eDesignCalculatinoInfoResult
        {
            /// <summary>
            /// Not Set.
            /// </summary>
            eNotSet = (int)eEP_DesignCalculatinoInfoResult.eEP_NotSet,
            /// <summary>
            /// No data.
            /// </summary>
            eNoData = (int)eEP_DesignCalculatinoInfoResult.eEP_NoData,
            /// <summary>
            /// Success.
            /// </summary>
            eSucces = (int)eEP_DesignCalculatinoInfoResult.eEP_Succes,
            /// <summary>
            /// No Reinf Calculator.
            /// </summary>
            eNoReinfCalculator = (int)eEP_DesignCalculatinoInfoResult.eEP_NoReinfCalculator,
        }

        /// <summary>
        /// Starts as eAuto; Convert replaces it with the value that
        /// CEP_DesignReinf4MultiForceIn.Convert derives from m_typeDes.
        /// </summary>
        public CEP_DesignReinf4MultiForceIn.eTypeDesign DesType;

        public double RetVal;
        public eDesignCalculatinoInfoResult Result;

        public CEP_DesignCalculatinoInfoGeneral()
        {
            RetVal = 0;
            // Before any Convert the info reads as eNoData with RetVal 0, not eNotSet.
            Result = eDesignCalculatinoInfoResult.eNoData;
            DesType = CEP_DesignReinf4MultiForceIn.eTypeDesign.eAuto;
        }

        public void Convert(SEP_DesignCalculatinoInfoOut outPut)
        {
            Result = (eDesignCalculatinoInfoResult)outPut.m_result;
            RetVal = outPut.m_retVal;
            DesType = CEP_DesignReinf4MultiForceIn.Convert(outPut.m_typeDes);
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
