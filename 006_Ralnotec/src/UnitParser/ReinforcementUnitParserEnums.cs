using System;
using System.Linq;

namespace Ralnotec.UnitParser
{
    /// <summary>
    /// Enumerates all tokens from which a valid unit can consits.
    /// </summary>
    internal enum Tokens
    {
        error = 8594,
        EOF = 8595,
        ID = 8596,
        NUMBER = 8597
    }

    #region ValueType
    /// <summary>
    /// Structure that serves for yacc. Holds info about numbers, identifiers and operations.
    /// </summary>
    internal struct ValueType
    {
        /// <summary>
        /// UnitOperation for expression, concatenation and power.
        /// </summary>
        public UnitOperation UO;

        /// <summary>
        /// Value for for numbers.
        /// </summary>
        public double D;

        /// <summary>
        /// Value for for strings (identifiers).
        /// </summary>
        public string S;
    }
    #endregion ValueType
} // namespace Ralnotec.UnitParser
