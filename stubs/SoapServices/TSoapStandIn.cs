// Stand-in for the web services SoapMan calls (they cannot be had): the licence activation service (ActivatorService),
// the update service (UpdateSvc), the feedback service (FeedbackSvc) and the cloud-protection service
// (IFNOHandlerService), all at one URL as SoapHandler.SetServiceUrl expects. An HTTP listener on 127.0.0.1 at a port
// chosen at run time answers their SOAP 1.1 calls. It is a licence server that grants nothing: every licence and
// cloud-protection call answers its failure status or error code (string answers come back empty). Echo answers true,
// Feedback keeps what it is sent and answers 0, the update calls answer from what the stand-in holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SoapServices
{
	public class TSoapStandIn : IDisposable
	{
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly XNamespace Tns = "http://tempuri.org/";
		static readonly XNamespace Dc = "http://schemas.datacontract.org/2004/07/TORTETRACloudProtection";
		public const string Refused = "ECV_AccessDenied";

		public readonly string Url;
		/// <summary>Every Feedback call received: parameter name → text (array items joined with ',').</summary>
		public readonly List<Dictionary<string, string>> Feedbacks = new List<Dictionary<string, string>>();
		readonly List<(string ProductID, Version Version, string SetupUrl)> Updates = new List<(string, Version, string)>();
		readonly List<(string ProductID, int MsgId, string Message)> Messages = new List<(string, int, string)>();
		readonly HttpListener Listener = new HttpListener();

		public TSoapStandIn()
		{
			TcpListener hFree = new TcpListener(IPAddress.Loopback, 0);
			hFree.Start();
			int Port = ((IPEndPoint)hFree.LocalEndpoint).Port;
			hFree.Stop();
			Url = "http://127.0.0.1:" + Port + "/";
			Listener.Prefixes.Add(Url);
			Listener.Start();
			new Thread(Run) { IsBackground = true }.Start();
		}

		public void AddUpdate(string ProductID, string Version, string SetupUrl)
		{
			lock (Updates) Updates.Add((ProductID, new Version(Version), SetupUrl));
		}

		public void AddMessage(string ProductID, int MsgId, string Message)
		{
			lock (Messages) Messages.Add((ProductID, MsgId, Message));
		}

		public void Dispose()
		{
			Listener.Close();
		}

		void Run()
		{
			while (true)
			{
				HttpListenerContext Ctx;
				try { Ctx = Listener.GetContext(); }
				catch (Exception) { return; }
				string Body;
				try
				{
					XElement Call;
					using (StreamReader R = new StreamReader(Ctx.Request.InputStream))
						Call = XDocument.Load(R).Root.Element(Soap + "Body").Elements().First();
					string Op = Call.Name.LocalName;
					object Result = Answer(Op, Call.Elements().ToDictionary(e => e.Name.LocalName,
						e => e.HasElements ? string.Join(",", e.Elements().Select(i => i.Value)) : e.Value));
					XNamespace Ns = Call.Name.Namespace;
					Body = new XElement(Ns + (Op + "Response"), Result == null ? null : new XElement(Ns + (Op + "Result"), Result)).ToString();
				}
				catch (Exception ex)
				{
					Ctx.Response.StatusCode = 500;
					Body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message)).ToString();
				}
				byte[] Data = Encoding.UTF8.GetBytes("<soap:Envelope xmlns:soap=\"" + Soap.NamespaceName + "\"><soap:Body>" + Body + "</soap:Body></soap:Envelope>");
				Ctx.Response.ContentType = "text/xml; charset=utf-8";
				Ctx.Response.ContentLength64 = Data.Length;
				Ctx.Response.OutputStream.Write(Data, 0, Data.Length);
				Ctx.Response.Close();
			}
		}

		/// <summary>The content of the call's result element; null for none (void or empty answer).</summary>
		object Answer(string Op, Dictionary<string, string> Arg)
		{
			switch (Op)
			{
				case "ActivateFnc":
				case "ReturnFnc":
				case "RepairFnc":
					return "";
				case "ConfirmActionFnc":
					return null;
				case "GetLicFileForKey":
					return new XElement(Tns + "Status", "Failed");
				case "VerifyUser":
					return Refused;
				case "GetActivationCodes":
				case "FindHosts":
					return new XElement(Dc + "ErrorCode", Refused);
				case "RemoveHostID":
					return "false";
				case "Echo":
					return "true";
				case "Feedback":
					lock (Feedbacks) Feedbacks.Add(Arg);
					return "0";
				case "GetUpdateDataWithSetup":
					Version Have = new Version(Arg["ProductVersion"]);
					lock (Updates)
						return Updates.Where(u => u.ProductID == Arg["ProductID"] && u.Version > Have).OrderByDescending(u => u.Version)
							.Select(u => new object[] { new XElement(Tns + "Version", u.Version.ToString()),
								new XElement(Tns + "SetupUrl", u.SetupUrl) }).FirstOrDefault();
				case "GetInfoDataEx":
					int Last = int.Parse(Arg["LastMsgId"]);
					lock (Messages)
						return Messages.Where(m => m.ProductID == Arg["ProductID"] && m.MsgId > Last).OrderBy(m => m.MsgId)
							.Select(m => new object[] { new XElement(Tns + "MsgId", m.MsgId),
								new XElement(Tns + "Message", m.Message) }).FirstOrDefault();
			}
			throw new InvalidOperationException("Unknown operation " + Op);
		}
	}
}
