using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ralnotec.ConcreteDLL.Utils;

namespace Ralnotec
{
    /// <summary>
    /// Conversions of script values for the CONCRETE built-in object.
    /// </summary>
    public static partial class CF
    {
        /// <summary>
        /// A TReinfBar, or a script ReinfBar structure with X, Y, D and optionally Area (else the
        /// area of a round bar of diameter D).
        /// </summary>
        public static TReinfBar ToReinfBar(object B)
        {
            if (B is TReinfBar) return (TReinfBar)B;
            if (B is IReflection)
            {
                IReflection R = B as IReflection;
                TReinfBar Bar = new TReinfBar(Convert.ToDouble(R.GetProperty(null, "X"), IC), Convert.ToDouble(R.GetProperty(null, "Y"), IC), Convert.ToDouble(R.GetProperty(null, "D"), IC));
                if (B is TStructure && (B as TStructure).Contains("Area")) Bar.Area = Convert.ToDouble(R.GetProperty(null, "Area"), IC);
                return Bar;
            }
            throw new Exception("'" + (B == null ? "null" : B.GetType().Name) + "' can not be converted to a reinforcement bar !");
        }

        public static List<TReinfBar> ToReinfBar(IList Bars)
        {
            return Bars.Cast<object>().Select(B => ToReinfBar(B)).ToList();
        }

        /// <summary>
        /// A LoadForce, or a script structure with N, My, Mz, Mx, Vy, Vz (Forces1D); anything else
        /// gives null.
        /// </summary>
        public static LoadForce ToLoadForce(object F)
        {
            if (F is LoadForce) return (LoadForce)F;
            if (F is IReflection)
            {
                IReflection R = F as IReflection;
                Func<string, double> Get = Name => Convert.ToDouble(R.GetProperty(null, Name), IC);
                return new LoadForce(Get("N"), Get("My"), Get("Mz"), Get("Mx"), Get("Vy"), Get("Vz"));
            }
            return null;
        }

        public static List<LoadForce> ToLoadForce(IList Forces)
        {
            return Forces.Cast<object>().Select(F => ToLoadForce(F)).ToList();
        }
    }
}
