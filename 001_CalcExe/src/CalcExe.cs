/*
 * Runs a calculation definition over a member's places and load combinations and formats each run
 * as one delimited result line, or draws a report layout for one place and combination.
 * TCLCExecutor keeps a blocking pool of calculation instances. Each public method takes one
 * instance, sets the member, place and combination on its context, fills its IO through SF, runs
 * it, and returns the instance in a finally block, so a failing run does not shrink the pool.
 * Compiled instances take their own path, which reads the result array directly. TCalcLimits
 * bounds which places and combinations are run.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Ralnotec;
using System.Xml;

namespace CalcExe
{
    /// <summary>
    /// Take blocks until an instance is free, so no more calls run at once than there are instances
    /// in Calculations, and no two calls share an instance.
    /// </summary>
    class TCLCExecutor
    {
        private TSession Session;
        /// <summary>
        /// Set as each instance is added; the second constructor overwrites it once per instance,
        /// and every one of those instances is loaded from the same Data.
        /// </summary>
        private string CalcFileName;
        
        /// <summary>
        /// Read only by UpdateLimits; any value other than eMultidesign takes the optimized branch
        /// there.
        /// </summary>
        public eCheckCalculationType CalcType;
        /// <summary>
        /// Pool of interchangeable instances. An instance is removed with Take for one call and
        /// added back afterwards, so its Context state (member, place, combi, error list, XML node)
        /// belongs to that call alone.
        /// </summary>
        BlockingCollection<TMasterCLC> Calculations = new BlockingCollection<TMasterCLC>();

        /// <summary>
        /// Single-character delimiters that replace the plain ones below when
        /// createFastParsingResults is true; the line layout stays the same and only these five
        /// separators change.
        /// </summary>
        static string strLbracketF = ((char)0xFDD0).ToString();
        static string strRbracketF = ((char)0xFDD1).ToString();
        static string strCollonF = ((char)0xFDD2).ToString();
        static string strSemiColonF = ((char)0xFDD3).ToString();
        static string strSpaceF = ((char)0xFDD4).ToString();

        /// <summary>
        /// Plain delimiters used for readable result lines.
        /// </summary>
        static string strLbracketS = "(";
        static string strRbracketS = ")";
        static string strCollonS = ":";
        static string strSemiColonS = ";";
        static string strSpaceS = " ";

        /// <summary>
        /// Wraps one existing instance, so the pool holds a single entry and concurrent calls on
        /// this executor run one after another.
        /// </summary>
        public TCLCExecutor(TSession _Session, TMasterCLC MasterCLC)
        {
            Session = _Session;
            MasterCLC.Context.IsExporting = true;
            CalcFileName = MasterCLC.FileName;
            Calculations.Add(MasterCLC);
        }

        /// <summary>
        /// Loads the same calculation file once per logical processor, which gives that many
        /// independent instances for parallel calls. Only file input is accepted: with IsFile false
        /// the first iteration throws before anything is added to the pool.
        /// </summary>
        public TCLCExecutor(TSession _Session, string Data, bool IsFile)
        {
            Session = _Session;
            for (int Index = 0; Index < Environment.ProcessorCount; Index++)
            {
                TMasterCLC TmpCalculation;
                if (IsFile)
                    TmpCalculation = new TMasterCLC(Data);
                else
                    throw new ArgumentException("Only calculation files are supported.", nameof(IsFile));
                TmpCalculation.Context.IsExporting = true;
                CalcFileName = TmpCalculation.FileName;
                Calculations.Add(TmpCalculation);
            }
        }

        /// <summary>
        /// Returns the file name recorded when the instances were added. All instances come from
        /// the same file.
        /// </summary>
        public string FullFileName { 
            get 
            { 
                return CalcFileName; 
            } 
        }

        /// <summary>
        /// Any instance will do, because the pool only holds instances of one definition. The
        /// instance is put back in finally even if reading the header throws.
        /// </summary>
        public List<TPrerequisite> Prerequisities
        {
            get
            {
                List<TPrerequisite> Result = null;
                TMasterCLC PCalc = null;
                try
                {
                    PCalc = Calculations.Take();
                    Result = PCalc.ParentCalc.Header.Prerequisities;
                }
                finally
                {
                    Calculations.Add(PCalc);
                }
                return Result;
            }
        }

        /// <summary>
        /// The language code is resolved to an index once, and that index picks each layout's entry
        /// from its Name array.
        /// </summary>
        public string[] GetLayoutNames(string LangCode)
        {
            TMasterCLC PCalc = Calculations.Take();
            string[] Result;
            try
            {
                int LangIndex = PCalc.GetLanguageIndex(LangCode);
                Result = PCalc.ParentCalc.Layouts.Select(L => L.Name[LangIndex]).ToArray();
            }
            finally
            {
                Calculations.Add(PCalc);
            }
            return Result;
        }

        /// <summary>
        /// Asks the borrowed instance's parent calculation for the ESA IDs it uses, and passes the
        /// instance itself as the argument.
        /// </summary>
        public IEnumerable<string> GetUsedEsaIDs()
        {
            TMasterCLC PCalc = Calculations.Take();
            IEnumerable<string> Result = null;
            try
            {
                Result = PCalc.ParentCalc.GetListOfESAIDs(PCalc);
            }
            finally
            {
                Calculations.Add(PCalc);
            }
            return Result;
        }

        /// <summary>
        /// Calculates one member over the places and combinations allowed by Limits. It returns the
        /// result lines joined by CRLF, or "Cancelled" if the session is cancelled. Compiled
        /// instances skip tracing and language lookup. Errors receives failure reports and also
        /// every entry in the context's error list, even when the run throws.
        /// </summary>
        public string CalculateMember(TMember Member, string LangCode, TCalcLimits Limits,TTraceHolder TraceDoc, ConcurrentBag<string> Errors,bool createFastParsingResults = false)
        {
            TMasterCLC MasterCLC = Calculations.Take();
            string Result = "";
            try
            {
                if (MasterCLC.IsCompiled)
                {
                    Result = CalculateMemberCompiled(MasterCLC, Member, Limits, Errors, createFastParsingResults);
                }
                else
                {
                    // Set on every interpreted call, because the same instance may have served a
                    // traced call before this one.
                    MasterCLC.Context.ExtendedInfo = TraceDoc != null;
                    int Language = MasterCLC.GetLanguageIndex(LangCode);
                    Result = CalculateMember(MasterCLC, Member, Language, Limits, TraceDoc, Errors, createFastParsingResults);
                }
            }
            finally
            {
                // The error list is read before the instance goes back to the pool, so no other
                // thread uses the same context while the loop runs.
                try
                {
                    foreach (TErrorHandler item in MasterCLC.Context.Errors.ToList())
                    {
                        string instruction = item.TraceDescription;
                        string message = item.Message;
                        int em_ID = item.CodeLine;
                        // The file name comes from the last entry in Context.CLCs; LINQ's Last
                        // throws if that list is empty.
                        string fileName = MasterCLC.Context.CLCs.Last().FileName;
                        string sourceObject = item.VC_ID;


                        // Gives a multi-line entry such as "calc.clc Line: 12\r\nMessage:
                        // ...\r\nVC_ID: ...\r\nDescription: ..." for each context error.
                        string LogMessage = fileName + " Line: " + em_ID + "\r\nMessage: " + message + "\r\nVC_ID: " + sourceObject + "\r\nDescription: " + instruction;

                        Errors.Add(LogMessage);
                    }
                }
                finally
                {
                    // The inner finally returns the instance to the pool even if building the
                    // messages throws.
                    Calculations.Add(MasterCLC);
                }
            }
            return Result;
        }

        /// <summary>
        /// Replaces int.MaxValue sentinels in Limits. Optimized, and any unlisted type, runs up to
        /// the last place and the last combination. Multidesign passes FirstCombi + 1 as the count,
        /// so an open LastCombi becomes FirstCombi and only one combination runs; for example,
        /// FirstCombi 3 gives LastCombi 3. TCalcLimits is a class, so the caller's object is
        /// changed in place.
        /// </summary>
        private void UpdateLimits(ref TCalcLimits Limits, int PlacesCount, int CombiCount)
        {
            switch (CalcType)
            {
                case eCheckCalculationType.eOptimized:
                default:
                    Limits.UpdateLimits(PlacesCount, CombiCount);
                    break;
                case eCheckCalculationType.eMultidesign:
                    Limits.UpdateLimits(PlacesCount, Limits.FirstCombi + 1);
                    break;
            }
        }

        /// <summary>
        /// Interpreted path. For each place from FirstPlace to LastPlace, and each combination from
        /// FirstCombi to LastCombi, both inclusive, it fills the instance's IO, runs Calculate,
        /// records a trace run if requested and appends one result line. The first run whose trace
        /// has errors reports it and throws, so no partial result is returned.
        /// </summary>
        private string CalculateMember(TMasterCLC MasterCLC,TMember Member,int Language, TCalcLimits Limits,TTraceHolder TraceDoc,ConcurrentBag<string> Errors, bool createFastParsingResults)
        {
            string strLbracket;
            string strRbracket;
            string strCollon;
            string strSemiColon;
            string strSpace;

            // The delimiter set is chosen once; the line building below uses only these locals.
            if (createFastParsingResults)
            {
                strLbracket = strLbracketF;
                strRbracket = strRbracketF;
                strCollon = strCollonF;
                strSemiColon = strSemiColonF;
                strSpace = strSpaceF;
            }
            else
            {
                strLbracket = strLbracketS;
                strRbracket = strRbracketS;
                strCollon = strCollonS;
                strSemiColon = strSemiColonS;
                strSpace = strSpaceS;
            }

            Action<TStructure, TDataCache, TMember, TPlace, TInternalForces, eOrder, eOrder> IOGenerator;
            // Picks the IO filler by member type. Any other type throws before the context is
            // changed.
            switch (Member.MemberType)
            {
                case eMemberType.Member0D:
                    IOGenerator = SF.GenerateIO_Member0D;
                    break;
                case eMemberType.Member1D:
                    IOGenerator = SF.GenerateIO_Member1D;
                    break;
                case eMemberType.Member2D:
                    IOGenerator = SF.GenerateIO_Member2D;
                    break;
                default:
                    throw new Exception("Internal error in CalcMember1D2D - unsupported MemberType!");
            }

            List<string> ResultBuffer = new List<string>();
            MasterCLC.Context.Member = Member;
            // Combinations are the member's "Load" items. Each item's "ID" is converted to int and
            // resolved per place through SF.GetCombi.
            TStructure[] Combis = Member.GetItems("Load").ToArray();
            // Must run before the loops; otherwise int.MaxValue bounds would index past Places and
            // Combis.
            UpdateLimits(ref Limits, Member.Places.Count, Combis.Length);
            for (int PlaceIndex = Limits.FirstPlace; PlaceIndex <= Limits.LastPlace; PlaceIndex++)
            {
                // The order passed to the generator is derived from the index and its count.
                eOrder Order = SF.IndexToOrder(PlaceIndex,Member.Places.Count);
                MasterCLC.Context.Place = Member.Places[PlaceIndex];
                for (int CombiIndex = Limits.FirstCombi; CombiIndex <= Limits.LastCombi; CombiIndex++)
                {
                    // Checked before each run. It returns the literal "Cancelled", which drops the
                    // lines built so far and skips ClearResults.
                    if (Session.IsCancelled)
                        return "Cancelled";
                    eOrder CombiOrder = SF.IndexToOrder(CombiIndex,Combis.Length);
                    TInternalForces Combi = SF.GetCombi(Convert.ToInt32(Combis[CombiIndex]["ID"]), Member.Places[PlaceIndex]);                   
                    MasterCLC.Context.Combi = Combi;
                    IOGenerator(MasterCLC.IO, Session.DataCache, Member, Member.Places[PlaceIndex], Combi, Order, CombiOrder);
                    MasterCLC.Calculate(Language, true);

                    if (TraceDoc != null)
                    {
                        TraceDoc.AddRun(MasterCLC.Context.Trace.Root,MasterCLC.FileName, Member.Key, Member.Places[PlaceIndex].Key, Combi.ID.ToString());
                    }
                    // Errors may be null here. The thrown exception carries the same report,
                    // including the EWN part, out through the public CalculateMember's finally.
                    if(MasterCLC.Context.Trace.HasErrors)
                    {
                        string ErrorReport = "MEMBER = " + Member.Key + "; PLACE = " + Member.Places[PlaceIndex].Key + "; COMBI = " + Combi.ID.ToString() + " {\r\n  "+ MasterCLC.Context.Trace.CalcExeErrorReport + "\r\n"+MasterCLC.Context.EWN.CalcExeReport+"\r\n}\r\n";
                        Errors?.Add(ErrorReport);
                        throw new Exception(ErrorReport);
                    }
                    // Builds one line: the place key, the combination ID, non-string results under
                    // V and string results under VS, each in ResultVariables order, then the EWN
                    // text. With plain delimiters, place P1, combination 7, formatted values 1.5
                    // and "a", and EWN text x give (:Res ;S P1;:C 7 ;:V 1.5; :VS "a"; :EWN x; ).
                    ResultBuffer.Add(strLbracket + strCollon + "Res" + strSpace + strSemiColon + "S" + strSpace + Member.Places[PlaceIndex].Key + strSemiColon + strCollon + "C" + strSpace + Combi.ID.ToString() + strSpace + strSemiColon + strCollon + "V" + strSpace + string.Join(strSemiColon, MasterCLC.ParentCalc.Results.ResultVariables.Where(res => !(MasterCLC[res] is string)).Select(res => ObjectToESAString(MasterCLC[res])))
                                                                                                                                         + strSemiColon + strSpace + strCollon + "VS" + strSpace + string.Join(strSemiColon, MasterCLC.ParentCalc.Results.ResultVariables.Where(res => (MasterCLC[res] is string)).Select(res => ObjectToESAString(MasterCLC[res]))) 
                                                                                                                                        + strSemiColon + strSpace + strCollon + "EWN" + strSpace + MasterCLC.Context.EWN.CalcExeEWN + strSemiColon + strSpace + strRbracket);
                }
            }
            // Reached only when every run finished without error or cancellation.
            Member.ClearResults();
            return string.Join("\r\n", ResultBuffer);
        }

        /// <summary>
        /// Compiled path, with the same loops and line layout as the interpreted one. IO is the
        /// compiled context's structure, and Calculate returns the result values as an array, split
        /// into V and VS by whether each element is a string. TraceDoc is not used here, and the
        /// EWN text is read from MasterCLC.Context.
        /// </summary>
        private string CalculateMemberCompiled(TMasterCLC MasterCLC, TMember Member, TCalcLimits Limits, ConcurrentBag<string> Errors, bool createFastParsingResults)
        {
            string strLbracket;
            string strRbracket;
            string strCollon;
            string strSemiColon;
            string strSpace;

            if (createFastParsingResults)
            {
                strLbracket = strLbracketF;
                strRbracket = strRbracketF;
                strCollon = strCollonF;
                strSemiColon = strSemiColonF;
                strSpace = strSpaceF;
            }
            else
            {
                strLbracket = strLbracketS;
                strRbracket = strRbracketS;
                strCollon = strCollonS;
                strSemiColon = strSemiColonS;
                strSpace = strSpaceS;
            }



            TCompiledCLC Compiled = MasterCLC.CompiledCLC;

            
            Action<TStructure, TDataCache, TMember, TPlace, TInternalForces, eOrder, eOrder> IOGenerator = GetIOGenerator(Member);

            List<string> ResultBuffer = new List<string>();

            
            Compiled.Context.Member = Member;
            TStructure[] Combis = Member.GetItems("Load").ToArray();
            UpdateLimits(ref Limits, Member.Places.Count, Combis.Length);
            for (int PlaceIndex = Limits.FirstPlace; PlaceIndex <= Limits.LastPlace; PlaceIndex++)
            {
                eOrder Order = SF.IndexToOrder(PlaceIndex,Member.Places.Count);
                Compiled.Context.Place = Member.Places[PlaceIndex];
                for (int CombiIndex = Limits.FirstCombi; CombiIndex <= Limits.LastCombi; CombiIndex++)
                {
                    if (Session.IsCancelled)
                        return "Cancelled";
                    eOrder CombiOrder = SF.IndexToOrder(CombiIndex, Combis.Length);
                    TInternalForces Combi = SF.GetCombi(Convert.ToInt32(Combis[CombiIndex]["ID"]), Member.Places[PlaceIndex]);
                    Compiled.Context.Combi = Combi;
                    // Context.IO is cast to TStructure. The same structure is filled by the
                    // generator and then handed to Calculate.
                    IOGenerator(Compiled.Context.IO as TStructure, Session.DataCache, Member, Member.Places[PlaceIndex], Combi, Order, CombiOrder);
                    object[] v= Compiled.Calculate(Compiled.Context.IO as TStructure, true);
                    ResultBuffer.Add(strLbracket + strCollon + "Res" + strSpace + strSemiColon + "S" + strSpace + Member.Places[PlaceIndex].Key + strSemiColon + strCollon + "C" + strSpace + Combi.ID.ToString() + strSpace + strSemiColon + strCollon + "V" + strSpace + string.Join(strSemiColon, v.Where(res=>!(res is string)).Select(res => ObjectToESAString(res)))
                                                                                                                                       + strSemiColon + strSpace + strCollon + "VS" + strSpace + string.Join(strSemiColon, v.Where(res => (res is string)).Select(res => ObjectToESAString(res)))
                                                                                                                                       + strSemiColon + strSpace + strCollon + "EWN" + strSpace + MasterCLC.Context.EWN.CalcExeEWN + strSemiColon + strSpace + strRbracket);
                }
            }
            // Unlike the interpreted path, Member.ClearResults is not called here.
            return string.Join("\r\n", ResultBuffer);
        }

        /// <summary>
        /// Draws one layout for a single place and combination and returns its paragraphs. PlaceID
        /// is an index into Member.Places; CombiID is a combination ID passed to SF.GetCombi. If
        /// XmlOutput is non-null on entry, a new XML document with a Root element is attached to
        /// the context, and on exit XmlOutput receives the context's XmlOutput text. A null
        /// XmlOutput means no XML is produced.
        /// </summary>
        public List<TParagraph> GenerateMFs(TMember Member, int PlaceID, int CombiID, int Layout, string LangCode, TTraceHolder TraceDoc,ref string XmlOutput, ConcurrentBag<string> Errors)
        {

            TMasterCLC MasterCLC = Calculations.Take();
            List<TParagraph> Result = null;

            try
            {
                MasterCLC.Context.ExtendedInfo = TraceDoc != null;
                int Language = MasterCLC.GetLanguageIndex(LangCode);
                XmlDocument MemberReport = null;
                if (XmlOutput != null)
                {
                    MemberReport = new XmlDocument();
                    MasterCLC.Context.XmlOutputNode = MemberReport.AppendChild(MemberReport.CreateElement("Root"));
                }
                TPlace Place = Member.Places[PlaceID];
                TInternalForces Combi = SF.GetCombi(CombiID, Place);
                Result = GenerateMFs(MasterCLC, Member, Place, Combi, Layout, Language, TraceDoc, Errors);
            }
            finally
            {
                // In finally, so XmlOutput is filled and the node detached even after a failed
                // draw. Clearing XmlOutputNode keeps the next borrower of this instance from
                // writing into this report.
                if(XmlOutput!=null)
                {
                    XmlOutput = MasterCLC.Context.XmlOutput;
                    MasterCLC.Context.XmlOutputNode = null;
                }
                Calculations.Add(MasterCLC);
            }
            return Result;

        }

        /// <summary>
        /// Uses SF.GenerateIO without order arguments and calls Draw instead of Calculate. Its
        /// error report has no EWN part. The trace run is recorded before the error check, so a
        /// traced failure still appears in TraceDoc.
        /// </summary>
        private List<TParagraph> GenerateMFs(TMasterCLC MasterCLC, TMember Member, TPlace Place, TInternalForces Combi, int Layout, int Language, TTraceHolder TraceDoc, ConcurrentBag<string> Errors)
        {
            MasterCLC.Context.Member = Member;
            MasterCLC.Context.Place = Place;
            MasterCLC.Context.Combi = Combi;
            SF.GenerateIO(MasterCLC.IO, Session.DataCache, Member, Place, Combi);

            MasterCLC.Draw(Layout, Language);

            if (TraceDoc != null)
            {
                TraceDoc.AddRun(MasterCLC.Context.Trace.Root,MasterCLC.FileName, Member.Key, Place.Key, Combi.ID.ToString());
            }
            if(MasterCLC.Context.Trace.HasErrors)
            {
                string ErrorReport = "MEMBER = " + Member.Key + "; PLACE = " + Place.Key + "; COMBI = " + Combi.ID.ToString() + " {\r\n  " + MasterCLC.Context.Trace.CalcExeErrorReport + "\r\n}\r\n";
                Errors?.Add(ErrorReport);
                throw new Exception(ErrorReport);
            }

            return MasterCLC.Context.MF.Pars;
        }

        /// <summary>
        /// Maps the same three member types as the switch inside the interpreted CalculateMember,
        /// and throws the same exception for any other type.
        /// </summary>
        private static Action<TStructure, TDataCache, TMember, TPlace, TInternalForces, eOrder, eOrder> GetIOGenerator(TMember Member)
        {
            switch (Member.MemberType)
            {
                case eMemberType.Member0D:
                    return SF.GenerateIO_Member0D;
                case eMemberType.Member1D:
                    return SF.GenerateIO_Member1D;
                case eMemberType.Member2D:
                    return SF.GenerateIO_Member2D;
                default:
                    throw new Exception("Internal error in CalcMember1D2D - unsupported MemberType!");
            }
        }

        /// <summary>
        /// Formats one result value: numbers go through CF.DoubleToStr with argument 6; strings are
        /// wrapped in double quotes with inner quotes backslash-escaped, so a"b becomes "a\"b";
        /// booleans become 0 or 1; null becomes null; anything else uses ToString. The number check
        /// runs first, so a value CF.IsNumber accepts never reaches the later branches.
        /// </summary>
        private string ObjectToESAString(object Value)
        {
            if (CF.IsNumber(Value))
            {
                return CF.DoubleToStr(Convert.ToDouble(Value), 6);
            }
            else if (Value is string)
            {
                return "\"" + ((string)Value).Replace("\"", "\\\"") + "\"";
            }
            else if (Value is bool)
            {
                return (bool)Value == false ? "0" : "1";
            }
            else return (Value ?? "null").ToString();
        }
    }

    /// <summary>
    /// Inclusive index ranges for places and combinations. int.MaxValue in a Last field means "up
    /// to the end" until UpdateLimits replaces it.
    /// </summary>
    class TCalcLimits
    {
        public int FirstPlace;
        public int LastPlace;
        public int FirstCombi;
        public int LastCombi;

        /// <summary>
        /// Both ranges start at 0 and stay open, so everything is covered.
        /// </summary>
        public TCalcLimits()
        {
            FirstPlace = 0;
            LastPlace = int.MaxValue;
            FirstCombi = 0;
            LastCombi = int.MaxValue;
        }

        public TCalcLimits(int _FirstPlace,int _LastPlace,int _FirstCombi,int _LastCombi)
        {
            FirstPlace = _FirstPlace;
            LastPlace = _LastPlace;
            FirstCombi = _FirstCombi;
            LastCombi = _LastCombi;
        }

        /// <summary>
        /// Replaces only open bounds, with count minus one: PlaceCount 5 gives LastPlace 4. Bounds
        /// that were set explicitly are kept. A count of 0 gives -1, so the loops do not run.
        /// </summary>
        public void UpdateLimits(int PlaceCount,int LoadCount)
        {
            if (LastPlace == int.MaxValue)
            {
                LastPlace = PlaceCount-1;
            }
            if(LastCombi== int.MaxValue)
            {
                LastCombi = LoadCount-1;
            }
        }
    }
}
