using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Ralnotec;
using Xunit;

// Each server writes its error report on exit under a name that holds the second only, so two
// servers ending in the same second share one file: test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The built CalcExe.exe started as the README says (a Mono child process under Mono) on a
    /// free port (with further switches, if given), with a .clc file and a data folder for the _EMD
    /// commands; EXIT ends it unless it has ended already.
    /// </summary>
    public class CalcExeServer : IDisposable
    {
        public readonly int Port;
        public readonly string Dir;
        public readonly string ClcFile;
        public readonly Process Server;

        public CalcExeServer() : this("") { }

        internal CalcExeServer(string Args)
        {
            Dir = Path.Combine(Path.GetTempPath(), "ServerTests_" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Dir);
            ClcFile = Dir + "Beam.clc";
            using (var BW = new BinaryWriter(File.Create(ClcFile)))
            {
                BW.Write(170005);
                ServerTests.BuildCalculation().SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
            }

            var L = new TcpListener(IPAddress.Loopback, 0);
            L.Start();
            Port = ((IPEndPoint)L.LocalEndpoint).Port;
            L.Stop();

            // The test run may shadow-copy assemblies one by one; the exe runs where it was built.
            string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(typeof(CalcExe.TSession).Assembly.Location));
            bool Mono = Type.GetType("Mono.Runtime") != null;
            var PSI = new ProcessStartInfo(Mono ? "mono" : Exe, (Mono ? "\"" + Exe + "\" " : "") + "-Port:" + Port + " " + Args) { UseShellExecute = false };
            PSI.EnvironmentVariables["MONO_IOMAP"] = "all";
            Server = Process.Start(PSI);
        }

        public void Dispose()
        {
            bool Exited = false;
            try
            {
                if (!Server.HasExited) using (var S = new TClientSession(Port)) S.Send(999999999, "EXIT");
                Exited = Server.WaitForExit(20000);
            }
            finally
            {
                if (!Server.HasExited) Server.Kill();
                Directory.Delete(Dir, true);
            }
            if (!Exited) throw new Exception("EXIT did not end the server.");
        }
    }

    /// <summary>
    /// A client connection: requests "NNNNNNNNN CMD p0║p1..." and the replies split per message.
    /// </summary>
    public class TClientSession : IDisposable
    {
        private readonly Socket Socket;
        private readonly StringBuilder Received = new StringBuilder();
        private readonly List<string> Replies = new List<string>();
        private byte[] Pending = new byte[0];
        public bool ClosedByServer;

        public TClientSession(int Port)
        {
            var Deadline = DateTime.Now.AddSeconds(60);
            while (true)
            {
                try
                {
                    Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    Socket.Connect(new IPEndPoint(IPAddress.Loopback, Port));
                    break;
                }
                catch (SocketException)
                {
                    Socket.Close();
                    if (DateTime.Now > Deadline) throw;
                    Thread.Sleep(250);
                }
            }
        }

        public void Send(int ID, string CMD, params string[] Params)
        {
            SendRaw(ID.ToString("000000000") + " " + CMD + (Params.Length > 0 ? " " + string.Join("║", Params) : "") + "╢\r\n");
        }

        public void SendRaw(string Text)
        {
            Socket.Send(Encoding.Unicode.GetBytes(Text));
        }

        /// <summary>
        /// All replies to request ID up to and including its DONE or ERROR, each as its fields.
        /// </summary>
        public List<string[]> Until(int ID)
        {
            string sID = ID.ToString("000000000");
            var Result = new List<string[]>();
            var Deadline = DateTime.Now.AddSeconds(120);
            while (true)
            {
                foreach (string Reply in Replies.ToArray())
                {
                    string[] F = Reply.Split('║');
                    if (F.Length < 2 || F[1] != sID) continue;
                    Replies.Remove(Reply);
                    Result.Add(F);
                    if (F[0] == "DONE" || F[0] == "ERROR") return Result;
                }
                Assert.True(DateTime.Now < Deadline && !ClosedByServer, "No DONE/ERROR for " + sID + "; got: " + string.Join(" | ", Replies));
                Receive();
            }
        }

        /// <summary>
        /// The replies to request ID, which must be of the given kinds (e.g. "RESULT DONE").
        /// </summary>
        public List<string[]> Expect(int ID, string Kinds)
        {
            var Replies = Until(ID);
            string Got = string.Join(" ", Replies.Select(F => F[0]));
            Assert.True(Got == Kinds, Got + ": " + string.Join(" | ", Replies.Select(F => string.Join("║", F))));
            return Replies;
        }

        public string[] Reply(int ID, string Kind)
        {
            var All = Until(ID);
            return Assert.Single(All, F => F[0] == Kind);
        }

        public void Receive()
        {
            var Buffer = new byte[65536];
            Socket.ReceiveTimeout = 120000;
            int Count = Socket.Receive(Buffer);
            if (Count == 0) { ClosedByServer = true; return; }
            byte[] Data = Pending.Concat(Buffer.Take(Count)).ToArray();
            Pending = Data.Skip(Data.Length / 2 * 2).ToArray();
            Received.Append(Encoding.Unicode.GetString(Data, 0, Data.Length / 2 * 2));
            string Text = Received.ToString();
            int End = Text.LastIndexOf("╢\r\n");
            if (End < 0) return;
            Replies.AddRange(Text.Substring(0, End).Split(new[] { "╢\r\n" }, StringSplitOptions.None));
            Received.Remove(0, End + 3);
        }

        public void Dispose()
        {
            Socket.Close();
        }
    }

    /// <summary>
    /// Whole sessions against the real server: a beam's data, forces and deformations sent as EMD
    /// text and XML, a calculation loaded from a .clc file and from a string, and the results the
    /// calculation computed from them, per section × load combination.
    /// </summary>
    public class ServerTests : IClassFixture<CalcExeServer>
    {
        private readonly CalcExeServer Server;

        public ServerTests(CalcExeServer _Server)
        {
            Server = _Server;
        }

        const string Places = "(:Section :ID 0 :X 0 :Y 0 :Z 0 )\r\n(:Section :ID 1 :X 2.5 :Y 0 :Z 0 )";
        const string Forces = "(:Section :ID 0 )\r\n" +
                              "(:InternalForces :ID 1 :N 10 :Vy 0 :Vz 0 :Mx 0 :My 2.5 :Mz 0 :IsCritical 1 )\r\n" +
                              "(:InternalForces :ID 2 :N -4 :Vy 0 :Vz 0 :Mx 0 :My 1 :Mz 0 :IsCritical 0 )\r\n" +
                              "(:Section :ID 1 )\r\n" +
                              "(:InternalForces :ID 1 :N 6 :Vy 0 :Vz 0 :Mx 0 :My -0.5 :Mz 0 :IsCritical 0 )\r\n" +
                              "(:InternalForces :ID 2 :N 0 :Vy 0 :Vz 0 :Mx 0 :My 0 :Mz 0 :IsCritical 0 )";
        const string Deformations = "(:Section :ID 1 )\r\n(:Deformations :ID 2 :ux 0 :uy 0 :uz -0.5 :fix 0 :fiy 0 :fiz 0 )";
        const string MemberData = "(:MemberData :Name \"B1\" )\r\n(:CrossSection :Name \"R1\" :@Material C30 )\r\n(:Load :ID 1 )\r\n(:Load :ID 2 )";

        /// <summary>
        /// r1 = N·f, r2 = My/h, r3 = uz·E/1000, r4 = the member's name; f from the data cache, E
        /// from a library item the cross-section names, h from the member's XML.
        /// </summary>
        public static TCalculation BuildCalculation()
        {
            var C = new TCalculation();
            C.Layouts[0].Name = new[] { "Result" };
            C.Variables.AddVariable(new TDouble("N") { ESA_ID = "InternalForces.N" });
            C.Variables.AddVariable(new TDouble("My") { ESA_ID = "InternalForces.My" });
            C.Variables.AddVariable(new TDouble("uz") { ESA_ID = "Deformations.uz" });
            C.Variables.AddVariable(new TDouble("f") { ESA_ID = "Setup.Factor" });
            C.Variables.AddVariable(new TDouble("E") { ESA_ID = "CS.Material.E" });
            C.Variables.AddVariable(new TDouble("h") { ESA_ID = "Beam.Geometry.Height" });
            C.Variables.AddVariable(new TString("name") { ESA_ID = "MemberData.Name" });
            C.Variables.AddVariable(new TDouble("r1") { ESA_ID = "RESULT.1" });
            C.Variables.AddVariable(new TDouble("r2") { ESA_ID = "RESULT.2" });
            C.Variables.AddVariable(new TDouble("r3") { ESA_ID = "RESULT.3" });
            C.Variables.AddVariable(new TString("r4") { ESA_ID = "RESULT.4" });
            Func<string, VarPointer> V = Name => new VarPointer(C.Variables[Name], null, C);
            C.Program = new TProgram(new InstructionList
            {
                Instructions = new Instruction[]
                {
                    Set(1, V("r1"), new Multiple(V("N"), V("f"))),
                    Set(2, V("r2"), new Divide(V("My"), V("h"))),
                    Set(3, V("r3"), new Divide(new Multiple(V("uz"), V("E")), new NumericLiteral(1000))),
                    Set(4, V("r4"), V("name")),
                }
            });
            return C;
        }

        private static TAssignment Set(int CodeLine, VarPointer Left, TSDFExpression Right)
        {
            return new TAssignment(CodeLine, Left, Right, VCID.GetVCID(CodeLine), new TVCSetting());
        }

        /// <summary>
        /// Every request sent at once, each queued after the one before (p0); the DONE replies
        /// come in order.
        /// </summary>
        private static void LoadBeam(TClientSession S, string Dir)
        {
            S.Send(1, "NOOP");
            S.Send(2, "LOADDATACACHE", "0", Dir, "(:Setup :Factor 2 )");
            S.Send(3, "LOADLIBITEM", "2", "(:Material :ID C30 :E 30000 )");
            S.Send(4, "INITMEMBER", "3", "Beam.B1", Places);
            S.Send(5, "LOADMEMBER", "4", "Beam.B1", MemberData);
            S.Send(6, "LOADMEMBERXML", "5", "Beam.B1", "<Geometry Height=\"0.5\" />");
            S.Send(7, "LOADFORCES", "6", "Beam.B1", Forces);
            S.Send(8, "LOADDEFORMATIONS", "7", "Beam.B1", Deformations);
            for (int ID = 1; ID <= 8; ID++) S.Expect(ID, "DONE");
        }

        /// <summary>
        /// The same beam from files in the data cache folder, through the _EMD and _XML forms.
        /// </summary>
        private static void LoadBeamFromFiles(TClientSession S, string Dir)
        {
            File.WriteAllText(Dir + "Setup.emd", "(:Setup :Factor 2 )");
            File.WriteAllText(Dir + "Materials.emd", "(:Material :ID C30 :E 30000 )");
            File.WriteAllText(Dir + "Places.emd", Places);
            File.WriteAllText(Dir + "Beam.emd", MemberData);
            File.WriteAllText(Dir + "Geometry.xml", "<Geometry Height=\"0.5\" />");
            File.WriteAllText(Dir + "InternalForces.emd", Forces);
            File.WriteAllText(Dir + "Deformations.emd", Deformations);
            S.Send(2, "LOADDATACACHE_EMD", "0", Dir, "Setup.emd");
            S.Send(3, "LOADLIBITEM_EMD", "2", "Materials.emd");
            S.Send(4, "INITMEMBER_EMD", "3", "Beam.B1", "Places.emd");
            S.Send(5, "LOADMEMBER_EMD", "4", "Beam.B1", "Beam.emd");
            S.Send(6, "LOADMEMBER_XML", "5", "Beam.B1", "Geometry.xml");
            S.Send(7, "LOADFORCES_EMD", "6", "Beam.B1", "InternalForces.emd");
            S.Send(8, "LOADDEFORMATIONS_EMD", "7", "Beam.B1", "Deformations.emd");
            for (int ID = 2; ID <= 8; ID++) S.Expect(ID, "DONE");
        }

        /// <summary>
        /// The values of a result line, V then VS, with the plain or the fast-parsing delimiters.
        /// </summary>
        private static string Values(string Line, bool Fast)
        {
            string Colon = Fast ? "\uFDD2" : ":", Semi = Fast ? "\uFDD3" : ";", Space = Fast ? "\uFDD4" : " ";
            int V = Line.IndexOf(Colon + "V" + Space, StringComparison.Ordinal), EWN = Line.IndexOf(Colon + "EWN", StringComparison.Ordinal);
            return Line.Substring(V, EWN - V).Replace(Colon + "VS", "").Replace(Colon + "V", "").Replace(Space, "").Replace(Semi, ";");
        }

        // Sections 0, 1 × combinations 1, 2: r1 = N·2, r2 = My/0.5, r3 = uz·30 (only 1/2 deformed).
        static readonly string[] Expected =
        {
            "0 1 20.000000;5.000000;0.000000;\"B1\";",
            "0 2 -8.000000;2.000000;0.000000;\"B1\";",
            "1 1 12.000000;-1.000000;0.000000;\"B1\";",
            "1 2 0.000000;0.000000;-15.000000;\"B1\";",
        };

        private static string[] Results(string Result, bool Fast)
        {
            string Colon = Fast ? "\uFDD2" : ":", Space = Fast ? "\uFDD4" : " ";
            return Result.Split(new[] { "\r\n" }, StringSplitOptions.None).Select(L =>
            {
                string Place = L.Split(new[] { "S" + Space }, StringSplitOptions.None)[1].Split(Fast ? '\uFDD3' : ';')[0];
                string Combi = L.Split(new[] { Colon + "C" + Space }, StringSplitOptions.None)[1].Split(Space[0])[0];
                return Place + " " + Combi + " " + Values(L, Fast);
            }).ToArray();
        }

        [Fact]
        public void Calculate_FromFileAndString_GivesOneResultPerSectionAndCombination()
        {
            using (var S = new TClientSession(Server.Port))
            {
                LoadBeam(S, Server.Dir);
                S.Send(10, "LOADCLC", "8", Server.ClcFile);
                S.Send(11, "LOADCLCFROMSTRING", "0", "Beam.clc", BuildCalculation().SaveToString());
                S.Expect(10, "DONE");
                S.Expect(11, "DONE");

                foreach (int CLC in new[] { 10, 11 })
                {
                    S.Send(20 + CLC, "CALCULATE", "0", CLC.ToString(), "Beam.B1", "ENU", "0");
                    var Replies = S.Expect(20 + CLC, "RESULT DONE");
                    Assert.Equal(Expected, Results(Replies[0][2], true));
                }

                // With a trace level: the same results, then one traced run per section × combination.
                S.Send(40, "CALCULATE", "0", "10", "Beam.B1", "13");
                var Traced = S.Expect(40, "RESULT TRACE DONE");
                Assert.Equal(Expected, Results(Traced[0][2], true));
                Assert.Equal(4, Traced[1][2].Split(new[] { "<Run " }, StringSplitOptions.None).Length - 1);
                Assert.Contains("Member=\"Beam.B1\" Place=\"1\" Combi=\"2\"", Traced[1][2]);

                S.Send(41, "GETLAYOUTNAMES", "10", "ENU");
                Assert.StartsWith("Result|", S.Reply(41, "RESULT")[2]);
                S.Send(42, "GETESAIDS", "11");
                // The engine names them from IO through the aliases GenerateIO sets (CS = the beam's CrossSection).
                Assert.Subset(new HashSet<string>(S.Reply(42, "RESULT")[2].Split('|')), new HashSet<string> { "IO.Beam.CrossSection.Material.E", "IO.Beam.Geometry.Height" });

                // Results and trace written to the data cache folder, plainly delimited.
                S.Send(43, "CALCULATE_EMD", "0", "11", "Beam.B1", "ENU", "13", "Out");
                S.Expect(43, "DONE");
                Assert.Equal(Expected, Results(File.ReadAllText(Server.Dir + "Out.results", Encoding.Unicode), false));
                Assert.Contains("<Run ", File.ReadAllText(Server.Dir + "Out.trace"));
            }
        }

        [Fact]
        public void FromFiles_GenerateMFs_GivesEmfPages_OverTheSocketAndAsFiles()
        {
            using (var S = new TClientSession(Server.Port))
            {
                LoadBeamFromFiles(S, Server.Dir);
                S.Send(10, "LOADCLCFROMSTRING", "0", "Beam.clc", BuildCalculation().SaveToString());
                S.Expect(10, "DONE");
                S.Send(13, "CALCULATE", "0", "10", "Beam.B1", "ENU", "0");
                Assert.Equal(Expected, Results(S.Reply(13, "RESULT")[2], true));

                S.Send(11, "GENERATEMFS", "0", "10", "Beam.B1", "0", "1", "0", "ENU", "13", "TRUE");
                var Replies = S.Expect(11, "RESULT TRACE XMLOUTPUT DONE");
                string[] Pages = Replies[0].Skip(2).ToArray();
                Assert.NotEmpty(Pages);
                foreach (string Page in Pages) Assert.Equal(0x464D4520u, BitConverter.ToUInt32(Convert.FromBase64String(Page), 40));
                Assert.StartsWith("<Root", Replies[2][2].TrimStart());

                S.Send(12, "GENERATEMFS_EMD", "0", "10", "Beam.B1", "1", "2", "0", "ENU", "0", "FALSE", "Pages");
                int Count = int.Parse(S.Reply(12, "RESULT")[2]);
                Assert.Equal(Pages.Length, Count);
                for (int i = 0; i < Count; i++) Assert.True(new FileInfo(Server.Dir + "Pages-" + i.ToString("000") + ".WMF").Length > 0);
            }
        }

        /// <summary>
        /// WAIT, CANCELALL, CLEAR (one member, then all), FLUSHLOG, errors for an unknown command
        /// and an unknown calculation, and CLOSE ending the connection from the server's side.
        /// </summary>
        [Fact]
        public void SessionCommands_AndErrors()
        {
            using (var S = new TClientSession(Server.Port))
            {
                LoadBeam(S, Server.Dir);
                S.Send(10, "LOADCLCFROMSTRING", "0", "Beam.clc", BuildCalculation().SaveToString());
                S.Send(11, "CALCULATE", "10", "10", "Beam.B1", "ENU", "0");
                S.Send(12, "WAIT", "0", "11");
                S.Expect(12, "DONE");
                S.Expect(11, "RESULT DONE");      // received before WAIT's DONE

                S.Send(13, "FOO", "0");
                Assert.Equal("Unknown request 'FOO' !", S.Reply(13, "ERROR")[2]);
                S.Send(15, "CALCULATE", "0", "99", "Beam.B1", "ENU", "0");
                Assert.Contains("000000099", S.Reply(15, "ERROR")[2]);

                // Cancelling leaves nothing queued and the session takes requests again.
                S.Send(16, "CANCELALL");
                S.Send(17, "CALCULATE", "0", "10", "Beam.B1", "ENU", "0");
                Assert.Equal(Expected, Results(S.Reply(17, "RESULT")[2], true));

                S.Send(18, "CLEAR", "0", "Beam.B1");
                S.Reply(18, "DONE");
                S.Send(19, "CALCULATE", "0", "10", "Beam.B1", "ENU", "0");
                Assert.Equal("Unknown member 'Beam.B1' !", S.Reply(19, "ERROR")[2]);
                S.Send(20, "CLEAR");
                S.Reply(20, "DONE");
                S.Send(21, "GETLAYOUTNAMES", "10", "ENU");
                S.Reply(21, "ERROR");

                S.Send(22, "FLUSHLOG");
                Assert.Contains("Unknown request 'FOO'", S.Reply(22, "DONE")[2]);

                S.Send(23, "CLOSE");
                while (!S.ClosedByServer) S.Receive();
            }
        }
    }

    public class DataCacheTests
    {
        /// <summary>
        /// ReleaseMemory drops a 2D member that nothing uses or references, and swaps the rest.
        /// </summary>
        [Fact]
        public void ReleaseMemoryDropsUnusedUnreferenced2DMembersAndSwapsTheRest()
        {
            var DC = new CalcExe.TDataCache();
            foreach (string Key in new[] { "Member2D.Free", "Member2D.Used", "Beam.B1" }) DC.Members[Key] = new CalcExe.TMember(Key);
            DC.Members["Beam.B1"].ReferencedMembers.Add("Member2D.Used");
            foreach (var M in DC.Members.Values) { M.StartUsing(DC); M.StopUsing(DC); }
            DC.ReleaseMemory();
            Assert.Equal(new[] { "Beam.B1", "Member2D.Used" }, DC.Members.Keys.OrderBy(K => K, StringComparer.Ordinal));
            Assert.True(DC.Members["Beam.B1"].IsSwappedOnDisk);
        }
    }
}
