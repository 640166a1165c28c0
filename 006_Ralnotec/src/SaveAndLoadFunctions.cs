/*
 * Carries state through a save. It holds how extern calculation files are referenced, the stack of
 * calculations being saved and the error messages collected along the way. It also keeps a table
 * that maps each extern filename to a numbered name inside ZIPDir.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using S = System.Linq.Enumerable;

namespace Ralnotec
{
    #region Save

    public class TSaveContext
    {
        public eExternCLCReferenceType EmbedExternCLC;
        int ExternCLCIndex = 0;
        public bool OptimiseMethodCall;

        public TSaveContext(eExternCLCReferenceType _EmbedExternCLC) : this(_EmbedExternCLC, null)
        { }

        public TSaveContext(eExternCLCReferenceType _EmbedExternCLC, string _ZIPDir)
        {
            EmbedExternCLC = _EmbedExternCLC;
            ZIPDir = _ZIPDir;

            // ZIP mode needs a directory. An explicit null fails here, and the one-argument
            // constructor always passes null, so it cannot be used with ZIP.
            if (EmbedExternCLC == eExternCLCReferenceType.ZIP && ZIPDir == null)
                throw new Exception("You have to set ZIPDir to be able use " + eExternCLCReferenceType.ZIP.ToString() + " !");
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the constructor's value replaces
        /// this empty default.
        /// </summary>
        public string ZIPDir = "";

        public Stack<TCalculation> Calculations = new Stack<TCalculation>();

        Dictionary<string, string> ExternCLCs = new Dictionary<string, string>();

        /// <summary>
        /// The first call for a filename assigns the next numbered name, for example Extern_0.clc
        /// and then Extern_1.clc, and returns false. Later calls for the same filename reuse that
        /// name and return true.
        /// </summary>
        public bool GetExternCLCName(string Filename, out string ZIP_RelFilename, out string ZIP_FullFilename)
        {
            bool Exist = ExternCLCs.ContainsKey(Filename);
            if (!Exist)
                ExternCLCs[Filename] = "Extern_" + (ExternCLCIndex++).ToString() + ".clc";

            ZIP_RelFilename = ExternCLCs[Filename];
            ZIP_FullFilename = ZIPDir + @"\" + ZIP_RelFilename;

            return Exist;
        }

        public string[] GetExternCLCFiles()
        {
            // Lists the full paths of every name handed out so far, joined to ZIPDir with a
            // backslash.
            return ExternCLCs.Values.Select(V => ZIPDir + @"\" + V).ToArray();
        }

        public List<string> ErrorMsgs = new List<string>();
    }

    public class TXMLSaveContext
    {
        public bool SaveVariableValue = true;
    }

    #endregion Save
}
