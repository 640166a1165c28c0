using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using CalcExe;
using Ralnotec;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's windows in this process under Xvfb: the client window against the server
    /// started as the README says (CalcExeServer), and the server window on a free port of its own.
    /// </summary>
    public class WindowTests : IClassFixture<CalcExeServer>
    {
        private readonly CalcExeServer Server;

        public WindowTests(CalcExeServer _Server)
        {
            Server = _Server;
            // Under Mono each new control puts the WinForms synchronization context on its thread. The server
            // window makes its session controls on thread-pool threads, and asynchronous work that later runs
            // there (the SOAP tests' HTTP calls) would be posted to a message loop that nothing runs.
            WindowsFormsSynchronizationContext.AutoInstall = false;
        }

        /// <summary>
        /// Runs this thread's window messages until Done holds.
        /// </summary>
        private static void Pump(Func<bool> Done)
        {
            var Deadline = DateTime.Now.AddSeconds(60);
            while (!Done())
            {
                Assert.True(DateTime.Now < Deadline, "Timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static T Find<T>(Control Parent, string Name) where T : Control
        {
            return (T)Parent.Controls.Find(Name, true).Single();
        }

        private static ToolStripItem Item(Form F, string Name)
        {
            return Find<ToolStrip>(F, "IconMenu").Items[Name];
        }

        /// <summary>
        /// How many of the client's responses contain Text. The socket thread adds to them, so they
        /// are read by index (the newest slot may still be empty), not enumerated.
        /// </summary>
        private static int Responses(TCalcExeClient C, string Text)
        {
            int N = 0;
            for (int i = 0; i < C.Responses.Count; i++) if ((C.Responses[i] ?? "").Contains(Text)) N++;
            return N;
        }

        /// <summary>
        /// A calculation session as a request file: a beam section with N = 10 and a setup factor
        /// of 2, the .clc loaded and calculated (r1 = N·f = 20).
        /// </summary>
        private static string RequestFile(CalcExeServer S)
        {
            string[] Requests =
            {
                "000000001 NOOP╢",
                "000000002 LOADDATACACHE 1║" + S.Dir + "║(:Setup :Factor 2 )╢",
                "000000003 LOADLIBITEM 2║(:Material :ID C30 :E 30000 )╢",
                "000000004 INITMEMBER 3║Beam.B1║(:Section :ID 0 :X 0 :Y 0 :Z 0 )╢",
                "000000005 LOADMEMBER 4║Beam.B1║(:MemberData :Name \"B1\" )\r\n(:CrossSection :Name \"R1\" :@Material C30 )\r\n(:Load :ID 1 )╢",
                "000000006 LOADMEMBERXML 5║Beam.B1║<Geometry Height=\"0.5\" />╢",
                "000000007 LOADFORCES 6║Beam.B1║(:Section :ID 0 )\r\n(:InternalForces :ID 1 :N 10 :Vy 0 :Vz 0 :Mx 0 :My 2.5 :Mz 0 :IsCritical 1 )╢",
                "000000008 LOADCLC 7║" + S.ClcFile + "╢",
                "000000009 CALCULATE 8║8║Beam.B1║ENU║0╢",
            };
            string FileName = S.Dir + "Requests.txt";
            File.WriteAllLines(FileName, Requests);
            return FileName;
        }

        [Fact]
        public void Client_SendsARequestFile_LogsTheResults_RefreshesSavesClearsAndConnectsAgain()
        {
            using (new TClientSession(Server.Port)) { } // waits until the server listens
            CalcExe.Program.Port = Server.Port;
            var C = new TCalcExeClient();
            try
            {
                C.Show();
                C.OpenRequestsFile(RequestFile(Server));
                Item(C, "IM_Send").PerformClick();
                Assert.Equal("Connected", Item(C, "IM_Connected").Text);

                // "Log responses" is on (its setting's default): the RESULT line is shown as it comes.
                var TB = Find<TextBox>(C, "TB_Responses");
                Pump(() => TB.Text.Contains("DONE║000000009"));
                Assert.Contains("20.000000", TB.Lines.Single(L => L.Contains("RESULT║000000009")));

                // Off: responses are kept and shown by Refresh.
                Find<CheckBox>(C, "CHB_LogResponses").Checked = false;
                Find<TextBox>(C, "CMD").Text = "000000010 NOOP╢\r\n";
                Item(C, "IM_Send").PerformClick();
                Pump(() => Responses(C, "DONE║000000010") == 1);
                Assert.DoesNotContain("000000010", TB.Text);
                Find<Button>(C, "BTN_Refresh").PerformClick();
                Assert.Contains("DONE║000000010", TB.Text);

                // Disconnect sends CLOSE; the next Send connects again.
                Item(C, "IM_Disconnect").PerformClick();
                Assert.Equal("Not connected", Item(C, "IM_Connected").Text);
                Item(C, "IM_Send").PerformClick();
                Pump(() => Responses(C, "DONE║000000010") == 2);

                // Save writes Responses.txt and says so in a message box (closed here by a timer).
                var T = new System.Windows.Forms.Timer { Interval = 200, Enabled = true };
                T.Tick += (s, e) => { foreach (Form F in Application.OpenForms.Cast<Form>().Where(F => F.Modal).ToArray()) F.Close(); };
                Find<Button>(C, "BTN_Save").PerformClick();
                T.Dispose();
                Assert.Contains(File.ReadAllLines("Responses.txt"), L => L.Contains("RESULT║000000009"));
                File.Delete("Responses.txt");

                Item(C, "IM_Clear").PerformClick();
                Assert.Equal("", Find<TextBox>(C, "CMD").Text);
            }
            finally
            {
                C.Close();
                CalcExe.Properties.Settings.Default.CHB_InputChecked = true;
            }
        }

        /// <summary>
        /// The Done-when path: Disconnect closes the session (by CLOSE: sessions whose client has gone
        /// are kept here), its control goes, the server started with -CloseCalcExe:1 ends and writes
        /// its error report (an unknown command) on exit.
        /// </summary>
        [Fact]
        public void Client_Disconnect_EndsAServerWithCloseCalcExe_WhichWritesItsErrorReport()
        {
            string Reports = Constants.UserDataFolder + "\\JalraTia_Reports";
            string Unknown = "X" + Guid.NewGuid().ToString("N").ToUpper();
            using (var S = new CalcExeServer("-CloseCalcExe:1 -CloseSession:0"))
            {
                CalcExe.Program.Port = S.Port;
                var C = new TCalcExeClient();
                try
                {
                    C.Show();
                    using (var Other = new TClientSession(S.Port))
                    {
                        Find<TextBox>(C, "CMD").Text = "000000001 " + Unknown + " 0╢\r\n";
                        Item(C, "IM_Send").PerformClick();
                        Pump(() => Responses(C, "ERROR║000000001") > 0);
                        Other.Send(2, "CLOSE");
                        while (!Other.ClosedByServer) Other.Receive();
                    }
                    Assert.False(S.Server.HasExited);
                    Item(C, "IM_Disconnect").PerformClick();
                    Assert.True(S.Server.WaitForExit(30000));
                }
                finally
                {
                    C.Close();
                }
            }
            Assert.Contains(Directory.GetFiles(Reports), F => File.ReadAllText(F).Contains("Unknown request '" + Unknown + "'"));
        }

        /// <summary>
        /// A session whose client has gone is closed (and so the server with -CloseCalcExe:1 ends),
        /// unless the server was started with -CloseSession:0.
        /// </summary>
        [Fact]
        public void ClientGone_ClosesItsSession_UnlessCloseSession0()
        {
            foreach (bool CloseSession in new[] { true, false })
            {
                using (var S = new CalcExeServer("-CloseCalcExe:1 -CloseSession:" + (CloseSession ? "1" : "0")))
                {
                    using (var C = new TClientSession(S.Port))
                    {
                        C.Send(1, "NOOP");
                        C.Expect(1, "DONE");
                    }
                    Assert.Equal(CloseSession, S.Server.WaitForExit(CloseSession ? 30000 : 3000));
                }
            }
        }

        private static TCalcExe ServerWindow()
        {
            var L = new TcpListener(IPAddress.Loopback, 0);
            L.Start();
            CalcExe.Program.Port = ((IPEndPoint)L.LocalEndpoint).Port;
            L.Stop();
            var W = new TCalcExe();
            W.Show();
            return W;
        }

        /// <summary>
        /// Used memory, the timer refreshing a session's control, and the control's buttons:
        /// the session's Input/Output/Errors logs, its data cache, and closing it.
        /// </summary>
        [Fact]
        public void ServerWindow_SessionControl_ShowsTheSessionsLogsAndDataCache_AndClosesIt()
        {
            CalcExe.Program.TraceIO = true;
            var W = ServerWindow();
            try
            {
                Item(W, "IM_Refresh").PerformClick();
                Assert.Matches("^Used memory = [0-9 ]+ B$", Item(W, "IM_UsedMemory").Text);
                Assert.NotEqual("Used memory = 0 B", Item(W, "IM_UsedMemory").Text);

                using (var S = new TClientSession(CalcExe.Program.Port))
                {
                    Pump(() => W.MainPanel.Controls.Count == 1);
                    var SC = W.MainPanel.Controls[0];
                    string Connected = SC.Controls.OfType<Label>().Single(L => L.Text.StartsWith("Last message: ")).Text;
                    Thread.Sleep(1100);
                    S.Send(1, "LOADDATACACHE", "0", Server.Dir, "(:Setup :Factor 2 )");
                    S.Expect(1, "DONE");
                    Pump(() => SC.Controls.OfType<Label>().Any(L => L.Text.StartsWith("Last message: ") && L.Text != Connected));

                    foreach (var Log in new[] { new[] { "BTN_Input", "Input messages:", "000000001 LOADDATACACHE" }, new[] { "BTN_Output", "Output messages:", "DONE║000000001" }, new[] { "BTN_Errors", "Errors:", "" } })
                    {
                        Find<Button>(SC, Log[0]).PerformClick();
                        var V = Application.OpenForms.OfType<TLogViewer>().Single();
                        Assert.Equal(Log[1], Find<Label>(V, "L_Caption").Text);
                        Assert.Contains(Log[2], Find<TextBox>(V, "TB").Text);
                        V.Close();
                    }

                    Find<Button>(SC, "BTN_DataCache").PerformClick();
                    var D = Application.OpenForms.OfType<TDataCacheViewer>().Single();
                    var Nodes = Find<TreeView>(D, "Tree").Nodes;
                    Assert.Equal(new[] { "DataCache", "LibraryItems", "Members" }, Nodes.Cast<TreeNode>().Select(N => N.Text));
                    Assert.Equal("Setup", Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                    D.Close();

                    Find<Button>(SC, "BTN_Close").PerformClick();
                    Assert.Empty(W.MainPanel.Controls);
                    while (!S.ClosedByServer) S.Receive();
                }
            }
            finally
            {
                CalcExe.Program.TraceIO = false;
                W.Close();
            }
        }

        [Fact]
        public void ServerWindow_Hide1_HidesTheWindow()
        {
            CalcExe.Program.HideWindow = true;
            try
            {
                var W = ServerWindow();
                Pump(() => !W.Visible);
                W.Close();
            }
            finally
            {
                CalcExe.Program.HideWindow = false;
            }
        }

        /// <summary>
        /// "Start client window" starts this same exe as a client on the server's port (under Mono
        /// through mono), found here by its command line. (The test run shadow-copies CalcExe.exe
        /// without its libraries, so here the started client cannot get far.)
        /// </summary>
        [Fact]
        public void ServerWindow_StartClient_StartsTheClientWindowOnItsPort()
        {
            var W = ServerWindow();
            string Args = "-RunClient:1 -Port:" + CalcExe.Program.Port;
            Func<int[]> Clients = () => Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(N => N.All(char.IsDigit)).Where(N =>
            {
                try { return File.ReadAllText("/proc/" + N + "/cmdline").Replace('\0', ' ').Contains("CalcExe.exe " + Args); }
                catch (IOException) { return false; }
            }).Select(int.Parse).ToArray();
            try
            {
                Item(W, "IM_StartClient").PerformClick();
                Pump(() => Clients().Length == 1);
            }
            finally
            {
                foreach (int Id in Clients()) try { System.Diagnostics.Process.GetProcessById(Id).Kill(); } catch (ArgumentException) { }
                W.Close();
            }
        }
    }
}
