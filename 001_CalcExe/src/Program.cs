/*
 * Starts the calculation process as either a client window or the calculation window, chosen by
 * command-line switches, and collects failures into a timestamped error log. ReadParams must run
 * before the form starts, because it fills the internal static settings that other code reads,
 * such as TempDir in SF. Exceptions caught in Main or raised unhandled go into Exceptions.
 * LogException and LogSessionErrors append text lines to Log under a lock on Log. SaveErrorLog
 * turns the collected exceptions into log lines, writes Log to a file and empties it; it runs from
 * Main's finally, or from the unhandled-exception handler when the process is terminating.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ralnotec;

namespace CalcExe
{
    static class Program
    {
        #region Fields

        /// <summary>
        /// These defaults hold until ReadParams overrides them. In named mode a flag is true only
        /// for the exact value "1"; in positional mode CloseSessions and CloseCalcExe are true only
        /// for the text "true" in any letter case.
        /// </summary>
        internal static bool CloseSessions = true;
        internal static bool CloseCalcExe = false;
        internal static bool HideWindow = false;
        internal static bool TraceErrors = true;
        internal static bool TraceIO = false;
        internal static int Port = 8000;
        /// <summary>
        /// When set through -TEMP_Dir and not empty, it always ends with a backslash, because
        /// SF.CalcExeDiskCache appends "CalcExeDiskCache\" straight onto it.
        /// </summary>
        internal static string TempDir = null; // null or empty -> use the application folder
        
        /// <summary>
        /// Any one of these switches anywhere in the joined command line selects named parsing.
        /// Without one, ReadParams falls back to positional arguments. The match ignores case, as
        /// does the switch in ReadParams.
        /// </summary>
        private static Regex ParamRegex = new Regex("-Port:|-CloseSession:|-CloseCalcExe:|-TraceErrors:|-TraceIO:|-RunClient:|-Hide:|-TEMP_Dir:", RegexOptions.IgnoreCase);
        private static bool RunClient = false;

        /// <summary>
        /// Exceptions gathered for the report; SaveErrorLog and GetReport expand each one, plus one
        /// level of InnerException, into Log lines.
        /// </summary>
        private static List<Exception> Exceptions = new List<Exception>();        
        /// <summary>
        /// Shared line buffer; every writer locks on Log itself, and SaveErrorLog empties it after
        /// writing the file.
        /// </summary>
        private static List<String> Log = new List<String>();

        #endregion

        [STAThread]
        static void Main()
        {
            try
            {
                // Registered before anything else, so exceptions that escape unhandled can still
                // be logged and saved.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // GetCommandLineArgs puts the executable path in args[0], which is why positional
                // parsing starts at args[1]. A non-numeric port throws here, lands in the catch
                // below, and the form never starts.
                ReadParams(Environment.GetCommandLineArgs());

                #region Run Client
                if (RunClient)
                {
                    Application.Run(new TCalcExeClient());
                }
                #endregion
                #region Run Calc
                else
                {
                    Application.Run(new TCalcExe());
                }
                #endregion
            }
            catch (Exception Excep)
            {
                Exceptions.Add(Excep);
            }
            finally
            {
                // Runs on both normal exit and caught failure, so the log is written either way;
                // no file is created when Log ends up empty.
                SaveReport();
            }
        }

        /// <summary>
        /// Logs an unhandled exception and keeps it for the report.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs UE)
        {
            lock (Log)
            {
                Log.Add("Unhandled exception occured: " + UE.ToString());
                Log.Add(UE.IsTerminating ? "Application is terminating" : "Application can continue");
                Log.Add("=======================================================================================================");
                Log.Add("");
            }

            // Added outside the Log lock; a non-Exception object is not added.
            Exception Ex = UE.ExceptionObject as Exception;

            if (Ex != null)
            {
                Exceptions.Add(Ex);
            }

            // Main's finally does not run when the process terminates here, so the report is
            // written now.
            if (UE.IsTerminating)
            {
                SaveReport();
            }
        }

        /// <summary>
        /// Expands every collected exception into Log, then writes Log to a reports folder under
        /// Constants.UserDataFolder as CalcExe_ErrorLog_ followed by a yyyy_MM_dd_HH_mm_ss stamp
        /// and .log, creating the folder when needed.
        /// </summary>
        private static void SaveErrorLog()
        {
            // Log exceptions
            foreach (Exception E in Exceptions)
            {
                LogException(E);

                if (E.InnerException != null)
                {
                    LogException(E.InnerException);
                }
            }

            // Save log to file
            String szFolder = Constants.UserDataFolder + "\\JalraTia_Reports";

            if (!Directory.Exists(szFolder))
            {
                Directory.CreateDirectory(szFolder);
            }

            String szFilename = szFolder + "\\CalcExe_ErrorLog_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss") + ".log";

            lock (Log)
            {
                if (Log.Count > 0)
                {
                    // The write and the clear happen inside one lock, so lines added by other
                    // threads cannot slip in between and be cleared without being written.
                    File.WriteAllLines(szFilename, Log.ToArray());

                    Log.Clear();
                }
            }
        }

        /// <summary>
        /// Logs exception detals and returns it as a string.
        /// For example: "Exception message: ..."
        /// </summary>
        public static String GetReport()
        {
            // Log exceptions
            foreach (Exception E in Exceptions)
            {
                LogException(E);

                if (E.InnerException != null)
                {
                    LogException(E.InnerException);
                }
            }

            // Returns the buffer without clearing it, so the same lines still go to the file at
            // the next SaveErrorLog.
            lock (Log)
            {
                return String.Join("\n", Log.ToArray());
            }
        }

        /// <summary>
        /// Logs exception details.
        /// </summary>
        private static void LogException(Exception E)
        {
            lock (Log)
            {
                Log.Add("Exception message: " + E.Message);
                Log.Add("StackTrace: " + E.StackTrace);

                // This is an exact type check: only OutOfMemoryException itself, not a type
                // derived from it, gets the memory figures. Both figures are bytes divided by 1024
                // with integer division; for example, 5,000,000 bytes gives 4882.
                if (E.GetType() == typeof(OutOfMemoryException))
                {
                    Log.Add("Caused by: " + E.Source + " : " + (E.TargetSite == null ? "" : E.TargetSite.ToString()));
                    Log.Add("Total allocated memory in kilobytes: ");
                    Log.Add("By garbage collector: " + (GC.GetTotalMemory(false) / 1024));
                    Log.Add("By system diagnostics: " + (Process.GetCurrentProcess().PrivateMemorySize64 / 1024));
                }

                Log.Add("");
                Log.Add("-------------------------------------------------------------------------------------------------------");
            }
        }

        /// <summary>
        /// Expects format {-Port:####, -CloseSession:1|0, -CloseCalcExe:1|0, -TraceErrors:1|0, -TraceIO:1|0, -Hide:1|0, -RunClient:1|0, -TEMP_Dir:path}
        /// </summary>
        private static void ReadParams(String[] args)
        {
            // args[0] is the executable path; in named mode it matches no case, because its text
            // before the first colon, for example "C" for a drive path, is not a switch name.
            if (ParamRegex.IsMatch(String.Join(" ", args)))
            {
                foreach (String Arg in args)
                {
                    int Index = Arg.IndexOf(":");

                    // The name is the text before the first colon, uppercased, so switches ignore
                    // case. The value is everything after that colon, so later colons stay in the
                    // value.
                    String szName = Index > 0 ? Arg.Substring(0, Index).ToUpper() : "";

                    switch (szName)
                    {
                        case "-PORT":
                            Port = Convert.ToInt32(Arg.Substring(Arg.IndexOf(":") + 1));
                            break;

                        case "-CLOSESESSION":
                            // Only the exact text "1" gives true; "true" or "yes" give false.
                            CloseSessions = Arg.Substring(Arg.IndexOf(":") + 1) == "1";
                            break;

                        case "-CLOSECALCEXE":
                            CloseCalcExe = Arg.Substring(Arg.IndexOf(":") + 1) == "1";
                            break;

                        case "-TRACEERRORS":
                            TraceErrors = Arg.Substring(Arg.IndexOf(":") + 1) == "1";
                            break;

                        case "-TRACEIO":
                            TraceIO = Arg.Substring(Arg.IndexOf(":") + 1) == "1";
                            break;

                        case "-HIDE":
                            HideWindow = Arg.Substring(Arg.IndexOf(":") + 1) == "1";
                            break;

                        case "-RUNCLIENT":
                            RunClient = Arg.Substring(Arg.IndexOf(":") + 1) == "1";
                            break;

                        case "-TEMP_DIR":
                            // Example: -TEMP_Dir:"D:\Work" gives D:\Work\ after spaces and quotes
                            // are trimmed and the trailing backslash is added.
                            TempDir = Arg.Substring(Arg.IndexOf(":") + 1).Trim().Trim('"');

                            if (!String.IsNullOrEmpty(TempDir) && TempDir[TempDir.Length - 1] != '\\')
                            {
                                TempDir += "\\";
                            }

                            break;
                    }
                }
            }
            else
            {
                // Positional form example: CalcExe.exe 8100 false gives Port 8100, CloseSessions
                // false, and the CloseCalcExe default of false.
                Port = args.Length > 1 ? Convert.ToInt32(args[1]) : 8000;
                CloseSessions = args.Length > 2 ? args[2].ToUpper() == "TRUE" : true;
                CloseCalcExe = args.Length > 3 ? args[3].ToUpper() == "TRUE" : false;
            }
        }

        public static void LogSessionErrors(String szSessionId, ref ConcurrentBag<String> Errors)
        {
            // Nothing is logged when error tracing is off or the bag is empty. Entries are
            // numbered from #0 in the bag's enumeration order, which for a ConcurrentBag is not
            // insertion order.
            if (!TraceErrors || Errors.Count == 0) return;

            lock (Log)
            {
                Log.Add("Session errors summary:");
                Log.Add("Session ID: " + szSessionId);
                Log.Add("Errors Count: " + Errors.Count.ToString());
                Log.Add("Error List: ");

                long Count = 0;

                foreach (String Error in Errors) Log.Add("#" + (Count++).ToString() + ": " + Error);

                Log.Add("-------------------------------------------------------------------------------------------------------");
                Log.Add("");
            }
        }

        public static void SaveReport()
        {
            SaveErrorLog();
        }

        /// <summary>
        /// Only writes lines to Log; E is not added to Exceptions, so SaveErrorLog and GetReport do
        /// not expand it a second time.
        /// </summary>
        public static void ExceptionAdd(Exception E)
        {
            LogException(E);
        }
    }
}
