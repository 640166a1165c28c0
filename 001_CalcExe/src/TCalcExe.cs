/*
 * Hosts a TCP server inside a Windows form and runs calculation commands that clients send as
 * UTF-16 text. StartServer binds a listening socket, and each accepted client gets a TSession with
 * a TSessionControl shown in MainPanel. OnDataReceived puts the byte stream back together into
 * delimited commands and passes them to ProcessMessage. ParseCommand turns each command into a
 * TRequest. Priority commands run at once in ProcessPriorityRequest, and the rest run as tasks in
 * ProcessRequest, which replies with RESULT, TRACE, DONE or ERROR through SendMessage. A session's
 * pending tasks live in Session.Tasks, keyed by request ID, so later requests can chain onto
 * earlier ones.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Reflection;
using System.Diagnostics;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;

using Ralnotec;

namespace CalcExe
{
public partial class TCalcExe : Form
{
 /// <summary>
 /// Accepting a client is always followed by a new BeginAccept on this same socket, so one socket
 /// serves every connection.
 /// </summary>
 private Socket MainListeningSocket;

 public TCalcExe()
 {
  InitializeComponent();

  // StartServer runs before the caption is built because it may raise Program.Port; the title then
  // shows the port that was actually bound.
  StartServer();

  Text="DesignForms CalcExe "+(Assembly.GetExecutingAssembly().GetName().Version)+": "+Program.Port.ToString();
 }
//-------------------------------------------------------------------------------
private void TCalcExe_FormClosing(object sender,FormClosingEventArgs e)
{
 // Saves user settings on every close path, including the one started by an EXIT command through
 // ApplicationExit.
 Properties.Settings.Default.Save();
}
//-------------------------------------------------------------------------------
private void TCalcExe_Shown(object sender,EventArgs e)
{
 // When the window can't be hidden through the native call, Hide is queued with BeginInvoke so it
 // runs after the Shown handler returns.
 if(Program.HideWindow) try { SF.ShowWindow(Handle,SF.SW_HIDE); } catch(TypeLoadException) { BeginInvoke(new Action(Hide)); } // Mono has no user32 ShowWindow
}
//-------------------------------------------------------------------------------
private void MainTimer_Tick(object sender,EventArgs e)
{
 // Runs on the UI thread, so the session controls are refreshed without Invoke, even though
 // sessions are changed from socket and task threads.
 foreach(TSessionControl S in MainPanel.Controls) S.RefreshValues();
}
//-------------------------------------------------------------------------------
private void MainPanel_ControlRemoved(object sender,ControlEventArgs e)
{
 // The application closes itself only when Program.CloseCalcExe is set and the last session
 // control has just been removed.
 if(Program.CloseCalcExe)
 {
  if(MainPanel.Controls.Count==0) ApplicationExit();
 }
}
//-------------------------------------------------------------------------------
private void ApplicationExit()
{
 // Closes the first open form. Both the last-session path and the EXIT command, which marshals
 // here through MainPanel.Invoke, end the application this way.
 Application.OpenForms[0].Close();
}
//-------------------------------------------------------------------------------
private void IM_StartClient_Click(object sender,EventArgs e)
{
 // Starts another copy of this executable as a client that connects to the port this server holds.
 // For example, port 8005 gives the arguments "-RunClient:1 -Port:8005".
 string S="-RunClient:1 -Port:"+Program.Port.ToString();
 Process.Start(Assembly.GetExecutingAssembly().Location,S);
}
//-------------------------------------------------------------------------------
private void IM_Refresh_Click(object sender,EventArgs e)
{
 // Passing true forces a collection before measuring, so the figure shows live memory. The format
 // groups digits in threes, separated by spaces.
 IM_UsedMemory.Text="Used memory = "+GC.GetTotalMemory(true).ToString("### ### ### ###")+" B";
}
//-------------------------------------------------------------------------------
private void StartServer()
/// Will prepare the socket that will be waiting for the client to connect 
/// to the server.
{
 try
 {
  // Listens on every IPv4 interface at Program.Port, with a backlog of 4 pending connections.
  IPEndPoint IP=new IPEndPoint(IPAddress.Any,Program.Port);
  MainListeningSocket=new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.IP);
  MainListeningSocket.Bind(IP);
  MainListeningSocket.Listen(4);

  MainListeningSocket.BeginAccept(OnClientConnect,null);
 }
 catch(SocketException e)
 {
  // On a bind or listen failure the next port is tried by recursion. For example, if 8008 is
  // taken, 8009 is tried, and once a failure happens at 8010 or higher the error is shown and no
  // listener exists.
  if(Program.Port<8010)
  {
   Program.Port++;
   StartServer();
  }
  else
  {
   MessageBox.Show(e.Message);
  }
 }
}
//-------------------------------------------------------------------------------
private void SendMessage(TSession S,string Msg,bool Log)
{
 try
 {
  // Locking on the session keeps sends from concurrent request tasks on one session from
  // interleaving their bytes. Each message is UTF-16 text ending in SF.CmdDelimiter, the framing
  // OnDataReceived expects from the other side.
  lock(S) S.Socket.Send(Encoding.Unicode.GetBytes(Msg+SF.CmdDelimiter));

  // Log is false for RESULT, TRACE, XMLOUTPUT and FLUSHLOG replies, which keeps their possibly
  // large payloads out of the session output list.
  if(Program.TraceIO && Log) S.Output.Add(SF.TimeStamp+Msg);
 }
 catch(Exception E)
 {
  // Send failures are only recorded, so callers never see an exception from this method.
  Program.ExceptionAdd(E);
 }
}
//-------------------------------------------------------------------------------
private void OnClientConnect(IAsyncResult asyn)
{
 TSession Session;

 try
 {
  Socket Client=MainListeningSocket.EndAccept(asyn);

  MainListeningSocket.BeginAccept(OnClientConnect,null); // before the set-up, which may fail for this client

  Session=new TSession(Client);
  // The control is linked to the session before it is added to the panel, so the timer can refresh
  // it as soon as it appears.
  Session.SessionControl=new TSessionControl(Session);

  // Invoke is needed because accept callbacks run on a thread-pool thread, not the UI thread that
  // owns MainPanel.
  MainPanel.Invoke(new Action(()=>MainPanel.Controls.Add(Session.SessionControl))); // before the first receive, which may close the session

  // Session.Data is the session's reusable receive buffer. OnDataReceived gets the session back
  // from AsyncState.
  Session.Socket.BeginReceive(Session.Data,0,Session.Data.Length,SocketFlags.None,OnDataReceived,Session);

  if(Program.TraceIO) Session.Input.Add(SF.TimeStamp+"Connected");
 }
 catch(Exception E)
 {
  Program.ExceptionAdd(E);
 }
}
//-------------------------------------------------------------------------------
private void OnDataReceived(IAsyncResult asyn)
{
 var Session=asyn.AsyncState as TSession;

 try
 {
  // A count of zero means the peer shut down the connection.
  int Count=Session.Socket.EndReceive(asyn);

  if(Count>0)
  {
   byte[] Data;

   // UTF-16 needs two bytes per character, so a byte left over from the last read is put in front
   // of this read's bytes.
   if(Session.OddByte>=0)
   {
    Data=new byte[Count+1];

    Data[0]=(byte)Session.OddByte;

    Buffer.BlockCopy(Session.Data,0,Data,1,Count);
   }
   else
   {
    Data=new byte[Count];

    Buffer.BlockCopy(Session.Data,0,Data,0,Count);
   }

   // An odd total leaves half a character at the end. It is kept for the next read and dropped
   // from this decode. For example, no carry plus 5 bytes decodes 4 bytes (2 characters) and
   // stores byte 5, and the next 3 bytes become 4 with the carry in front.
   if(Data.Length%2!=0)
   {
    // The last byte of Data is Session.Data[Count-1] whether or not a carry was put in front,
    // because the carry only shifts the copy by one.
    Session.OddByte=Session.Data[Count-1];

    Array.Resize(ref Data,Data.Length-1);
   }
   else
   {
    Session.OddByte=-1;
   }

   string NewData=Encoding.Unicode.GetString(Data);

   // Only the last delimiter matters here: everything up to it is complete commands, and anything
   // after it is the start of a command not yet fully received.
   int Index=NewData.LastIndexOf(SF.CmdDelimiter);

   if(Index==NewData.Length-1)
   {
    // The text ends exactly on a delimiter, so the pending fragment plus all the new text is
    // complete.
    ProcessMessage(Session,Session.IncompleteMessage+NewData);

    Session.IncompleteMessage="";
   }
   else
   {
    if(Index>=0)
    {
     ProcessMessage(Session,Session.IncompleteMessage+NewData.Substring(0,Index+SF.CmdDelimiter.Length));

     // The tail after the last delimiter is kept as the fragment that starts the next command.
     Session.IncompleteMessage=NewData.Substring(Index+SF.CmdDelimiter.Length);
    }
    else
    {
     // No delimiter arrived, so the whole text is still part of one unfinished command.
     Session.IncompleteMessage+=NewData;
    }
   }

   // Receiving starts again only after this read is handled, so reads for one session never
   // overlap. A session closed by a CLOSE command in this data stops receiving.
   if(!Session.IsClosed) Session.Socket.BeginReceive(Session.Data,0,Session.Data.Length,SocketFlags.None,OnDataReceived,Session);
  }
  else if(Program.CloseSessions) Session.Close(); // the client has gone
 }
 catch(Exception E)
 {
  Program.ExceptionAdd(E);

  // After an exception no new BeginReceive is posted, so this session receives nothing more.
  if(Program.TraceErrors) Session.Errors.Add(SF.TimeStamp+"ERROR: "+E.Message);
 }
}
//-------------------------------------------------------------------------------
private void ProcessMessage(TSession Session,string Message)
{
 Session.UpdateLastMessageTime();

 // Empty pieces between neighbouring delimiters are dropped, so blank commands never reach
 // ParseCommand. An unparsable command gives null and is skipped.
 foreach(string C in Message.Split(new [] {SF.CmdDelimiter},StringSplitOptions.RemoveEmptyEntries))
 {
  TRequest R=ParseCommand(Session,C);

  if(R!=null)
  {
   if(Program.TraceIO) Session.Input.Add(SF.TimeStamp+R.sID+" "+R.CMD+" ("+R.Params.Length.ToString()+")");

   if(R.CMD=="NOOP" || R.CMD=="CLEAR" || R.CMD=="CANCELALL" || R.CMD=="CLOSE" || R.CMD=="EXIT" || R.CMD=="FLUSHLOG")
   {
    // Priority commands run on the receive thread before any later data is read, so CANCELALL or
    // CLOSE can act while earlier requests are still running as tasks.
    ProcessPriorityRequest(R); // Process request immediately
   }
   else // Priority commands should be able to cancel the requests processed by Task's
   {
    Task T;

    // Params[0] may name the ID of a request still pending in Session.Tasks. The new request then
    // runs as a continuation after that task finishes, whatever its outcome.
    if(Session.Tasks.TryGetValue(Convert.ToInt32(R.Params[0]),out T))
    {
     Task NextT=T.ContinueWith(prev=>ProcessRequest(R));

     // The request's own ID maps to its task until ProcessRequest's finally removes it, so later
     // requests can chain onto it by that ID.
     R.Session.Tasks[R.ID]=NextT;
    }
    else
    {
     var NewT=new Task(()=>ProcessRequest(R));

     // The task is stored before Start so it is already in Session.Tasks when ProcessRequest's
     // finally tries to remove it.
     R.Session.Tasks[R.ID]=NewT;

     NewT.Start();
    }
   }
  }
 }
}
//-------------------------------------------------------------------------------
private void ProcessPriorityRequest(TRequest R)
/// Process CLEAR,CANCELALL,CLOSE,EXIT commands
{
 try
 {
  switch(R.CMD)
  {
   // CLEAR with a second parameter clears just the member it names; without one the whole session
   // is cleared.
   case "CLEAR"     :if(R.Params.Length>1) R.Session.ClearMember(R.Params[1]);
                     else R.Session.Clear();
                     break;
   // CANCELALL, CLOSE, FLUSHLOG and EXIT return at once without the DONE reply below. Only NOOP
   // and CLEAR reach it.
   case "CANCELALL" :R.Session.CancelAll();
                     return;
   case "CLOSE"     :R.Session.Close();
                     return;
   // The report is sent with the DONE keyword, not RESULT, and is not logged.
   case "FLUSHLOG"  :SendMessage(R.Session,"DONE"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+Program.GetReport(),false);
                     return;
   case "EXIT"      :MainPanel.Invoke(new Action(ApplicationExit));
                     return;
  }

  // DONE carries Session.Tasks.Count minus one. For example, with three entries in Tasks the reply
  // ends in 2.
  SendMessage(R.Session,"DONE"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+(R.Session.Tasks.Count-1).ToString(),true);
 }
 catch(Exception E)
 {
  Program.ExceptionAdd(E);

  // The reply carries the exception message and, if there is one, the inner exception's message,
  // so the client sees the root cause.
  SendMessage(R.Session,"ERROR"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+E.Message+(E.InnerException!=null ? " "+E.InnerException.Message : ""),true);
 }
}
//-------------------------------------------------------------------------------
private void ProcessRequest(TRequest R)
{
 // A cancelled session makes queued requests return before the try, so no reply is sent for them.
 if(R.Session.IsCancelled) return;

 try
 {
  switch(R.CMD)
  {
   case "LOADDATACACHE"       :R.Session.LoadDataCache_Stream(R.Params[1],GetSubParams(R.Params,2));
                               // Every successful case ends at PROTECTION, which sends DONE and
                               // checks memory. Errors skip it and send ERROR from the catch.
                               goto case "PROTECTION";

   case "LOADDATACACHE_EMD"   :R.Session.LoadDataCache_EMD(R.Params[1],GetSubParams(R.Params,2));
                               goto case "PROTECTION";

   case "LOADDATACACHEFILE"   :R.Session.LoadDataCacheFile_Stream(R.Params[1]);
                               goto case "PROTECTION";

   case "LOADDATACACHEFILE_EMD":R.Session.LoadDataCacheFile_EMD(R.Params[1]);
                               goto case "PROTECTION";

   case "LOADCLC"             :eCheckCalculationType CheckType=eCheckCalculationType.eStandart;

                               // The calculation type comes from the parameter that follows the
                               // CALCTYPE keyword, and is used only with exactly four parameters
                               // and an integer the enum defines. Anything else keeps eStandart.
                               if(R.Params.Count()==4 && R.Params[2]=="CALCTYPE")
                               {
	                               int ArgCalcType=Convert.ToInt32(R.Params[3]);
                                if(Enum.IsDefined(typeof(eCheckCalculationType),ArgCalcType)) CheckType=(eCheckCalculationType)ArgCalcType;
                               }

                               R.Session.LoadCLCFromFile(R.ID,R.Params[1],CheckType);

                               goto case "PROTECTION";

   case "LOADCLCFROMSTRING"   :R.Session.LoadCLCFromString(R.ID,R.Params[1],R.Params[2]);
                               goto case "PROTECTION";

   case "LOADMATERIAL"        :R.Session.LoadLibItem_Stream(GetSubParams(R.Params,1));
                               goto case "PROTECTION";

   case "LOADMATERIAL_EMD"    :R.Session.LoadLibItem_EMD(GetSubParams(R.Params,1));
                               goto case "PROTECTION";

   case "LOADLIBITEM"         :R.Session.LoadLibItem_Stream(GetSubParams(R.Params,1));
                               goto case "PROTECTION";

   case "LOADLIBITEM_EMD"     :R.Session.LoadLibItem_EMD(GetSubParams(R.Params,1));
                               goto case "PROTECTION";

   case "INITMEMBER"          :R.Session.LoadMember_Places_Stream(R.Params[1],R.Params[2]);
                               goto case "PROTECTION";

   case "INITMEMBER_EMD"      :R.Session.LoadMember_Places_EMD(R.Params[1],R.Params[2]);
                               goto case "PROTECTION";

   case "LOADFORCES"          :R.Session.LoadMember_Forces_Stream(R.Params[1],R.Params[2]);
                               goto case "PROTECTION";

   case "LOADFORCES_EMD"      :R.Session.LoadMember_Forces_EMD(R.Params[1],R.Params[2]);
                               goto case "PROTECTION";

   case "LOADDEFORMATIONS"    :R.Session.LoadMember_Deformations_Stream(R.Params[1],R.Params[2]);
                               goto case "PROTECTION";

   case "LOADDEFORMATIONS_EMD":R.Session.LoadMember_Deformations_EMD(R.Params[1],R.Params[2]);
                               goto case "PROTECTION";

   case "LOADMEMBER"          :R.Session.LoadMember_General_Stream(R.Params[1],GetSubParams(R.Params,2));
                               goto case "PROTECTION";

   case "LOADMEMBER_EMD"      :R.Session.LoadMember_General_EMD(R.Params[1],GetSubParams(R.Params,2));
                               goto case "PROTECTION";

   case "LOADMEMBERXML"       :R.Session.LoadMember_GeneralXML_Stream(R.Params[1],GetSubParams(R.Params,2));
                               goto case "PROTECTION";

   case "LOADMEMBER_XML"      :R.Session.LoadMember_General_XML(R.Params[1],GetSubParams(R.Params,2));
                               goto case "PROTECTION";

   // Four parameters are padded to five with an empty string at index 3, which moves the trace
   // level to index 4. For example, {"0","5","X","2"} becomes {"0","5","X","","2"} and the trace
   // level is 2.
   case "CALCULATE"           :if(R.Params.Length==4) R.Params=new string[]{R.Params[0],R.Params[1],R.Params[2],"",R.Params[3]};

	                              eTraceDetail TraceLevel=(eTraceDetail)Convert.ToInt32(R.Params[4]);
                               // A trace level of zero or less means no trace holder, and so no
                               // TRACE reply.
                               var TraceHolder=TraceLevel>0 ? new TTraceHolder(TraceLevel) : null;

                               try
                               {
                                string Result=R.Session.Calculate(Convert.ToInt32(R.Params[1]),R.Params[2],R.Params[3],TraceHolder,true);

                                SendMessage(R.Session,"RESULT"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+Result,false);

                                // The goto leaves the try, so the finally sends TRACE between
                                // RESULT and DONE. On an exception, TRACE goes out before the
                                // outer catch sends ERROR.
                                goto case "PROTECTION";
                               }
                               finally
                               {
                                if(TraceHolder!=null) SendMessage(R.Session,"TRACE"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+TraceHolder.Text,false);
                               }

   // The same padding as CALCULATE but for six slots. Params[5] is the base name for the .results
   // and .trace files written to the session's data cache folder.
   case "CALCULATE_EMD"       :if(R.Params.Length==5) R.Params=new string[]{R.Params[0],R.Params[1],R.Params[2],"",R.Params[3],R.Params[4]};

	                              eTraceDetail TraceLevelEMD=(eTraceDetail)Convert.ToInt32(R.Params[4]);
                               var TraceHolderEMD=TraceLevelEMD>0 ? new TTraceHolder(TraceLevelEMD) : null;

                               try
                               {
                                string Result=R.Session.Calculate(Convert.ToInt32(R.Params[1]),R.Params[2],R.Params[3],TraceHolderEMD,false);

                                // The result is written to a file instead of being sent, and the
                                // client gets only DONE.
                                File.WriteAllText(CacheFile(R.Session.DataCache.DataCacheDir,R.Params[5]+".results"),Result,Encoding.Unicode);

                                goto case "PROTECTION";
                               }
                               finally
                               {
                                if(TraceHolderEMD!=null) TraceHolderEMD.SaveToXML(CacheFile(R.Session.DataCache.DataCacheDir,R.Params[5]+".trace"));
                               }

   case "GENERATEMFS"         :eTraceDetail TraceLevel_GenerateMFs=(eTraceDetail)Convert.ToInt32(R.Params[7]);
	                              var TraceHolder_GenerateMFs=TraceLevel_GenerateMFs>0 ? new TTraceHolder(TraceLevel_GenerateMFs) : null;

                               // An empty string asks GenerateMFs for XML output through the ref
                               // parameter. Null leaves XMLOUTPUT out.
                               var XML=R.Params[8]=="TRUE" ? "" : null;

                               try
                               {
                                var Results=R.Session.GenerateMFs(Convert.ToInt32(R.Params[1]),R.Params[2],Convert.ToInt32(R.Params[3]),Convert.ToInt32(R.Params[4]),Convert.ToInt32(R.Params[5]),R.Params[6],TraceHolder_GenerateMFs,ref XML);

                                // Each generated item's metafile is turned into a string, and the
                                // strings are joined with ParamsDelimiter into one RESULT payload.
                                string Plan=String.Join(SF.ParamsDelimiter,Results.Select(Par=>MetaFiles.SaveToString(Par.GetMF())));

                                SendMessage(R.Session,"RESULT"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+Plan,false);

                                goto case "PROTECTION";
                               }
                               finally
                               {
                                if(TraceHolder_GenerateMFs!=null) SendMessage(R.Session,"TRACE"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+TraceHolder_GenerateMFs.Text,false);
                                if(XML!=null) SendMessage(R.Session,"XMLOUTPUT"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+XML,false);
                               }

   case "GENERATEMFS_EMD"     :eTraceDetail TraceLevel_GenerateMFs_EMD=(eTraceDetail)Convert.ToInt32(R.Params[7]);
	                              var TraceHolder_GenerateMFs_EMD=TraceLevel_GenerateMFs_EMD>0 ? new TTraceHolder(TraceLevel_GenerateMFs_EMD) : null;

                               var XML_EMD=R.Params[8]=="TRUE" ? "" : null;

                               try
                               {
                                var Results=R.Session.GenerateMFs(Convert.ToInt32(R.Params[1]),R.Params[2],Convert.ToInt32(R.Params[3]),Convert.ToInt32(R.Params[4]),Convert.ToInt32(R.Params[5]),R.Params[6],TraceHolder_GenerateMFs_EMD,ref XML_EMD);

                                // Files are named from Params[9] plus a three-digit index, for
                                // example base-000.WMF and base-001.WMF. The reply sends only how
                                // many were written.
                                for(int i=0;i<Results.Count;i++) MetaFiles.SaveToFile(Results[i].GetMF(),CacheFile(R.Session.DataCache.DataCacheDir,R.Params[9]+"-"+i.ToString("000")+".WMF"));

                                SendMessage(R.Session,"RESULT"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+Results.Count.ToString(),false);

                                goto case "PROTECTION";
                               }
                               finally
                               {
                                if(TraceHolder_GenerateMFs_EMD!=null) TraceHolder_GenerateMFs_EMD.SaveToXML(CacheFile(R.Session.DataCache.DataCacheDir,R.Params[9]+".trace"));
                                if(XML_EMD!=null) File.WriteAllText(CacheFile(R.Session.DataCache.DataCacheDir,R.Params[9]+".xml"),XML_EMD,Encoding.Unicode);
                               }

   // Here Params[0] is also passed to GetLayoutNames as a number. Names are joined with "|", not
   // ParamsDelimiter.
   case "GETLAYOUTNAMES"      :string[] LayoutNames=R.Session.GetLayoutNames(Convert.ToInt32(R.Params[0]),R.Params[1]);

                               SendMessage(R.Session,"RESULT"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+String.Join("|",LayoutNames),false);

                               goto case "PROTECTION";

   case "GETESAIDS"           :var UsedIDs=R.Session.GetUsedEsaIDs(Convert.ToInt32(R.Params[0]));

                               SendMessage(R.Session,"RESULT"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+String.Join("|",UsedIDs),false);

                               goto case "PROTECTION";

   case "WAIT"                :R.Session.Wait(R.Params);
                               goto case "PROTECTION";

   // Unknown commands throw, so the client gets an ERROR reply instead of DONE.
   default                    :throw new Exception("Unknown request '"+R.CMD+"' !");

   case "PROTECTION"          :SendMessage(R.Session,"DONE"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+(R.Session.Tasks.Count-1).ToString(),true);
                               CheckMemory(R.Session);
                               return;
  }
 }
 catch(Exception E)
 {
  Program.ExceptionAdd(E);

  SendMessage(R.Session,"ERROR"+SF.ParamsDelimiter+R.sID+SF.ParamsDelimiter+E.Message+(E.InnerException!=null ? " "+E.InnerException.Message : ""),true);
 }
 finally
 {
  // Runs on success and on error, removing this request's entry so Tasks holds only pending
  // requests.
  R.Session.Tasks.TryRemove(R.ID,out Task T);
 }
}
//-------------------------------------------------------------------------------
private TRequest ParseCommand(TSession Session,string Command)
/// Returns:
///  Command ID - the command should have the numbered prefix i.e. '000000001 LOADDATACACHEFILE <..params..>'
///  Command name in UpperCase - command returns back to the client with its ID number
///  Array of command parameters
{
 try
 {
  int i=0;
  while(Command[i]=='\r' || Command[i]=='\n') i++;

  // The command must start with a nine-digit ID after any leading CR or LF characters, followed by
  // one separator character and then the command name.
  int ID=Convert.ToInt32(Command.Substring(i,9));

  string CMD;
  string[] Params;

  // The search starts one past the name's first character, so the space that ends the name is
  // found even for a one-letter name.
  int Delim=Command.IndexOf(" ",i+11);

  if(Delim>=0)
  {
   // For example, "000000001 LOADDATACACHEFILE a" gives ID 1 and CMD LOADDATACACHEFILE. The text
   // after the space is split on ParamsDelimiter, with empty parts dropped.
   CMD=Command.Substring(i+10,Delim-i-10).ToUpper();

   Params=Command.Substring(Delim+1).Split(new [] {SF.ParamsDelimiter},StringSplitOptions.RemoveEmptyEntries);
  }
  else
  {
   CMD=Command.Substring(i+10,Command.Length-i-10).ToUpper();

   Params=new string[] {};
  }

  return new TRequest(Session,ID,CMD,Params);
 }
 catch(Exception E)
 {
  Program.ExceptionAdd(E);

  // A parse failure is reported to the client at once and returns null, so ProcessMessage skips
  // the command.
  SendMessage(Session,"ERORR: Can not parse \""+Command+"\". Error description: \""+E.Message+"\"",true);

  return null;
 }
}
//-------------------------------------------------------------------------------
private IEnumerable<string> GetSubParams(string[] Params,int Start)
{
 // Yields the parameters from Start onward lazily. An index past the end gives an empty sequence.
 for(int i=Start;i<Params.Length;i++) yield return Params[i];
}
//-------------------------------------------------------------------------------
private static string CacheFile(string Dir,string Name)
{
 // Appending "_" before taking the directory makes a Dir ending in a separator resolve to itself.
 // For example, "C:\cache\" gives the base "C:\cache\".
 string Base=Path.GetDirectoryName(Path.GetFullPath(Dir+"_"));
 if(!Base.EndsWith(Path.DirectorySeparatorChar.ToString())) Base+=Path.DirectorySeparatorChar;

 string FullName=Path.GetFullPath(Dir+Name);
 // A name that resolves outside the base, for example "..\x" giving "C:\x", throws, so files are
 // created only inside the cache folder. The comparison ignores case.
 if(!FullName.StartsWith(Base,StringComparison.OrdinalIgnoreCase)) throw new Exception("Invalid file name '"+Name+"' !");

 return Dir+Name;
}
//-------------------------------------------------------------------------------
private void CheckMemory(TSession Session)
{
 // Forces a full collection once the managed heap estimate is over 1.5e9 bytes. Passing false
 // measures without collecting first.
 if(GC.GetTotalMemory(false)>1.5e9) GC.Collect();
}
//---------------------------------------------------------------------------
}
}
