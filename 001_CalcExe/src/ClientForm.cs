using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows.Forms;
using System.Text;

namespace CalcExe
{
    public partial class TCalcExeClient : Form
    {
        /// <summary>
        /// Created once in the constructor and reused for every BeginReceive, including the one
        /// each callback starts for the next read.
        /// </summary>
        System.AsyncCallback DataReceivedHandler;
        /// <summary>
        /// Post-increments on every read, so the first call gives "000000000", the next
        /// "000000001", and so on.
        /// </summary>
        private string ID { get { return (_ID++).ToString("000000000"); } }
        private int _ID = 0;

        /// <summary>
        /// A socket that polls as readable but has no bytes available means the peer has closed the
        /// connection, so that state counts as not connected even though Socket.Connected may still
        /// be true.
        /// </summary>
        private bool Connected { get { return Socket.Connected && !(Socket.Poll(1, SelectMode.SelectRead) && Socket.Available == 0); } }
        private Socket Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP); // creates a TCP/IP socket (stream)
        /// <summary>
        /// Shared by every receive; OnDataReceived copies out the bytes it got before the next
        /// BeginReceive overwrites them.
        /// </summary>
        private byte[] DataBuffer = new byte[65536];
        internal List<string> Responses = new List<string>();
        /// <summary>
        /// Text after the last command delimiter in a read, held until a later read completes the
        /// message.
        /// </summary>
        private string IncompleteMessage = "";
        /// <summary>
        /// UTF-16 needs two bytes per character, so a read with an odd byte count leaves one byte
        /// here (0 to 255), or -1 when nothing is pending.
        /// </summary>
        private int OddByte = -1;
        /// <summary>
        /// Set by a LoadDataCache command in TranslateCommand and used later as the base folder for
        /// LoadMember files.
        /// </summary>
        private string DataCacheDir = "";

        public TCalcExeClient()
        {
            InitializeComponent();
            DataReceivedHandler = new AsyncCallback(OnDataReceived);
        }

        private void TCalcExeClient_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing here also makes any pending receive callback end with an exception, which
            // OnDataReceived catches.
            Socket.Close();
        }

        internal void Connect()
        {
            try
            {
                // A socket that was connected once cannot connect again, so each connection takes a
                // new one.
                Socket.Close();
                Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
                IPAddress localhost = IPAddress.Parse("127.0.0.1");
                IPEndPoint endpoint = new IPEndPoint(localhost, Program.Port);

                Socket.Connect(endpoint);
                // Starts the receive loop; OnDataReceived runs on a background thread when data
                // arrives.
                Socket.BeginReceive(DataBuffer, 0, DataBuffer.Length, SocketFlags.None, DataReceivedHandler, null);

                IM_Connected.Text = (Connected) ? "Connected" : "Not connected";
                IM_Connected.ForeColor = (Connected) ? Color.DarkGreen : Color.Red;
            }
            catch (Exception E)
            {
                Program.ExceptionAdd(E);
                MessageBox.Show(E.Message);
            }
        }

        internal void OpenRequestsFile(string Filename)
        {
            CMD.Clear();
            CMD.AppendText(System.IO.File.ReadAllText(Filename));
        }

        internal void SendRequests()
        {
            // Reconnecting replaces Socket and OddByte/IncompleteMessage are left as they were.
            if (!Connected) Connect();
            LogResponse("Requests sent...");
            // Joins the box lines with CRLF and adds a final CRLF, so the last line is terminated
            // too.
            SendMessage(string.Join("\r\n", CMD.Lines) + "\r\n");
        }

        internal void SendRequests(string Filename)
        {
            if (!Connected) Connect();
            LogResponse("Requests sent...");
            // The file is read on a worker task so the form stays responsive; each line is sent
            // separately with its own CRLF.
            Task.Factory.StartNew(() => {
                StreamReader SR = new StreamReader(Filename);
                string Line;
                while ((Line = SR.ReadLine()) != null)
                    SendMessage(Line + "\r\n");
                SR.Close();
            });
        }

        /// <summary>
        /// Sends each line as its own UTF-16 message; a failure on one line is reported and the
        /// loop goes on with the next.
        /// </summary>
        private void SendMessage(string[] Lines)
        {
            foreach (string Line in Lines)
                try
                {
                    string Cmd = Line + "\r\n";
                    Socket.Send(System.Text.Encoding.Unicode.GetBytes(Cmd));
                }
                catch (Exception E)
                {
                    Program.ExceptionAdd(E);
                    MessageBox.Show(E.Message);
                }
        }

        private void SendMessage(string S)
        {
            try
            {
                byte[] arrBytes = System.Text.Encoding.Unicode.GetBytes(S);
                Socket.Send(arrBytes);
            }
            catch (Exception E)
            {
                Program.ExceptionAdd(E);
                MessageBox.Show(E.Message);
            }
        }

        /// <summary>
        /// Each read is decoded and split on SF.CmdDelimiter so that only whole messages are
        /// logged, and the rest waits in IncompleteMessage.
        /// </summary>
        private void OnDataReceived(IAsyncResult Asyn)
        {
            try
            {
                int iRx = Socket.EndReceive(Asyn);
                // Zero bytes means the peer closed the connection; no new BeginReceive is started,
                // so the loop stops.
                if (iRx > 0)
                {
                    byte[] arrB;
                    // Example: a read of 7 bytes keeps byte 7 in OddByte and decodes 6; if the
                    // next read brings 5 bytes, the saved byte goes in front to make 6 again.
                    if (OddByte >= 0)
                    {
                        arrB = new byte[iRx + 1];
                        arrB[0] = (byte)OddByte;
                        Buffer.BlockCopy(DataBuffer, 0, arrB, 1, iRx);
                    }
                    else
                    {
                        arrB = new byte[iRx];
                        Buffer.BlockCopy(DataBuffer, 0, arrB, 0, iRx);
                    }
                    if (arrB.Length % 2 != 0)
                    {
                        OddByte = arrB[arrB.Length - 1];
                        Array.Resize(ref arrB, arrB.Length - 1);
                    }
                    else
                    {
                        OddByte = -1;
                    }
                    string Server_Response = System.Text.Encoding.Unicode.GetString(arrB);
                    // The three branches below cover: the last delimiter starts at the final
                    // character (log everything), a delimiter further in (log up to and including
                    // it, keep the tail), or none found at an index above 0 (keep accumulating).
                    int LastLineEnding = Server_Response.LastIndexOf(SF.CmdDelimiter);
                    if (LastLineEnding == Server_Response.Length-1)
                    {
                        LogResponse(IncompleteMessage + Server_Response);
                        IncompleteMessage = "";
                    }
                    else if (LastLineEnding > 0)
                    {
                        LogResponse(IncompleteMessage + Server_Response.Substring(0, LastLineEnding + SF.CmdDelimiter.Length ));
                        IncompleteMessage = Server_Response.Substring(LastLineEnding + SF.CmdDelimiter.Length );
                    }
                    else
                    {
                        IncompleteMessage += Server_Response;
                    }

                    // Wait for new messages from the server
                    Socket.BeginReceive(DataBuffer, 0, DataBuffer.Length, SocketFlags.None, DataReceivedHandler, null);
                }
            }
            catch (Exception E)
            {
                Program.ExceptionAdd(E);
                // Errors, including those after the form closes the socket, go to the response log
                // instead of a dialog because this runs off the UI thread.
                LogResponse(E.Message);
            }
        }

        private void LogResponse(string Message)
        {
            // The callback can fire after the form is gone, and Invoke on a disposed control would
            // throw.
            if (this.IsDisposed | this.Disposing) return;
            // A single delivered chunk may hold several CRLF-separated responses; each becomes its
            // own timestamped entry, and empty lines are dropped.
            string[] Lines = Message.Split(new string[] {"\r\n"}, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < Lines.Length; i++)
            {
                var Msg = Lines[i];
                Responses.Add(SF.TimeStamp + Msg);
                if (CHB_LogResponses.Checked)
                    TB_Responses.Invoke(new Action(() => { TB_Responses.AppendText(SF.TimeStamp + Msg + "\r\n"); }));
            }
        }

        private void IM_Clear_Click(object sender, EventArgs e)
        {
            CMD.Clear();
        }

        private void IM_Open_Click(object sender, EventArgs e)
        {
            if (OpenDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) OpenRequestsFile(OpenDialog.FileName);
        }

        private void IM_Save_Click(object sender, EventArgs e)
        {
            if (SaveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                System.IO.File.WriteAllLines(SaveDialog.FileName, CMD.Lines);
        }

        private void IM_Send_Click(object sender, EventArgs e)
        {
            SendRequests();
        }

        private void IM_Disconnect_Click(object sender, EventArgs e)
        {
            // Uses the fixed ID "000000000" instead of the ID counter.
            SendMessage("000000000 CLOSE" + SF.CmdDelimiter);
            Socket.Close();
            // A fresh unconnected socket makes Connected false, so the label below reads "Not
            // connected" and the next send reconnects.
            Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
            IM_Connected.Text = (Connected) ? "Connected" : "Not connected";
            IM_Connected.ForeColor = (Connected) ? Color.DarkGreen : Color.Red;
        }

        private void BTN_Refresh_Click(object sender, EventArgs e)
        {
            // Rebuilds the box from the full Responses list, which includes entries logged while
            // the checkbox was off.
            TB_Responses.Text = string.Join("\r\n", Responses.ToArray());
        }

        private void BTN_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // The relative path resolves against the process's current directory.
                System.IO.File.WriteAllLines("Responses.txt", Responses.ToArray());
                MessageBox.Show("Server responses saved to file 'Responses.txt'");
            }
            catch (Exception E)
            {
                Program.ExceptionAdd(E);
                MessageBox.Show(E.Message);
            }
        }

        /// <summary>
        /// Rewrites script-style calls into server commands. "LoadDataCache(dir);" becomes a
        /// LoadDataCache command carrying the contents of the cache files that exist there, joined
        /// by SF.ParamsDelimiter, plus a LoadMaterial command if Materials.emd exists.
        /// "LoadMember(&lt;9-digit id&gt;,name);" becomes a LoadMember command carrying that
        /// member's files. Any other text has "(" turned into a space and "," into
        /// SF.ParamsDelimiter, with ");" removed, so "Calc(a,b);" becomes "Calc a", delimiter, "b".
        /// </summary>
        private string TranslateCommand(string Cmd)
        {
            if (Cmd.ToUpper().StartsWith("LOADDATACACHE"))
            {
                // "LoadDataCache(" is 14 characters and the last 2 are cut, so
                // "LoadDataCache(dir);" (length 19) gives Substring(14, 3) = "dir".
                DataCacheDir = Cmd.Substring(14, Cmd.Length - 16);
                List<string> DataToSend = new List<string>() {};
                if (System.IO.File.Exists(DataCacheDir + "\\InProperties.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\InProperties.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\Load.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\Load.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\Setup.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\Setup.emd"));
                string Result = "000000000 LoadDataCache " + string.Join(SF.ParamsDelimiter.ToString(), DataToSend.ToArray());
                if (System.IO.File.Exists(DataCacheDir + "\\Materials.emd")) Result += SF.CmdDelimiter + ID + " LoadMaterial " + System.IO.File.ReadAllText(DataCacheDir + "\\Materials.emd");
                return Result;
            }
            else if (Cmd.ToUpper().StartsWith("LOADMEMBER"))
            {
                List<string> DataToSend = new List<string>() {};
                // Skips "LoadMember(" (11), a 9-character session ID and one separator, then cuts
                // 2 trailing characters: "LoadMember(000000001,Beam1);" (length 28) gives
                // Substring(21, 5) = "Beam1".
                string MemberName = Cmd.Substring(21, Cmd.Length-23);
                if (System.IO.File.Exists(DataCacheDir + "\\" + MemberName + "\\Beam.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\" + MemberName + "\\Beam.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\" + MemberName + "\\Load.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\" + MemberName + "\\Load.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\" + MemberName + "\\Sections.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\" + MemberName + "\\Sections.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\" + MemberName + "\\BucklingData.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\" + MemberName + "\\BucklingData.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\" + MemberName + "\\CrossSection.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\" + MemberName + "\\CrossSection.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\" + MemberName + "\\Reinforcement.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\" + MemberName + "\\Reinforcement.emd"));
                if (System.IO.File.Exists(DataCacheDir + "\\" + MemberName + "\\InternalForces.emd")) DataToSend.Add(System.IO.File.ReadAllText(DataCacheDir + "\\" + MemberName + "\\InternalForces.emd"));
                // The 9 characters right after "LoadMember(" are passed on as the command's ID.
                string SessionID = Cmd.Substring(11, 9);
                return SessionID + " LoadMember " + string.Join(SF.ParamsDelimiter.ToString(), DataToSend.ToArray());
            }
            else
                return Cmd.Replace("(", " ").Replace(",",SF.ParamsDelimiter.ToString()).Replace(");", "");
        }

        /// <summary>
        /// Sends the file in chunks of up to 100000 characters; chunk borders fall anywhere and do
        /// not follow line ends.
        /// </summary>
        private void ReadByBlock(string FileName)
        {
            char[] fileContents = new char[100000];
            StreamReader SR = new StreamReader(FileName);
            int Count;
            while (true)
            {
                if ((Count = SR.ReadBlock(fileContents, 0, fileContents.Length)) > 0)
                    SendMessage(new string(fileContents, 0, Count));
                else
                    break;
            }
            SR.Close();
        }
    }

    public partial class TLogViewer : Form
    {
        private IEnumerable<string> _DataSource;
        private IEnumerable<string> DataSource
        {
            get { return _DataSource; }
            // Assigning the source displays it at once by running the refresh handler.
            set { _DataSource = value; BTN_Refresh_Click(null, null); }
        }

        public TLogViewer(IEnumerable<string> _DataSource, string Caption)
        {
            InitializeComponent();
            L_Caption.Text = Caption;
            DataSource = _DataSource;
        }

        private void BTN_Refresh_Click(object sender, EventArgs e)
        {
            // Enumerates the source again on each refresh, so a live collection shows its current
            // contents; the caret then moves to the end so the newest lines are in view.
            TB.Text = string.Join("\r\n", _DataSource);
            TB.SelectionStart = TB.Text.Length;
            TB.ScrollToCaret();
        }

        private void BTN_Save_Click(object sender, EventArgs e)
        {
            try
            {
                if (SaveDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    System.IO.File.WriteAllLines(SaveDialog.FileName, TB.Lines);
            }
            catch (Exception E)
            {
                MessageBox.Show(E.Message);
            }
        }
    }

    class TRequest
    {
        public int ID;
        /// <summary>
        /// Same 9-digit zero-padded form as the client's ID counter, e.g. 42 becomes "000000042".
        /// </summary>
        public string sID { get { return ID.ToString("000000000"); } }
        public TSession Session;
        public string CMD;
        public string[] Params;
        public TRequest(TSession _Session, int _ID, string _CMD, string[] _Params)
        {
            ID = _ID;
            Session = _Session;
            CMD = _CMD;
            Params = _Params;
        }
    }
}
