using System;

namespace Ralnotec.BuiltInObjects
{
    /// <summary>
    /// Marker attributes of built-in object classes.
    /// </summary>
    public static class IDLSKey
    {
        /// <summary>
        /// Marker only; nothing reads it at run time.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class RalnotecIDLSKey : Attribute
        {
        }
    }
}
