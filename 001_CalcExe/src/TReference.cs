/*
 * Stands in for a structure held in the data cache, identified by a member name and a path inside
 * that member. Each interface member resolves Target afresh and forwards the call, so reads and
 * writes reach the cache's current content rather than a copy taken at creation.
 */
using System.Collections.Generic;
using Ralnotec;
using System.IO;

namespace CalcExe
{
    public class TReference : IReflection, IStructure, IContent
    {

        private TDataCache DataCache;
        public string MemberName;
        public string ParrentMemberName;
        public string Path;

        /// <summary>
        /// If ParrentMemberName is non-empty, the member is looked up among that parent's
        /// RefMembers; otherwise it is looked up in DataCache.Members. The path is then applied
        /// with false as the second index argument, and the result is cast to TStructure.
        /// </summary>
        private TStructure Target
        {
            get
            {
                if(ParrentMemberName?.Length>0)
                {
                    return
                        DataCache.Members[ParrentMemberName].RefMembers[MemberName][Path, false] as TStructure;
                }
                return DataCache.Members[MemberName][Path, false] as TStructure;
            }
        }

        /// <summary>
        /// Splits FullPath at the separator index that EMDReader.GetLinkedMemberID reports. Path is
        /// the text after it, and an index of 0 or less leaves Path empty.
        /// </summary>
        public TReference(TDataCache _DataCache,string FullPath)
        {
            DataCache = _DataCache;
            int SeparatorIndex;
            MemberName = EMDReader.GetLinkedMemberID(FullPath, out SeparatorIndex);
            if (SeparatorIndex>0)
            {
                Path = FullPath.Substring(SeparatorIndex+1);
            }
            else Path = "";
        }

        /// <summary>
        /// Writes the member name, plus a dot and the path when one is set; for example, member B1
        /// with path Sec gives B1.Sec. DiskCache reads this string back through the constructor.
        /// </summary>
        public void SaveToStream(BinaryWriter BW)
        {
            BW.Write(MemberName+(string.IsNullOrEmpty(Path)?"":"."+Path));
        }

        #region IReflection
        public object GetProperty(TContext Context, string PropName)
        {
            return ((IReflection)Target).GetProperty(Context, PropName);
        }

        public void SetProperty(TContext Context, string PropName, object value)
        {
            ((IReflection)Target).SetProperty(Context, PropName, value);
        }

        public object CallMethod(TContext Context, string MethodName, ExpressionList Params)
        {
            return ((IReflection)Target).CallMethod(Context, MethodName, Params);
        }
        #endregion
        #region IStructure
        public object this[string Key] { 
            get { 
                return Target[Key]; 
            } 
            set { 
                Target[Key]=value; 
            } 
        }

        public bool ContainsKey(string Key)
        {
            return Target.ContainsKey(Key);
        }

        public bool TryGetValue(string Key, out object Value)
        {
            return Target.TryGetValue(Key,out Value);
        }
#endregion
#region IContent
        public IEnumerable<KeyValuePair<string, object>> GetContent()
        {
            return Target.GetContent();
        }
#endregion

        #region Overrides
        public override string ToString()
        {
            return "@Ref: " + Target.ToString();
        }
        #endregion
    }
}
