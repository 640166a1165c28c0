/*
 * Converts numbers into enum values of type T through Enum.IsDefined and Enum.ToObject, and
 * returns default(T) when the number names no member instead of producing an undefined value.
 */
using System;

namespace Ralnotec.ConcreteDLL.Utils
{
    /// <summary>
    /// Internal use Only.<br/>
    /// </summary>
    public static class EnumEx
    {
        public static bool TryConvert<T>(int value, out T result)
        {
            // result is default(T) whenever false is returned.
            result = default(T);
            var success = Enum.IsDefined(typeof(T), value);
            if (success)
            {
                result = (T)Enum.ToObject(typeof(T), value);
            }

            return success;
        }

        public static T ConvertDouble<T>(double value)
        {
            // Convert.ToInt32 rounds to the nearest integer, with halves going to the even
            // neighbour, before the lookup: 2.5 gives 2 and 2.6 gives 3, and ConvertInt then
            // checks that value.
            return ConvertInt<T>(Convert.ToInt32(value));
        }

        /// <summary>
        /// Internal use Only.<br/>
        /// </summary>
        public static T ConvertInt<T>(int value)
        {
            T result;
            result = default(T);

            if (Enum.IsDefined(typeof(T), value))
            {
                result = (T)Enum.ToObject(typeof(T), value);
            }

            return result;
        }

        /// <summary>
        /// Internal use Only.<br/>
        /// </summary>
        public static T ConvertEnum<T, E>(E value)
        {
            T result;
            result = default(T);

            if (Enum.IsDefined(typeof(T), value))
            {
                result = (T)Enum.ToObject(typeof(T), value);
            }

            return result;
        }
    }
}
