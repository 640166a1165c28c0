/*
 * Translates between toolbox interop types and this library's wrapper enums and load records. The
 * enum switches match each known member and send any other value to a fixed fallback instead of
 * throwing. The force-context methods copy a LoadForce into the toolbox's multi-design struct,
 * read one back, or build an all-zero struct that carries only an index and a type.
 */
using System;
using TDims = Interop.EP_ConcreteToolboxLib;
using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec.ConcreteDLL.General
{
    static class Conventor
    {
        internal static XEP_PODresult_IDLWrapper Convert(TDims.eEP_PODresult data)
        {
            switch (data)
            {
                case TDims.eEP_PODresult.eEP_PODresult_NotDone: return XEP_PODresult_IDLWrapper.eEP_PODresult_NotDone;
                case TDims.eEP_PODresult.eEP_PODresult_OK: return XEP_PODresult_IDLWrapper.eEP_PODresult_OK;
                case TDims.eEP_PODresult.eEP_PODresult_NotOK: return XEP_PODresult_IDLWrapper.eEP_PODresult_NotOK;
                // Any value outside the three listed members falls back to NotDone.
                default: return XEP_PODresult_IDLWrapper.eEP_PODresult_NotDone;
            }
        }

        internal static TDims.eEP_Bool Convert(this XEP_BoolWrapper data)
        {
            switch (data)
            {
                case XEP_BoolWrapper.eEP_False: return TDims.eEP_Bool.eEP_False;
                case XEP_BoolWrapper.eEP_True: return TDims.eEP_Bool.eEP_True;
                // An unlisted wrapper value is treated as true.
                default: return TDims.eEP_Bool.eEP_True;
            }
        }

        internal static XEP_BoolWrapper Convert(this TDims.eEP_Bool data)
        {
            switch (data)
            {
                case TDims.eEP_Bool.eEP_False: return XEP_BoolWrapper.eEP_False;
                case TDims.eEP_Bool.eEP_True: return XEP_BoolWrapper.eEP_True;
                // The same fallback holds in this direction: an unlisted toolbox value also
                // becomes true.
                default: return XEP_BoolWrapper.eEP_True;
            }
        }

        /// <summary>
        /// index and typeForce come from the caller rather than from source, so one LoadForce can
        /// be sent under several indices or types.
        /// </summary>
        internal static TDims.SEP_Force4MutliDesingContext Convert(LoadForce source, Int32 index, TDims.eEP_Force4MutliDesingType typeForce)
        {
            return new TDims.SEP_Force4MutliDesingContext
            {
                m_type = typeForce,
                m_index = index,
                m_normalForce = source.N,
                m_bendingMomentY = source.My,
                m_bendingMomentZ = source.Mz,
                m_Vy = source.Vy,
                m_Vz = source.Vz,
                m_Mx = source.Mx,
                m_biaxCoef = source.BiaxCoef,
                m_unsortedIndex = (int)source.UnsortedIndex,
                m_compressionPortion = source.CompressionPortion
            }; 
        }

        /// <summary>
        /// m_index and m_type are not read back, so a round trip through both Convert methods keeps
        /// the forces and the unsorted index but drops the caller's index and type.
        /// </summary>
        internal static LoadForce Convert(TDims.SEP_Force4MutliDesingContext source)
        {
            return new LoadForce
            {
                UnsortedIndex = source.m_unsortedIndex,
                N = source.m_normalForce,
                My = source.m_bendingMomentY,
                Mz = source.m_bendingMomentZ,
                Vy = source.m_Vy,
                Vz = source.m_Vz,
                Mx = source.m_Mx,
                BiaxCoef = source.m_biaxCoef,
                CompressionPortion = source.m_compressionPortion
            };
        }

        /// <summary>
        /// All numeric fields, including m_unsortedIndex, start at zero; only index and typeForce
        /// are set.
        /// </summary>
        internal static TDims.SEP_Force4MutliDesingContext Prepare(Int32 index, TDims.eEP_Force4MutliDesingType typeForce)
        {
            return new TDims.SEP_Force4MutliDesingContext
            {
                m_index = index,
                m_normalForce = 0.0,
                m_bendingMomentY = 0.0,
                m_bendingMomentZ = 0.0,
                m_Vy = 0.0,
                m_Vz = 0.0,
                m_Mx = 0.0,
                m_biaxCoef = 0.0,
                m_type = typeForce,
                m_compressionPortion = 0.0,
                m_unsortedIndex = 0
            };
        }
    }
}
