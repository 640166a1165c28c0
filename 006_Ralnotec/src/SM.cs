using System;
using System.Text;
using Ralnotec.Strings;

namespace Ralnotec {
    public static class SM {
        /// <summary>
        /// Any failure in the lookup, such as a missing key, yields a readable placeholder instead
        /// of an exception; literal "\n" sequences in resources become real line breaks.
        /// </summary>
        public static string Get(string Key) {
            try {
                return Messages.ResourceManager.GetString(Key).Replace("\\n", "\n");
            } catch { return "Identifier '" + Key + "' not found"; }
        }
    }
}
