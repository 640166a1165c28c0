/*
 * Exposes the System.Convert numeric conversions as instance methods. Each one uses the invariant
 * culture, so text such as "1.5" parses the same whatever the system locale. Bad or out-of-range
 * input raises the usual Convert exceptions; for example, ToByte(300) throws OverflowException. A
 * null argument yields zero, as System.Convert does for null.
 */
using System;
using System.Globalization;

namespace Ralnotec {
    #region CONVERT
    /// <summary>
    /// Every method follows the same pattern, so another target type needs only another one-line
    /// wrapper that passes CultureInfo.InvariantCulture.
    /// </summary>
    [IsConst] public class TConvert {
        public double ToDouble(object O) { return System.Convert.ToDouble(O, CultureInfo.InvariantCulture); }
        public float ToSingle(object O) { return System.Convert.ToSingle(O, CultureInfo.InvariantCulture); }
        public ushort ToUInt16(object O) { return System.Convert.ToUInt16(O, CultureInfo.InvariantCulture); }
        public uint ToUInt32(object O) { return System.Convert.ToUInt32(O, CultureInfo.InvariantCulture); }
        public ulong ToUInt64(object O) { return System.Convert.ToUInt64(O, CultureInfo.InvariantCulture); }
        public short ToInt16(object O) { return System.Convert.ToInt16(O, CultureInfo.InvariantCulture); }
        public Int32 ToInt32(object O) { return System.Convert.ToInt32(O, CultureInfo.InvariantCulture); }
        public Int64 ToInt64(object O) { return System.Convert.ToInt64(O, CultureInfo.InvariantCulture); }
        public sbyte ToSByte(object O) { return System.Convert.ToSByte(O, CultureInfo.InvariantCulture); }
        public byte ToByte(object O) { return System.Convert.ToByte(O, CultureInfo.InvariantCulture); }
        public decimal ToDecimal(object O) { return System.Convert.ToDecimal(O, CultureInfo.InvariantCulture); }
    }
    #endregion
}
