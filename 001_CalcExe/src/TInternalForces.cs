/*
 * Abstract base for internal-force records. It owns the ID, the IsCritical flag, a lazily created
 * Results structure and an optional map of named sub-combinations, and leaves name lookup and
 * enumeration to subclasses. Scripted calls arrive through CallMethod or CallMethodCompiled. Its
 * stream constructor and SaveToStream define the leading part of the binary layout: ID,
 * IsCritical, Results, then the sub-combination count and pairs. Subclasses extend this layout by
 * reading or writing their own fields afterwards.
 */
using System;
using System.Collections.Generic;
using Ralnotec;
using System.IO;
using System.IO.Compression;
using System.Runtime.CompilerServices;

namespace CalcExe
{
    public abstract class TInternalForces : IResultHolder, IReflection, IStructure, IContent
    {
        public int ID;
        public Dictionary<String, TInternalForces> SubCombi;

        private TStructure _Results;

        public abstract object this[string Key] { get; set; }

        /// <summary>
        /// Created on first read under a lock on the instance, so concurrent readers get the same
        /// TStructure.
        /// </summary>
        public TStructure Results
        {
            get
            {
                lock (this)
                {
                    if (_Results == null)
                        _Results = new TStructure("Results");
                    return _Results;
                }
            }
        }

        public object CallMethod(TContext Context, string MethodName, ExpressionList Params)
        {
            return CF.CallMethod(Context, MethodName, this, Params);
        }

        public object CallMethodCompiled(string MethodName, IRuntimeVariables GlobalVars, object[] Params)
        {
            // Names are compared after upper-casing, so "containsKey" and "CONTAINS" both reach
            // ContainsKey with the text of the first parameter.
            switch (MethodName.ToUpper())
            {
                case "TOSTRING":
                    return ToString();
                case "GETTYPE":
                    return GetType();
                case "CONTAINS":
                    return ContainsKey(Params[0].ToString());
                case "CONTAINSKEY":
                    return ContainsKey(Params[0].ToString());
                default:
                    throw new Exception(String.Format("InternalForces doesn't contain function '{0}'", MethodName));
            }
        }

        public abstract Boolean ContainsKey(String Key);
        public abstract Boolean TryGetValue(String Key, out Object Value);
        public abstract Object GetProperty(TContext Context, String PropName);
        public abstract void SetProperty(TContext Context, String PropName, Object value);

        /// <summary>
        /// Defaults to true for records built in code; the stream constructor overwrites it.
        /// </summary>
        public Boolean IsCritical = true;

        public TInternalForces()
        {
        }

        public TInternalForces(BinaryReader BR, TDataCache DataCache, TMember Member)
        {
            ID = BR.ReadInt32();
            IsCritical = BR.ReadBoolean();
            // Loads the backing field directly, matching SaveToStream, which writes _Results
            // rather than Results and so saves without creating a structure.
            _Results = DiskCache.LoadObjectFromStream(BR, DataCache, Member) as TStructure;
            int numRec = BR.ReadInt32();
            // A count of zero leaves SubCombi null, so an empty map that was saved is read back as
            // null.
            if (numRec > 0)
            {
                SubCombi = new Dictionary<string, TInternalForces>();
                for (int nr = 0; nr < numRec; nr++)
                {
                    SubCombi[BR.ReadString()] = DiskCache.LoadObjectFromStream(BR, DataCache, Member) as TInternalForces;
                }
            }
        }

        public abstract IEnumerable<KeyValuePair<String, Object>> GetContent();
        public virtual void SaveToStream(BinaryWriter BW)
        {
            BW.Write(ID);
            BW.Write(IsCritical);
            DiskCache.SaveObjectToStream(BW, _Results);
            // A null map is written as count 0, which the reader treats the same as an empty one.
            if (SubCombi == null)
                BW.Write(0);
            else
            {
                BW.Write(SubCombi.Count);
                foreach (KeyValuePair<String, TInternalForces> tmp in SubCombi)
                {
                    BW.Write(tmp.Key);
                    DiskCache.SaveObjectToStream(BW, tmp.Value);
                }
            }
        }
    }
}
