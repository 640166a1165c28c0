/*
 * Builds expression-tree nodes that convert a value to a target type. Convert dispatches on the
 * target's full name. The eleven listed numeric types become calls to the System.Convert overload
 * for the source expression's static type, and every other type uses Expression.Convert.
 */
using System;
using System.Linq.Expressions;

namespace Ralnotec
{
    internal static class EAPI
    {
        public static Expression ToString(Expression E)
        {
            // Calls ToString() through E's static type, so a null reference-type value throws when
            // the compiled tree runs.
            return Expression.Call(E, E.Type.GetMethod("ToString", new Type[] { }));
        }

        public static Expression ToDouble(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToDouble", new Type[] { E.Type }), E);
        }
        /// <summary>
        /// The helpers from here to ToDecimal follow the same pattern, each for its own target
        /// type.
        /// </summary>
        public static Expression ToSingle(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToSingle", new Type[] { E.Type }), E);
        }
        public static Expression ToInt16(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToInt16", new Type[] { E.Type }), E);
        }
        public static Expression ToInt32(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToInt32", new Type[] { E.Type }), E);
        }
        public static Expression ToInt64(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToInt64", new Type[] { E.Type }), E);
        }
        public static Expression ToUInt16(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToUInt16", new Type[] { E.Type }), E);
        }
        public static Expression ToUInt32(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToUInt32", new Type[] { E.Type }), E);
        }
        public static Expression ToUInt64(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToUInt64", new Type[] { E.Type }), E);
        }
        public static Expression ToByte(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToByte", new Type[] { E.Type }), E);
        }
        public static Expression ToSByte(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToSByte", new Type[] { E.Type }), E);
        }
        public static Expression ToDecimal(Expression E)
        {
            return Expression.Call(typeof(Convert).GetMethod("ToDecimal", new Type[] { E.Type }), E);
        }

        public static Expression Convert(Expression E, Type T)
        {
            // Numeric targets go through System.Convert, which also accepts string sources and
            // rounds instead of truncating. Converting a double 2.5 to Int32 gives 2 here, where a
            // plain Expression.Convert cast would give 2 by truncation and 3.7 would give 3 rather
            // than 4.
            switch (T.FullName)
            {
                case "System.Double": return ToDouble(E);
                case "System.Single": return ToSingle(E);
                case "System.Int16": return ToInt16(E);
                case "System.Int32": return ToInt32(E);
                case "System.Int64": return ToInt64(E);
                case "System.UInt16": return ToUInt16(E);
                case "System.UInt32": return ToUInt32(E);
                case "System.UInt64": return ToUInt64(E);
                case "System.Byte": return ToByte(E);
                case "System.SByte": return ToSByte(E);
                case "System.Decimal": return ToDecimal(E);
                // Any other target, including nullable numerics whose FullName differs, becomes a
                // cast conversion, which throws while the tree is built when no conversion exists.
                default: return Expression.Convert(E, T);
            }
        }
    }
}
