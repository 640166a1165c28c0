/*
 * Stores deformations by integer ID and writes them to and reads them from binary streams through
 * DiskCache. Each TDeformation keeps an ID, a Results structure created on first use and optional
 * named sub-deformations. Script code reaches it through IReflection and IContent, while
 * subclasses supply the indexer, key lookup and property access. The reading constructors take
 * fields in the order SaveToStream writes them, so the two must change together.
 */
using System.Collections.Generic;
using System.IO;

using Ralnotec;
using System;

namespace CalcExe
{
    #region CLASS TDeformations
    public class TDeformationsCollection : Dictionary<int, TDeformation>, IMyList
    {
        public TDeformationsCollection()
        {
        }



        /// <summary>
        /// Layout: entry count, then each int key followed by its deformation object.
        /// </summary>
        public TDeformationsCollection(BinaryReader BR, TDataCache DataCache, TMember Member)
        {
            int Count = BR.ReadInt32();
            for (int i = 0; i < Count; i++) this[BR.ReadInt32()] = DiskCache.LoadObjectFromStream(BR, DataCache, Member) as TDeformation;
        }



        public void SaveToStream(BinaryWriter BW)
        {
            BW.Write(Count);
            foreach (var x in this)
            {
                BW.Write(x.Key);
                DiskCache.SaveObjectToStream(BW, x.Value);
            }
        }



        #region INTERFACE IMyList
        /// <summary>
        /// An unknown ID throws rather than returning null.
        /// </summary>
        object IMyList.GetValue(int Index)
        {
            TDeformation Deformation;
            if (TryGetValue(Index, out Deformation)) return Deformation;
            throw new Exception("No deformation with ID '" + Index.ToString() + "' exists!");
        }

        void IMyList.SetValue(int Index, object Value)
        {
            // A value that is not a TDeformation is stored as null.
            base[Index] = Value as TDeformation;
        }
        #endregion
    }
    #endregion





    #region CLASS TDeformation
    public abstract class TDeformation : IResultHolder, IReflection, IStructure, IContent
    {
        public int ID;
        public Dictionary<string, TDeformation> SubDefs;

        private TStructure _Results;


        #region Constructors

        public TDeformation()
        {
        }



        /// <summary>
        /// Layout: ID, Results, sub-deformation count, then name/object pairs. A count of zero or
        /// less leaves SubDefs null, so an empty SubDefs reloads as null.
        /// </summary>
        public TDeformation(BinaryReader BR, TDataCache DataCache, TMember Member)
        {
            ID = BR.ReadInt32();
            _Results = DiskCache.LoadObjectFromStream(BR, DataCache, Member) as TStructure;
            int i = BR.ReadInt32();
            if (i <= 0) return;
            SubDefs = new Dictionary<string, TDeformation>();
            for (int j = 0; j < i; j++) SubDefs[BR.ReadString()] = DiskCache.LoadObjectFromStream(BR, DataCache, Member) as TDeformation;
        }
        #endregion





        public virtual void SaveToStream(BinaryWriter BW)
        {
            BW.Write(ID);
            DiskCache.SaveObjectToStream(BW, _Results);
            if (SubDefs != null)
            {
                BW.Write(SubDefs.Count);
                foreach (var x in SubDefs)
                {
                    BW.Write(x.Key);
                    DiskCache.SaveObjectToStream(BW, x.Value);
                }
            }
            else
            {
                // A null SubDefs is written as count 0.
                BW.Write(0);
            }
        }






        #region INTERFACE IResultHolder

        #region INTERFACE IStructure
        public abstract object this[string Key]
        {
            get;
            set;
        }



        public abstract bool ContainsKey(string Key);

        public abstract bool TryGetValue(string Key, out object Value);
        #endregion



        public TStructure Results
        {
            get
            {
                // The lock makes concurrent first callers share one instance.
                lock (this)
                {
                    if (_Results == null) _Results = new TStructure("Results");
                    return _Results;
                }
            }
        }





        #region INTERFACE IReflection
        public object CallMethod(TContext Context, string MethodName, ExpressionList Params)
        {
            return CF.CallMethod(Context, MethodName, this, Params);
        }

        public object CallMethodCompiled(string MethodName, System.Runtime.CompilerServices.IRuntimeVariables GlobalVars, object[] Params)
        {
            // Names match case-insensitively; CONTAINS and CONTAINSKEY both test the first
            // parameter's string form.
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
                    throw new Exception("Deformations doesn't contain function '" + MethodName + "'");
            }
        }
        #endregion





        #region INTERFACE IContent
        public abstract object GetProperty(TContext Context, string PropName);




        public abstract void SetProperty(TContext Context, string PropName, object value);




        public abstract IEnumerable<KeyValuePair<string, object>> GetContent();
        #endregion


        #endregion
    }
    #endregion
}
