using System;
using System.Reflection;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// Shared ids, degree/radian conversion and the result structure built from a toolbox struct.
    /// </summary>
    public static class CHelpUtils
    {
        /// <summary>
        /// Id of the base (blank) cross-section and of the base force array and force.
        /// </summary>
        public static readonly int s_cssID_SDF_Base = 0;
        /// <summary>
        /// Returned instead of a cross-section id when a section was not created.
        /// </summary>
        public static readonly int s_errorCssCreation = -1;
        /// <summary>
        /// Stripe width that reaches past any cross-section, so a stripe of this width covers it
        /// whole.
        /// </summary>
        public static readonly double s_infiniteStripeWidth = 1.0e6;

        public static double ToRad(double Deg)
        {
            return Deg * Math.PI / 180.0;
        }

        public static double ToDeg(double Rad)
        {
            return Rad * 180.0 / Math.PI;
        }

        /// <summary>
        /// Area of a round bar of diameter D, computed as the script's ReinfBar computes it.
        /// </summary>
        public static double BarArea(double D)
        {
            return Math.PI * Math.Pow(D / 2.0, 2.0);
        }

        /// <summary>
        /// One item per public field of the toolbox struct, keyed by the field name: numbers and
        /// enums as double, nested structs as nested structures.
        /// </summary>
        public static TStructure GenerateResult(object engineStruct)
        {
            TStructure Result = new TStructure("");
            foreach (FieldInfo F in engineStruct.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object Value = F.GetValue(engineStruct);
                if (Value is Enum || Value is IConvertible && !(Value is string))
                    Result[F.Name] = Convert.ToDouble(Value);
                else if (Value != null && F.FieldType.IsValueType)
                    Result[F.Name] = GenerateResult(Value);
                else
                    Result[F.Name] = Value;
            }
            return Result;
        }
    }
}
