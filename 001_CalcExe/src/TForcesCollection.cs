/*
 * Maps integer IDs to internal-force records. It persists them as an Int32 count followed, for
 * each entry, by the Int32 key and the record written through DiskCache. The IMyList members give
 * index-style access, where the index is the dictionary key and not a position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using Ralnotec;

namespace CalcExe
{
    public class TForcesCollection : Dictionary<int, TInternalForces>, IMyList
    {
        public TForcesCollection()
            : base()
        {
        }

        /// <summary>
        /// Assigns through the indexer, so a key repeated in the stream keeps the last record; a
        /// loaded object that is not a TInternalForces is stored as null.
        /// </summary>
        public TForcesCollection(BinaryReader BR, TDataCache DataCache, TMember Member)
            : base()
        {
            int numRec = BR.ReadInt32();
            for (int nr = 0; nr < numRec; nr++)
            {
                this[BR.ReadInt32()] = DiskCache.LoadObjectFromStream(BR, DataCache, Member) as TInternalForces;
            }
        }

        public void SaveToStream(BinaryWriter BW)
        {
            BW.Write(Count);
            foreach (KeyValuePair<int, TInternalForces> tmpEl in this)
            {
                BW.Write(tmpEl.Key);
                DiskCache.SaveObjectToStream(BW, tmpEl.Value);
            }
        }

        Object IMyList.GetValue(int Index)
        {
            TInternalForces res;
            if (TryGetValue(Index, out res))
                return res;
            throw new Exception(String.Format("No combination with ID '{0}' exists!", Index));
        }

        /// <summary>
        /// A Value of any other type is stored as null under that key.
        /// </summary>
        void IMyList.SetValue(int Index, Object Value)
        {
            this[Index] = Value as TInternalForces;
        }
    }
}
