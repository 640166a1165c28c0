/*
 * Holds everything loaded for a calculation: merged EMD data in the cache itself, library items
 * for '@' values, and members by key. Library files are read before data files so that '@' lookups
 * during parsing find their items. ReleaseMemory drops or swaps to disk members whose UsageCount
 * is zero, using a temp folder of this instance that the finalizer deletes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Ralnotec;

namespace CalcExe
{
    public class TDataCache : Dictionary<string, object>, IStructure
    {
        /// <summary>
        /// Set by LoadFromDirectory and prefixed to relative names by LoadFromEMD and LoadFile_EMD,
        /// so it must end with a path separator.
        /// </summary>
        public string DataCacheDir;
        public string CacheTempFolder;

        public ConcurrentDictionary<string, TStructure> LibraryItems = new ConcurrentDictionary<string, TStructure>();
        public ConcurrentDictionary<string, TMember> Members = new ConcurrentDictionary<string, TMember>();

        #region Constructors

        public TDataCache()
        {
            // A new GUID gives each cache its own folder; it is created only when ReleaseMemory
            // runs.
            CacheTempFolder = SF.CalcExeDiskCache + Guid.NewGuid().ToString() + "\\";
        }

        /// <summary>
        /// Deletes the temp folder with any swapped member files in it.
        /// </summary>
        ~TDataCache()
        {
            if (Directory.Exists(CacheTempFolder))
                Directory.Delete(CacheTempFolder, true);
        }

        #endregion





        #region LOAD TDATA



        /// <summary>
        /// Library files come from LibItemList.txt, one path per line relative to Dir, or else from
        /// Materials.emd and BasicReinf.emd. Every *.emd directly in Dir except Materials.emd is
        /// then merged in as data, BasicReinf.emd included.
        /// </summary>
        public void LoadFromDirectory(string Dir)
        {
            DataCacheDir = Dir;

            if (File.Exists(Dir + "LibItemList.txt"))
            {
                var LibFilesLines = File.ReadAllLines(Dir + "LibItemList.txt");
                foreach (var Line in LibFilesLines) LoadLibItemFromEMD(Dir + Line);
            }
            else
            {
                if (File.Exists(Dir + "Materials.emd")) LoadLibItemFromEMD(Dir + "Materials.emd");
                if (File.Exists(Dir + "BasicReinf.emd")) LoadLibItemFromEMD(Dir + "BasicReinf.emd");
            }

            var dirInfo = new DirectoryInfo(Dir);
            FileInfo[] allFilesInDir = dirInfo.GetFiles("*.emd", SearchOption.TopDirectoryOnly);
            foreach (var fi in allFilesInDir) if (fi.Name != "Materials.emd")
                {
                    EMDReader.MergeChilds(this, EMDReader.ReadData(this, null, File.ReadAllText(fi.FullName)));
                }
        }



        public void LoadFromStream(IEnumerable<string> Params)
        {
            foreach (var Param in Params) EMDReader.MergeChilds(this, EMDReader.ReadData(this, null, Param));
        }

        public void LoadFromEMD(IEnumerable<string> RelFileNames)
        {
            foreach (var RelFileName in RelFileNames) EMDReader.MergeChilds(this, EMDReader.ReadData(this, null, File.ReadAllText(DataCacheDir + RelFileName)));
        }

        public void LoadFile_Stream(string Data)
        {
            EMDReader.MergeChilds(this, EMDReader.ReadData(this, null, Data));
        }
        public void LoadFile_EMD(string RelFileName)
        {
            EMDReader.MergeChilds(this, EMDReader.ReadData(this, null, File.ReadAllText(DataCacheDir + RelFileName)));
        }





        /// <summary>
        /// Always returns true; parse errors are recorded inside LoadLibrary, not reported here.
        /// </summary>
        public bool LoadLibItemFromStream(string Data)
        {
            EMDReader.LoadLibrary(this, Data, LibraryItems);
            return true;
        }

        public bool LoadLibItemFromEMD(string FileName)
        {
            string TextData = File.ReadAllText(FileName);
            EMDReader.LoadLibrary(this, TextData, LibraryItems);
            return true;
        }

        #endregion







        /// <summary>
        /// Funkce umisti nevyuzite a nevolane members do zalozniho adresare na DISK
        /// </summary>
        public void ReleaseMemory()
        {
            // The lock keeps two releases on one cache from overlapping. Unused, unreferenced
            // Member2D members in memory are cleared and removed; other in-memory members with
            // UsageCount zero are swapped to the temp folder.
            lock (this)
            {
                // Make sure, we can create temp folder...

                try { if (!Directory.Exists(CacheTempFolder)) Directory.CreateDirectory(CacheTempFolder); }
                catch (Exception Ex)
                {
                    // Failure to create the folder is recorded and the release goes on.
                    Program.ExceptionAdd(Ex);
                }

                {   // clear members that are not used at all...
                    // Maps each referenced member key to the keys of its referrers; only whether a
                    // key appears is checked below.
                    var membersReferenced = new Dictionary<string, List<string>>();
                    foreach (TMember M in Members.Values)
                    {
                        foreach (string MR in M.GetReferencedMembers())
                        {
                            if (!membersReferenced.ContainsKey(MR)) membersReferenced[MR] = new List<string>();
                            membersReferenced[MR].Add(M.Key);
                        }
                    }


                    var MembersToClean = new List<string>();
                    foreach (TMember M in Members.Values.Where(M => !M.IsSwappedOnDisk && M.UsageCount == 0 && !membersReferenced.ContainsKey(M.Key) && M.MemberType == eMemberType.Member2D))
                    {
                        M.ClearMember();
                        MembersToClean.Add(M.Key);
                    }
                    foreach (var Key in MembersToClean)
                    {
                        TMember M; Members.TryRemove(Key, out M);
                    }
                }



                foreach (TMember M in Members.Values.Where(M => !M.IsSwappedOnDisk && M.UsageCount == 0)) M.SwapToDisk(CacheTempFolder);
            }
        }
    }
}
