/*
 * Holds one structural member in memory for a calculation: its places (sections or points), the
 * internal forces and deformations attached to each place, general data merged into the structure,
 * and a lazily created results structure. The member's kind comes from the prefix of its key and
 * decides which text parsers read its force and deformation files. LoadFormDir reads library
 * items, then places, then forces and deformations that attach to places by index, and then
 * general data. SwapToDisk writes the member to a binary file and empties it, and LoadFromDisk
 * rebuilds it from that file. StartUsing and StopUsing, locked on the shared data cache, count
 * users of this member and of the members it references, reloading swapped members before use.
 */
using System;
using System.Collections.Generic;

using System.IO;
using System.Collections.Concurrent;
using Ralnotec;

namespace CalcExe
{
    public partial class TMember : TStructure, IResultHolder
    {
        /// <summary>
        /// Set by SwapToDisk before writing and reset to null when LoadFromDisk finishes or the
        /// swap fails, so it is non-empty only while the member's data lives in that file.
        /// </summary>
        string MemberFile;          //symbol of file with swapped member, null for newly created member

        /// <summary>
        /// True while the data sits in the file named by MemberFile rather than in memory;
        /// StartUsing checks it for this member and each referenced member before use.
        /// </summary>
        internal bool IsSwappedOnDisk
        {
            get
            {
                return !String.IsNullOrEmpty(MemberFile);
            }
        }
        /// <summary>
        /// Keys of other members this one depends on; StartUsing and StopUsing look each key up in
        /// DataCache.Members and adjust that member's usage count, skipping keys not present in the
        /// cache.
        /// </summary>
        internal List<String> ReferencedMembers = new List<string>();       //referenced members
        /// <summary>
        /// -1 marks a member never started; the first StartUsing sets it to 1 and later calls add
        /// one. ClearMember sets it to 0, which is why LoadFromDisk saves and restores it around
        /// its clear.
        /// </summary>
        internal int UsageCount = -1;
        /// <summary>
        /// ClearMember calls Clear on every member held here and then empties the map.
        /// </summary>
        public ConcurrentDictionary<string, TMember> RefMembers = new ConcurrentDictionary<string, TMember>();        //membes used in referenced materials

        private eMemberType _MemberType;
        /// <summary>
        /// Derived lazily from the key prefix and cached. Tendon keys map to the 1D kind and
        /// support keys to the 0D kind, so a tendon is parsed like a 1D member and a support like a
        /// 0D one. A key with no known prefix throws, and since the constructor reads this
        /// property, such a member can't be created.
        /// </summary>
        public eMemberType MemberType
        {
            get
            {
                if (_MemberType == eMemberType.unknown)
                {
                    if (Key.StartsWith(EMDReader.Member1DTag))
                        _MemberType = eMemberType.Member1D;
                    else if (Key.StartsWith(EMDReader.Tendon1DTag))
                        _MemberType = eMemberType.Member1D;
                    else if (Key.StartsWith(EMDReader.Member2DTag))
                        _MemberType = eMemberType.Member2D;
                    else if (Key.StartsWith(EMDReader.Member0DTag))
                        _MemberType = eMemberType.Member0D;
                    else if (Key.StartsWith(EMDReader.SupportTag))
                        _MemberType = eMemberType.Member0D;
                    else
                        throw new Exception("Unknow type of member: '" + Key + "' !");
                }
                return _MemberType;
            }
        }
        private TStructure _Results;
        /// <summary>
        /// Created on first access under a lock on this member, so concurrent first reads get the
        /// same instance. ClearResults goes through this getter, so clearing also creates an empty
        /// structure if none existed yet.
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

        /// <summary>
        /// Returns the live list rather than a copy, so keys a caller adds change what StartUsing
        /// and StopUsing count.
        /// </summary>
        public List<string> GetReferencedMembers()
        {
            return ReferencedMembers;
        }

        /// <summary>
        /// Kept so that a place's list index equals its ID; LoadPlaces enforces this, and the force
        /// and deformation loaders index into it by the place ID they read.
        /// </summary>
        public List<TPlace> Places = new List<TPlace>();

        /// <summary>
        /// Stores the Places list itself under the structure key "Section" for 1D members or
        /// "Point" for 0D and 2D members, so later additions to Places show through that entry. An
        /// unknown key prefix already throws inside MemberType before the switch runs.
        /// </summary>
        public TMember(String Key) : base(Key)
        {
            switch (MemberType)
            {
                case eMemberType.Member1D:
                    this["Section"] = Places;
                    break;
                case eMemberType.Member2D:
                    this["Point"] = Places;
                    break;
                case eMemberType.Member0D:
                    this["Point"] = Places;
                    break;
                default:
                    throw new Exception("Internal error in Member constructor - unknown MemberType!");
            }
        }

        /// <summary>
        /// Takes the lock on the shared cache so the count changes and disk reloads of this member
        /// and its referenced members happen as one step against other code locking the cache.
        /// Example: a fresh member (count -1) referencing a member with count 2 ends at 1 and the
        /// referenced one at 3, and either one found swapped is read back from its file first.
        /// </summary>
        internal void StartUsing(TDataCache DataCache)
        {
            lock (DataCache)
            {
                if (UsageCount == -1) UsageCount = 1;
                else UsageCount++;
                if (IsSwappedOnDisk)
                {
                    LoadFromDisk(DataCache);
                }
                TMember M;
                foreach (String RK in ReferencedMembers)
                {
                    if (DataCache.Members.TryGetValue(RK, out M))
                    {
                        // Referenced members get a plain increment, without the -1 check applied
                        // to this member above.
                        M.UsageCount++;
                        if (M.IsSwappedOnDisk)
                        {
                            M.LoadFromDisk(DataCache);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes StartUsing under the same lock, decrementing this member and each referenced
        /// member still in the cache. Nothing is written to disk here, whatever the counts reach.
        /// </summary>
        internal void StopUsing(TDataCache DataCache)
        {
            lock (DataCache)
            {
                UsageCount--;
                TMember M;
                foreach (String RK in ReferencedMembers)
                {
                    if (DataCache.Members.TryGetValue(RK, out M))
                    {
                        M.UsageCount--;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the member from the file written by SwapToDisk; fields are read in exactly the
        /// order they were written (place count, places, type byte, results, structure), so both
        /// methods must change together. ClearMember runs first to drop any data still held, and
        /// because it zeroes UsageCount the count is saved and restored around it.
        /// </summary>
        internal void LoadFromDisk(TDataCache DataCache)
        {
            int UC = UsageCount;
            ClearMember();
            UsageCount = UC;
            BinaryReader BR = new BinaryReader(File.OpenRead(MemberFile));
            int Count = BR.ReadInt32();
            for (int i = 0; i < Count; i++)
            {
                // Each place reads its own fields from the stream, given the cache and this member
                // as context.
                Places.Add(new TPlace(BR, DataCache, this));
            }
            // Restores the kind saved by SwapToDisk, replacing the value derived from the key
            // prefix.
            _MemberType = (eMemberType)BR.ReadByte();                                           // _MemberType
            // If the loaded object is not a TStructure, 'as' yields null and the Results getter
            // creates a fresh structure on next access.
            _Results = DiskCache.LoadObjectFromStream(BR, DataCache, this) as TStructure;      // _Results
            DiskCache.LoadStructure(BR, DataCache, this, this);
            BR.Close();
            // Clearing the path marks the member as in memory, so the next StartUsing won't reload
            // it.
            MemberFile = null;
        }

        /// <summary>
        /// Writes the member to CacheTempFolder + Key + ".Member" and then empties it in memory.
        /// The folder is concatenated as given, so it needs a trailing separator: folder "C:\tmp\"
        /// and key "K1" give "C:\tmp\K1.Member". Any exception closes and deletes the partial file,
        /// resets MemberFile and is swallowed, so the caller sees IsSwappedOnDisk false afterwards.
        /// </summary>
        internal void SwapToDisk(String CacheTempFolder)
        {
            // Set before writing so the catch block knows which file to delete.
            MemberFile = CacheTempFolder + Key + ".Member";
            BinaryWriter BW = null;
            try
            {
                BW = new BinaryWriter(File.Open(MemberFile, FileMode.Create));

                BW.Write(Places.Count);
                foreach (TPlace PL in Places)
                {
                    PL.SaveToStream(BW);
                }
                // Stored as one byte, so the enum's values must fit in 0–255 for LoadFromDisk to
                // restore them.
                BW.Write((byte)_MemberType);                                       //_MemberType
                DiskCache.SaveObjectToStream(BW, _Results);                        //_Results
                DiskCache.SaveStructure(BW, this, false);
                BW.Close();

                // Memory is released only after the file is fully written and closed.
                ClearMember();
            }
            catch (Exception E)
            {
                // BW is still null when opening the file or creating the writer threw, and then
                // nothing is deleted.
                if (BW != null)
                {
                    BW.Close();
                    File.Delete(MemberFile);
                }
                MemberFile = null;
            }
        }
        /// <summary>
        /// Empties the member completely: results first, while Places is still filled so per-place
        /// results are reached, then per-place forces and deformations, the referenced members'
        /// contents, the places list and the base structure. UsageCount ends at 0, not -1.
        /// </summary>
        public void ClearMember()
        {
            // Must run before Places.Clear, otherwise ClearResults would find no places to clear.
            ClearResults();
            foreach (TPlace PL in Places)
            {
                PL.InternalForces.Clear();
                PL.Deformations.Clear();
            }
            foreach (TMember RefM in RefMembers.Values)
            {
                RefM.Clear();
            }
            RefMembers.Clear();
            Places.Clear();
            UsageCount = 0;
            Clear();
        }

        /// <summary>
        /// clears results, used if model data is changed 
        /// </summary>
        public void ClearResults()
        {
            // Only result containers are emptied; places, forces and deformations stay in place so
            // the model can be calculated again.
            foreach (TPlace PL in Places)
            {
                PL.Results.Clear();
                foreach (TInternalForces IF in PL.InternalForces.Values)
                {
                    IF.Results.Clear();
                }
                foreach (TDeformation Def in PL.Deformations.Values)
                {
                    Def.Results.Clear();
                }
            }
            // Goes through the Results property, which creates an empty structure if none existed.
            Results.Clear();
        }

        #region EMD input

        /// loads data from EMD files in directory specified in parameter
        public void LoadFormDir(TDataCache DataCache, DirectoryInfo DI)
        {
            // If LibItemList.txt exists, each of its lines names a file in this folder to load as
            // a library item, in listed order; otherwise every Material*.emd in the top folder is
            // loaded. Paths are joined with a backslash.
            if (File.Exists(DI.FullName + @"\" + "LibItemList.txt"))
            {
                foreach (String FileName in File.ReadAllLines(DI.FullName + @"\" + "LibItemList.txt"))
                {
                    DataCache.LoadLibItemFromEMD(DI.FullName + @"\" + FileName);
                }
            }
            else
            {
                foreach (FileInfo FI in DI.GetFiles("Material*.emd", SearchOption.TopDirectoryOnly))
                {
                    DataCache.LoadLibItemFromEMD(FI.FullName);
                }
            }
                             
            // Places must load before forces and deformations, which look up Places by the place
            // ID they read.
            LoadPlaces(DataCache, DI);
            LoadInternalForces(DI);
            LoadDeformations(DI);
            
            // Same choice as for library items: MemberItemList.txt lists the general files to
            // merge, each read as EMD or XML by its extension; without it, every remaining .emd
            // file in the folder is merged.
            if (File.Exists(DI.FullName + @"\" + "MemberItemList.txt"))
            {
                foreach (String FileName in File.ReadAllLines(DI.FullName + @"\" + "MemberItemList.txt"))
                    LoadGeneralFromFile(DataCache, DI.FullName + @"\" + FileName);
            }
            else
                LoadGeneralFromEMD(DataCache, DI);
        }

        /// <summary>
        /// Reads the whole Places.emd of the folder; the string overload below takes the same text
        /// directly.
        /// </summary>
        public void LoadPlaces(TDataCache DataCache, DirectoryInfo DI)
        {
            LoadPlaces(new TEMDReaderContext(DataCache, this, File.ReadAllText(DI.FullName+@"\Places.emd")));
        }

        public void LoadPlaces(TDataCache DataCache, string Data)
        {
            LoadPlaces(new TEMDReaderContext(DataCache, this, Data));
        }

        /// <summary>
        /// Scans records introduced by ':': the key runs from one past Position to the next space,
        /// the value from after that space to the next space, then Position moves to the next ':'
        /// for the following record. "Section" and "Point" keys carry no value and are skipped at
        /// once. X, Y, Z and any other key apply to the place most recently opened by an ID record.
        /// </summary>
        void LoadPlaces(TEMDReaderContext Context) 
        {
            TPlace PL = null;
            // Starting at 1 means the first key is taken from index 2 onward.
            Context.Position = 1;
            while (Context.Position < Context.Data.Length)
            {
                int ttt = Context.Position + 1;
                while (Context.CurrChar != ' ') Context.Position++;
                Context.Key = Context.Data.Substring(ttt, Context.Position - ttt);
                Context.Position++;
                if (Context.Key == "Section" || Context.Key == "Point") continue;
                int tt = Context.Position;
                while (Context.CurrChar != ' ') Context.Position++;

                String Data1  = Context.Data.Substring(tt, Context.Position - tt);
                switch(Context.Key)
                   {
                    case "ID":
                       PL = new TPlace(Data1);
                       // IDs must arrive in order 0, 1, 2…: the place with ID 2 is accepted only
                       // when exactly two places are already loaded, which keeps each place at the
                       // list index equal to its ID.
                       if (Places.Count == PL.ID)
                              Places.Add(PL);
                       else throw new Exception("Inconsistency in Place IDs!");
                       break;
                    case "X":
                       PL.X = CF.StrToFloat(Data1);
                       break;
                    case "Y":
                       PL.Y = CF.StrToFloat(Data1);
                       break;
                    case "Z":
                       PL.Z = CF.StrToFloat(Data1);
                       break;
                    default:
                       // Any other attribute is parsed by the shared EMD value reader and stored
                       // on the place under its key.
                       object O = EMDReader.ReadValue(Context, Data1);
                       PL[Context.Key] = O;
                       break;
                  }
                while (Context.Position < Context.Data.Length && Context.CurrChar != ':') Context.Position++;
            }
        }

        /// <summary>
        /// load internal forces from string
        /// </summary>
        public void LoadInternalForces(String Data)
        {
            // 0D members use reaction records, 1D members section-based records and 2D members
            // point-based records; any other kind throws.
            switch(MemberType)
            {
                case eMemberType.Member0D:
                    LoadInternalForces0D(Data);
                    break;
                case eMemberType.Member1D:
                    LoadInternalForces1D(Data);
                    break;
                case eMemberType.Member2D:
                    LoadInternalForces2D(Data);
                    break;
                default:
                    throw new Exception("TMember.LoadInternalForces - unsupported member type + '" + MemberType.ToString() + "' !");
            }
        }

        #region loadInternalForces from file
        /// <summary>
        /// Each file is parsed by the parser for this member's kind, whatever its name prefix, so
        /// reaction files must follow the same layout as force files for that kind.
        /// </summary>
        private void LoadInternalForces(DirectoryInfo DI)
        {
            foreach (FileInfo FI in DI.GetFiles("InternalForces*.emd", SearchOption.TopDirectoryOnly))
            {
                LoadInternalForces(File.ReadAllText(FI.FullName));
            }
                foreach (FileInfo FI in DI.GetFiles("ReactionForces*.emd", SearchOption.TopDirectoryOnly))
            {
                LoadInternalForces(File.ReadAllText(FI.FullName));
            }
        }

        #endregion

        #region loadInternalForces from structured string

        /// <summary>
        /// Keys: "Point" selects the place, "ReactionForces" reads a record ID and stores a new
        /// force set under that ID on the place, and any other key names a sub-combination attached
        /// to the force set read last. PlaceID starts at -1, so a file that doesn't open with a
        /// Point record fails on the first place lookup.
        /// </summary>
        private void LoadInternalForces0D(String Data)
        {
            int Position = 1;
            int PlaceID = -1, ID = 0;
            int tt = 0;
            while (Position < Data.Length)
            {
                int ttt = Position + 1;
                while (Data[Position] != ' ') Position++;
                string Key = Data.Substring(ttt, Position - ttt);
                switch (Key)
                {
                    case "Point":
                        // Skips a fixed-width gap before the number; the literal offsets here and
                        // in the record readers assume the exact spacing of the file format, so a
                        // label of different length shifts every later field.
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        PlaceID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        break;
                    case "ReactionForces":
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        ID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        // A later record with the same place and ID replaces the earlier one,
                        // dropping any sub-combinations it carried.
                        Places[PlaceID].InternalForces[ID] = LoadInternalForces0D(ID, Data, ref Position);
                        break;
                    default:
                        // The SubCombi dictionary is created on first use; the same name twice
                        // under one force set keeps the last values.
                        if (Places[PlaceID].InternalForces[ID].SubCombi == null)
                            Places[PlaceID].InternalForces[ID].SubCombi = new Dictionary<string, TInternalForces>();
                        Places[PlaceID].InternalForces[ID].SubCombi[Key] = LoadInternalForces0D(ID, Data, ref Position);
                        break;
                }
                while (Position < Data.Length && Data[Position] != ':') Position++;
            }
        }

        /// <summary>
        /// Reads six floats, Fx, Fy, Fz, Mx, My, Mz, each after a fixed 5-character skip, using the
        /// invariant culture so '.' is the decimal separator whatever the system locale. Position
        /// is left on the space after Mz. Reaction records reuse the 1D force type.
        /// </summary>
        private TInternalForces1D LoadInternalForces0D(int ID, String Data, ref int Position)
        {
            Position += 5;
            int tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fx = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fy = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fz = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mx = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float My = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mz = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            return new TInternalForces1D(ID, Fx, Fy, Fz, Mx, My, Mz);
        }

        #endregion

        /// <summary>
        /// Same record scheme as the 0D loader with "Section" selecting the place and
        /// "InternalForces" opening a record. After the six values of a main record a further
        /// 13-character skip reaches a flag that marks the force set critical; sub-combination
        /// records have no flag.
        /// </summary>
        private void LoadInternalForces1D(String Data)
        {
            int Position = 1;
            int PlaceID = -1, ID = 0;
            int tt = 0;
            while (Position < Data.Length)
            {
                int ttt = Position + 1;
                while (Data[Position] != ' ') Position++;
                string Key = Data.Substring(ttt, Position - ttt);
                switch (Key)
                {
                    case "Section":
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        PlaceID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        break;
                    case "InternalForces":
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        ID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        TInternalForces1D NInt = LoadInternalForces1D(ID, Data, ref Position);
                        Position += 13;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        // Only the exact text "1" gives true; "0", "true" or anything else gives
                        // false.
                        NInt.IsCritical = Data.Substring(tt, Position - tt) == "1" ? true : false;
                        Places[PlaceID].InternalForces[ID] = NInt;
                        break;
                    default:
                        if (Places[PlaceID].InternalForces[ID].SubCombi == null)
                            Places[PlaceID].InternalForces[ID].SubCombi = new Dictionary<string, TInternalForces>();
                        Places[PlaceID].InternalForces[ID].SubCombi[Key] = LoadInternalForces1D(ID, Data, ref Position);
                        break;
                }
                while (Position < Data.Length && Data[Position] != ':') Position++;
            }
        }

        /// <summary>
        /// Unlike the 0D and 2D readers, the first skip is 4 rather than 5 characters; the
        /// remaining fields use the same 5-character skips and invariant-culture parsing.
        /// </summary>
        private TInternalForces1D LoadInternalForces1D(int ID, String Data, ref int Position)
        {
            Position += 4;
            int tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fx = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fy = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fz = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mx = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float My = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mz = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            return new TInternalForces1D(ID, Fx, Fy, Fz, Mx, My, Mz);
        }

        /// <summary>
        /// Same layout as the 1D loader but keyed by "Point", producing 2D force sets with eight
        /// values and the same critical flag.
        /// </summary>
        private void LoadInternalForces2D(String Data)
        {
            int Position = 1;
            int PlaceID = -1, ID = 0;
            int tt = 0;
            while (Position < Data.Length)
            {
                int ttt = Position + 1;
                while (Data[Position] != ' ') Position++;
                string Key = Data.Substring(ttt, Position - ttt);
                switch (Key)
                {
                    case "Point":
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        PlaceID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        break;
                    case "InternalForces":
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        ID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        TInternalForces2D NInt = LoadInternalForces2D(ID, Data, ref Position);
                        Position += 13;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        NInt.IsCritical = Data.Substring(tt, Position - tt) == "1" ? true : false;
                        Places[PlaceID].InternalForces[ID] = NInt;
                        break;
                    default:
                        if (Places[PlaceID].InternalForces[ID].SubCombi == null)
                            Places[PlaceID].InternalForces[ID].SubCombi = new Dictionary<string, TInternalForces>();
                        Places[PlaceID].InternalForces[ID].SubCombi[Key] = LoadInternalForces2D(ID, Data, ref Position);
                        break;
                }
                while (Position < Data.Length && Data[Position] != ':') Position++;
            }
        }

        /// <summary>
        /// Reads Fx, Fy, Fz, Mx, My, Mz, Mxy and Mz0; the skips before Fz and Mz are 6 characters
        /// instead of 5, so those fields sit one character further from the previous value.
        /// </summary>
        private TInternalForces2D LoadInternalForces2D(int ID, String Data, ref int Position)
        {
            Position += 5;
            int tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fx = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fy = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 6;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fz = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mx = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float My = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 6;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mz = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mxy = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Mz0 = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            return new TInternalForces2D(ID, Fx, Fy, Fz, Mx, My, Mz, Mxy, Mz0);
        }

        #endregion

        #region import of deformations

        /// <summary>
        /// Only 1D and 2D members have deformations; a 0D member throws here, which through
        /// LoadFormDir happens only when the folder holds a Deformations*.emd file.
        /// </summary>
        public void LoadDeformations(String Data)
        {
            switch (MemberType)
            {
                case eMemberType.Member1D:
                    LoadDeformations1D(Data);
                    break;
                case eMemberType.Member2D:
                    LoadDeformations2D(Data);
                    break;
                default:
                    throw new Exception("TMember.LoadDeformations - unsupported member type + '" + MemberType.ToString() + "' !");
            }
        }

        #region loaddeformations from file
        private void LoadDeformations(System.IO.DirectoryInfo DI)
        {
            foreach (System.IO.FileInfo FI in DI.GetFiles("Deformations*.emd", System.IO.SearchOption.TopDirectoryOnly))
            {
                LoadDeformations(System.IO.File.ReadAllText(FI.FullName));
            }
        }
        #endregion 

        #region LoadDeformations from structured string

        /// <summary>
        /// Mirrors the 1D force loader: "Section" picks the place, "Deformations" reads an ID and
        /// six values into a new entry, and other keys become named sub-deformations of the last
        /// entry, created on demand. There is no critical flag.
        /// </summary>
        private void LoadDeformations1D(String Data)
        {
            int Position = 1;
            int PlaceID = -1, ID = 0;
            int tt = 0;
            while (Position < Data.Length)
            {
                int ttt = Position + 1;
                while (Data[Position] != ' ') Position++;
                string Key = Data.Substring(ttt, Position - ttt);
                switch (Key)
                {
                    case "Section":
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        PlaceID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        break;
                    case "Deformations":
                        Position += 5;
                        tt = Position;
                        while (Data[Position] != ' ') Position++;
                        ID = Convert.ToInt32(Data.Substring(tt, Position - tt));
                        Places[PlaceID].Deformations[ID] = LoadDeformations1D(ID, Data, ref Position);
                        break;
                    default:
                        if (Places[PlaceID].Deformations[ID].SubDefs == null)
                            Places[PlaceID].Deformations[ID].SubDefs = new Dictionary<string, TDeformation>();
                        Places[PlaceID].Deformations[ID].SubDefs[Key] = LoadDeformations1D(ID, Data, ref Position);
                        break;
                }
                while (Position < Data.Length && Data[Position] != ':') Position++;
            }
        }

        /// <summary>
        /// Reads U, V, W after 5-character skips and Fi, Ny, Nz after 6-character skips, all in the
        /// invariant culture, and leaves Position on the space after Nz.
        /// </summary>
        private TDeformation1D LoadDeformations1D(int ID, String Data, ref int Position)
        {
            Position += 5;
            int tt = Position;
            while (Data[Position] != ' ') Position++;
            float U = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float V = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 5;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float W = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 6;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Fi = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 6;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Ny = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            Position += 6;
            tt = Position;
            while (Data[Position] != ' ') Position++;
            float Nz = Convert.ToSingle(Data.Substring(tt, Position - tt), System.Globalization.CultureInfo.InvariantCulture);
            return new TDeformation1D(ID, U, V, W, Fi, Ny, Nz);
        }

        /// <summary>
        /// Same records as the 1D loader, with "Point" selecting the place. TDeformation2D keeps
        /// only the ID, so a record's values are not read.
        /// </summary>
        private void LoadDeformations2D(String Data)
        {
            int PlaceID = -1, ID = 0;
            // Splitting on "(:" gives one record per key with that separator removed, so Words[0]
            // is the key and the number is the third space-separated word. Empty pieces are
            // dropped, and words after the number are ignored.
            foreach (String Record in Data.Split(new[] { "(:" }, StringSplitOptions.RemoveEmptyEntries))
            {
                String[] Words = Record.Split(' ');
                switch (Words[0])
                {
                    case "Point":
                        PlaceID = Convert.ToInt32(Words[2]);
                        break;
                    case "Deformations":
                        ID = Convert.ToInt32(Words[2]);
                        Places[PlaceID].Deformations[ID] = new TDeformation2D(ID);
                        break;
                    default:
                        if (Places[PlaceID].Deformations[ID].SubDefs == null)
                            Places[PlaceID].Deformations[ID].SubDefs = new Dictionary<string, TDeformation>();
                        Places[PlaceID].Deformations[ID].SubDefs[Words[0]] = new TDeformation2D(ID);
                        break;
                }
            }
        }
        #endregion

        #endregion

        #region XML input

        #region main section loader

        /// <summary>
        /// adds general data from file into existing data in member (can load more files for the same member)
        /// </summary>
        public void LoadGeneralFromStream(TDataCache DataCache, String DataBlock)
        {
            // Parses the EMD text into a separate structure with this member as context, then
            // merges its children into this member.
            EMDReader.MergeChilds(this, EMDReader.ReadData(DataCache, this, DataBlock));
        }

        /// <summary>
        /// XML counterpart of the method above; only the reader differs.
        /// </summary>
        public void LoadGeneralXMLFromStream(TDataCache DataCache, String DataBlock)
        {
            EMDReader.MergeChilds(this, EMDReader.ReadDataXML(DataCache, this, DataBlock));
        }

        #endregion

        #region general loaders - detect type of file
        /// <summary>
        /// Quietly ignores a path that doesn't exist or is a directory, picks the reader by
        /// extension case-insensitively (".EMD" and ".emd" both work), and throws
        /// NotSupportedException for any other extension.
        /// </summary>
        public void LoadGeneralFromFile(TDataCache DataCache, String FileName)
        {
            FileInfo FI = new FileInfo(FileName);

            if (!FI.Exists || FI.Attributes == FileAttributes.Directory) return;

            if (FI.Extension.ToLower() == ".emd")
            {
                LoadGeneralFromEMD(DataCache, FileName);
                return;
            }
            if (FI.Extension.ToLower() == ".xml")
            {
                LoadGeneralFromXML(DataCache, FileName);
                return;
            }
            throw new System.NotSupportedException("not supported file type: " + FI.Extension + "   file: " + FileName);
        }
        #endregion

        #region EMD
        /// <summary>
        /// Reads the whole file as text and merges it the same way as LoadGeneralFromStream.
        /// </summary>
        public void LoadGeneralFromEMD(TDataCache DataCache, String FileName)
        {
            EMDReader.MergeChilds(this, EMDReader.ReadData(DataCache, this, File.ReadAllText(FileName)));
        }
        #endregion

        #region XML

        /// <summary>
        /// Reads the whole file as text and merges it through the XML reader.
        /// </summary>
        public void LoadGeneralFromXML(TDataCache DataCache, String FileName)
        {
            EMDReader.MergeChilds(this, EMDReader.ReadDataXML(DataCache, this, File.ReadAllText(FileName)));
        }

        #endregion

        #region mass loaders
        /// <summary>
        /// Merges every top-level .emd file except those with their own loaders: Places.emd,
        /// Materials.emd and files starting with InternalForces, Deformations or ReactionForces.
        /// Names are compared upper-cased, so "places.emd" is skipped too. Files load in the order
        /// GetFiles returns them.
        /// </summary>
        private void LoadGeneralFromEMD(TDataCache DataCache, System.IO.DirectoryInfo DI)
        {
            foreach (System.IO.FileInfo FI in DI.GetFiles("*.emd", System.IO.SearchOption.TopDirectoryOnly))
            {
                String FN = FI.Name.ToUpper();
                if (FN != @"PLACES.EMD" &&
                    FN != @"MATERIALS.EMD" &&
                    !FN.StartsWith(@"INTERNALFORCES") &&
                    !FN.StartsWith(@"DEFORMATIONS") &&
                    !FN.StartsWith(@"REACTIONFORCES")
                    )
                {
                    LoadGeneralFromStream(DataCache, File.ReadAllText(FI.FullName));
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Example: a member keyed "K" with three places prints "{K; Places=3}".
        /// </summary>
        public override string ToString()
        {
            return "{" + Key + "; Places=" + Places.Count.ToString() + "}";
        }
    }
}
