using System.Collections.Concurrent;

namespace Ralnotec
{
    /// <summary>
    /// Error/warning/note lists by source file, each loaded once and shared by all calculations of
    /// the process (the server calculates on several threads).
    /// </summary>
    public static class EWN_ListCollection
    {
        private static ConcurrentDictionary<string, TEWN_List> Lists = new ConcurrentDictionary<string, TEWN_List>();

        /// <summary>
        /// A file that cannot be read gives an empty list (TEWN_List.LoadFromXML), whose lookups
        /// return the code itself.
        /// </summary>
        public static TEWN_List GetList(string SourceFile)
        {
            return Lists.GetOrAdd(SourceFile.ToUpperInvariant(), Key => new TEWN_List(SourceFile));
        }
    }
}
