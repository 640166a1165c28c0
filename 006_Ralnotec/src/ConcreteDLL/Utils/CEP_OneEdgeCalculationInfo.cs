/*
 * Unpacks the info for one reinforced edge from an SEP_DesignCalculatinoInfoOut: bar position,
 * diameter, cover, offset, reinforcement area and its coefficient, and the stress state. Convert
 * copies these only when the interop result is the success code; for any other code it zeroes
 * every field and reports eNoData.
 */
using System;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member
    /// <summary>
    /// Edge Info.
    /// </summary>
    public class CEP_OneEdgeCalculationInfo
    {
        public double Ypos;
        public double Zpos;
        public double Diameter;
        public double ReinfCover;
        public double ReinfOffset;
        public double As;
        public double AsCoef;
        public eEdgeStressState StressState;
        public CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult Result;

        public CEP_OneEdgeCalculationInfo()
        {
            Ypos = 0;
            Zpos = 0;
            Diameter = 0;
            ReinfCover = 0;
            ReinfOffset = 0;
            As = 0;
            AsCoef = 0;
            // StressState starts at the enum's zero value rather than a named member.
            StressState = (eEdgeStressState)0;
            Result = CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eNoData;
        }

        public void Convert(SEP_DesignCalculatinoInfoOut outPut)
        {
            // Example: an output carrying the no-reinforcement-calculator code ends in this branch
            // with all values 0 and Result eNoData, so that specific code does not reach the
            // caller.
            if (outPut.m_result != (eEP_DesignCalculatinoInfoResult)CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eSucces)
            {
                Ypos = 0;
                Zpos = 0;
                Diameter = 0;
                ReinfCover = 0;
                ReinfOffset = 0;
                As = 0;
                AsCoef = 0;
                StressState = (eEdgeStressState)0;
                Result = CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eNoData;
                return;
            }

            // The reinforcement point's dX becomes Ypos and its dY becomes Zpos.
            Ypos = outPut.m_oneEdgeInfo.m_reinfPoint.dX;
            Zpos = outPut.m_oneEdgeInfo.m_reinfPoint.dY;
            Diameter = outPut.m_oneEdgeInfo.m_dDiameter;
            ReinfCover = outPut.m_oneEdgeInfo.m_dReinfCover;
            ReinfOffset = outPut.m_oneEdgeInfo.m_dReinfOffset;
            As = outPut.m_oneEdgeInfo.m_dAsReinf;
            AsCoef = outPut.m_oneEdgeInfo.m_dAsReinfCoef;
            StressState = outPut.m_oneEdgeInfo.m_stressState;
            Result = CEP_DesignCalculatinoInfoGeneral.eDesignCalculatinoInfoResult.eSucces;
        }
    }
#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
