/*
 * Holds the state of one client connection: the socket and the bytes and partial text of its
 * receives, the request queues, the tasks that run requests and the model data in DataCache. The
 * load methods replace or fill DataCache, reading the _EMD variants' files from DataCacheDir.
 * Calculations are stored under the ID of the request that loaded them. Calculate and GenerateMFs
 * look up the member and the calculation and throw an exception naming whichever is missing.
 * CancelAll sets IsCancelled, waits for every task it has recorded, then clears the flag; Close
 * sets it together with IsClosed and does not clear it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

using Ralnotec;

namespace CalcExe
{
    /// <summary>
    /// One connected client: its socket and receive state, the queued requests, the model data
    /// (DataCache) and the loaded calculations, kept per LOADCLC request ID.
    /// </summary>
    public class TSession
    {
        public Socket Socket;
        public string EndPoint;

        // Receive state: a UTF-16 character may be split between two receives, a command between
        // several.
        public byte[] Data = new byte[65536];
        public int OddByte = -1;
        public string IncompleteMessage = "";

        public bool IsClosed;
        /// <summary>
        /// Volatile, so a write from CancelAll or Close is seen by code on other threads without a
        /// lock.
        /// </summary>
        public volatile bool IsCancelled;
        /// <summary>
        /// Starts at the time the session is created and is moved forward only by
        /// UpdateLastMessageTime.
        /// </summary>
        public DateTime LastMessageTime = DateTime.Now;

        public TSessionControl SessionControl;

        public BlockingCollection<string> Input = new BlockingCollection<string>();
        public BlockingCollection<string> Output = new BlockingCollection<string>();
        /// <summary>
        /// Filled by calculations through Calculate and GenerateMFs, and handed by ref to
        /// Program.LogSessionErrors when the session closes.
        /// </summary>
        public ConcurrentBag<string> Errors = new ConcurrentBag<string>();

        /// <summary>
        /// Keyed by the request ID as an int; Wait looks IDs up here and CancelAll waits for and
        /// then empties it.
        /// </summary>
        public ConcurrentDictionary<int, Task> Tasks = new ConcurrentDictionary<int, Task>();
        public TDataCache DataCache = new TDataCache();

        /// <summary>
        /// Keyed by the ID of the loading request, so a second load with the same ID replaces the
        /// first calculation.
        /// </summary>
        private ConcurrentDictionary<int, TCLCExecutor> Calculations = new ConcurrentDictionary<int, TCLCExecutor>();

        public TSession(Socket _Socket)
        {
            Socket = _Socket;
            // Read once here, so the text stays available for logging after the socket is closed.
            EndPoint = Socket.RemoteEndPoint.ToString();
        }

        public void UpdateLastMessageTime()
        {
            LastMessageTime = DateTime.Now;
        }

        #region Session commands

        /// <summary>
        /// Drops the model data and the loaded calculations.
        /// </summary>
        public void Clear()
        {
            // Calculations stored under earlier request IDs are dropped too, so using those IDs
            // throws until a calculation is loaded again.
            DataCache = new TDataCache();
            Calculations.Clear();
        }

        public void ClearMember(string MemberID)
        {
            TMember M;
            // An unknown ID does nothing; a removed member is cleared after it has left the cache.
            if (DataCache.Members.TryRemove(MemberID, out M)) M.ClearMember();
        }

        /// <summary>
        /// Queued requests return at once and a running calculation stops at its next place or
        /// combination; when they have ended the session takes new requests again.
        /// </summary>
        public void CancelAll()
        {
            IsCancelled = true;
            try
            {
                // The snapshot taken by ToArray is what is waited for; a task added to Tasks after
                // it is not waited for.
                Task.WaitAll(Tasks.Values.ToArray());
            }
            catch (AggregateException E)
            {
                // A faulted or cancelled task is logged rather than rethrown, so the flag is still
                // reset below.
                Program.ExceptionAdd(E);
            }
            // Tasks are cleared only after the wait, so requests that have ended are not kept.
            Tasks.Clear();
            IsCancelled = false;
        }

        public void Close()
        {
            IsClosed = true;
            // Unlike CancelAll, nothing resets the flag here, so requests still queued for this
            // session return.
            IsCancelled = true;

            // Errors are logged before the socket is closed.
            Program.LogSessionErrors(EndPoint, ref Errors);

            Socket.Close();

            var Panel = SessionControl?.Parent;
            // Invoke runs the removal on the thread that owns the panel and blocks until it is
            // done; nothing happens when the control was never placed on a panel.
            if (Panel != null) Panel.Invoke(new Action(() => Panel.Controls.Remove(SessionControl)));
        }

        /// <summary>
        /// Waits for the requests with the given IDs; IDs that are not queued (done or unknown)
        /// are skipped.
        /// </summary>
        public void Wait(string[] IDs)
        {
            foreach (string ID in IDs)
            {
                Task T;
                // Convert.ToInt32 throws FormatException for an ID that is not a number, and Wait
                // rethrows the failure of a faulted task.
                if (Tasks.TryGetValue(Convert.ToInt32(ID), out T)) T.Wait();
            }
        }

        #endregion

        #region Data cache and library items

        /// <summary>
        /// Starts a new data cache in folder Dir (where the _EMD commands read and write, so it
        /// ends with a separator): merging keeps a key's first value, so a second load into the
        /// old cache would not change it.
        /// </summary>
        public void LoadDataCache_Stream(string Dir, IEnumerable<string> Data)
        {
            DataCache = new TDataCache { DataCacheDir = Dir };
            DataCache.LoadFromStream(Data);
        }

        public void LoadDataCache_EMD(string Dir, IEnumerable<string> RelFileNames)
        {
            DataCache = new TDataCache { DataCacheDir = Dir };
            DataCache.LoadFromEMD(RelFileNames);
        }

        public void LoadDataCacheFile_Stream(string Data)
        {
            DataCache.LoadFile_Stream(Data);
        }

        public void LoadDataCacheFile_EMD(string RelFileName)
        {
            DataCache.LoadFile_EMD(RelFileName);
        }

        public void LoadLibItem_Stream(IEnumerable<string> Data)
        {
            foreach (string Item in Data) DataCache.LoadLibItemFromStream(Item);
        }

        public void LoadLibItem_EMD(IEnumerable<string> RelFileNames)
        {
            foreach (string FileName in RelFileNames) DataCache.LoadLibItemFromEMD(DataCache.DataCacheDir + FileName);
        }

        #endregion

        #region Members

        /// <summary>
        /// INITMEMBER: a new member with its places replaces any member of the same ID.
        /// </summary>
        public void LoadMember_Places_Stream(string MemberID, string Data)
        {
            var M = new TMember(MemberID);
            M.LoadPlaces(DataCache, Data);
            // The member is stored only after LoadPlaces succeeds, so failing input leaves any
            // earlier member of that ID in place.
            DataCache.Members[MemberID] = M;
        }

        public void LoadMember_Places_EMD(string MemberID, string RelFileName)
        {
            // DataCacheDir is joined to the name by plain concatenation, which is why it must end
            // with a separator.
            LoadMember_Places_Stream(MemberID, File.ReadAllText(DataCache.DataCacheDir + RelFileName));
        }

        public void LoadMember_Forces_Stream(string MemberID, string Data)
        {
            // GetMember throws for an unknown ID, so forces, deformations and general data need
            // INITMEMBER first.
            GetMember(MemberID).LoadInternalForces(Data);
        }

        public void LoadMember_Forces_EMD(string MemberID, string RelFileName)
        {
            GetMember(MemberID).LoadInternalForces(File.ReadAllText(DataCache.DataCacheDir + RelFileName));
        }

        public void LoadMember_Deformations_Stream(string MemberID, string Data)
        {
            GetMember(MemberID).LoadDeformations(Data);
        }

        public void LoadMember_Deformations_EMD(string MemberID, string RelFileName)
        {
            GetMember(MemberID).LoadDeformations(File.ReadAllText(DataCache.DataCacheDir + RelFileName));
        }

        public void LoadMember_General_Stream(string MemberID, IEnumerable<string> Data)
        {
            TMember M = GetMember(MemberID);
            foreach (string Block in Data) M.LoadGeneralFromStream(DataCache, Block);
        }

        public void LoadMember_General_EMD(string MemberID, IEnumerable<string> RelFileNames)
        {
            // Select is lazy, so each file is read only when the loop reaches it; a missing file
            // throws after earlier blocks are already loaded into the member.
            LoadMember_General_Stream(MemberID, RelFileNames.Select(FileName => File.ReadAllText(DataCache.DataCacheDir + FileName)));
        }

        public void LoadMember_GeneralXML_Stream(string MemberID, IEnumerable<string> Data)
        {
            TMember M = GetMember(MemberID);
            foreach (string Block in Data) M.LoadGeneralXMLFromStream(DataCache, Block);
        }

        public void LoadMember_General_XML(string MemberID, IEnumerable<string> RelFileNames)
        {
            LoadMember_GeneralXML_Stream(MemberID, RelFileNames.Select(FileName => File.ReadAllText(DataCache.DataCacheDir + FileName)));
        }

        private TMember GetMember(string MemberID)
        {
            TMember M;
            if (DataCache.Members.TryGetValue(MemberID, out M)) return M;
            throw new Exception("Unknown member '" + MemberID + "' !");
        }

        #endregion

        #region Calculations

        public void LoadCLCFromFile(int ID, string FileName, eCheckCalculationType CalcType)
        {
            // The executor loads the file itself; CalcType is set after construction, so the
            // constructor sees the default type.
            Calculations[ID] = new TCLCExecutor(this, FileName, true) { CalcType = CalcType };
        }

        /// <summary>
        /// Data is the calculation as TCalculation.SaveToString gives it (Base64); FileName names
        /// it in traces and error reports.
        /// </summary>
        public void LoadCLCFromString(int ID, string FileName, string Data)
        {
            var MasterCLC = new TMasterCLC();
            MasterCLC.LoadFromString(Data);
            MasterCLC.FileName = FileName;
            // The calculation is registered under its name in upper case, e.g. "beam.clc" as
            // "BEAM.CLC".
            MasterCLC.CLCs[FileName.ToUpper()] = MasterCLC.ParentCalc;
            Calculations[ID] = new TCLCExecutor(this, MasterCLC);
        }

        public string Calculate(int CLC_ID, string MemberID, string LangCode, TTraceHolder TraceDoc, bool CreateFastParsingResults)
        {
            TMember M = GetMember(MemberID);
            // StopUsing in the finally block runs even when the calculation throws, so every
            // StartUsing is matched.
            M.StartUsing(DataCache);
            try
            {
                // Each call gets new default limits.
                return GetCalculation(CLC_ID).CalculateMember(M, LangCode, new TCalcLimits(), TraceDoc, Errors, CreateFastParsingResults);
            }
            finally
            {
                M.StopUsing(DataCache);
            }
        }

        public List<TParagraph> GenerateMFs(int CLC_ID, string MemberID, int PlaceID, int CombiID, int Layout, string LangCode, TTraceHolder TraceDoc, ref string XmlOutput)
        {
            TMember M = GetMember(MemberID);
            M.StartUsing(DataCache);
            try
            {
                return GetCalculation(CLC_ID).GenerateMFs(M, PlaceID, CombiID, Layout, LangCode, TraceDoc, ref XmlOutput, Errors);
            }
            finally
            {
                M.StopUsing(DataCache);
            }
        }

        public string[] GetLayoutNames(int CLC_ID, string LangCode)
        {
            return GetCalculation(CLC_ID).GetLayoutNames(LangCode);
        }

        public IEnumerable<string> GetUsedEsaIDs(int CLC_ID)
        {
            return GetCalculation(CLC_ID).GetUsedEsaIDs();
        }

        private TCLCExecutor GetCalculation(int ID)
        {
            TCLCExecutor E;
            if (Calculations.TryGetValue(ID, out E)) return E;
            // The ID is padded to nine digits, e.g. 42 gives "000000042".
            throw new Exception("No calculation loaded by request " + ID.ToString("000000000") + " !");
        }

        #endregion
    }
}
