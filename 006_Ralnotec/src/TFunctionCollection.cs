/*
 * Holds functions keyed by UniqueName and moves them to and from a binary stream. From version
 * 50001 on, the count is followed by functions that are each read in full. Older streams hold all
 * function headers first, followed by each function's program in header order; each program is
 * read with its function pushed on VarScope.
 */
using System.Collections.Generic;
using System.IO;

namespace Ralnotec
{
    public class TFunctionCollection : Dictionary<string, TFunction>
    {
        public TFunctionCollection()
        {
        }

        public TFunctionCollection(TLoadContext LoadContext)
        {
            // A later function with an existing UniqueName replaces the earlier entry.
            if (LoadContext.Version >= 50001)
            {
                int count = LoadContext.BR.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    TFunction function = new TFunction(LoadContext);
                    base[function.UniqueName] = function;
                }
                return;
            }
            int oldCount = LoadContext.BR.ReadInt32();
            // Records the header order, which the program bodies follow in older streams.
            List<string> names = new List<string>();
            for (int j = 0; j < oldCount; j++)
            {
                TFunction function = new TFunction(LoadContext);
                base[function.UniqueName] = function;
                names.Add(function.UniqueName);
            }
            foreach (string name in names)
            {
                try
                {
                    LoadContext.VarScope.Push(base[name]);
                    base[name].Program = new TProgram(Loader.LoadOp(LoadContext) as InstructionList);
                }
                finally
                {
                    // The pop in finally keeps VarScope balanced even if loading a body throws.
                    LoadContext.VarScope.Pop();
                }
            }
        }

        internal void GetCode(TCSCompileContext Context)
        {
            foreach (TFunction function in base.Values)
            {
                function.GetCode(Context, true);
            }
        }

        /// <summary>
        /// Writes only the newer layout, the count followed by each function, which the
        /// version-50001 branch of the loading constructor reads back.
        /// </summary>
        public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(base.Count);
            {
                foreach (TFunction function in base.Values)
                {
                    function.SaveToStream(BW, SaveContext);
                }
                return;
            }
        }
    }
}
