using System;
using System.Text;
using Ralnotec.Strings;

namespace Ralnotec {
    public static class SM {
        public const string NotFound = "Identifier not found";

        /// <summary>
        /// Any failure in the lookup, such as a missing key, yields the readable placeholder NotFound instead
        /// of an exception; literal "\n" sequences in resources become real line breaks.
        /// </summary>
        public static string Get(string Key) {
            try {
                return Messages.ResourceManager.GetString(Key).Replace("\\n", "\n");
            } catch { return NotFound; }
        }
    }
}
