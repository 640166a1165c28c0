// Calls each SoapHandler job against the stand-in services (stubs/SoapServices) on a loopback port.
using System;
using SoapMan;
using SoapServices;

namespace SoapManExample
{
    class Program
    {
        static void Main()
        {
            using (TSoapStandIn Server = new TSoapStandIn())
            {
                // Registers version 2.1 of CALC with its setup link, and message 7 for CALC, so
                // that the GetUpdateData and GetInfoData calls below have data to find.
                Server.AddUpdate("CALC", "2.1", "http://downloads.invalid/calc-2.1-setup.exe");
                Server.AddMessage("CALC", 7, "Maintenance on Sunday.");
                SoapHandler H = new SoapHandler();
                Console.WriteLine("SetServiceUrl(ftp://...)      : " + H.SetServiceUrl("ftp://127.0.0.1/"));
                Console.WriteLine("SetServiceUrl(" + Server.Url + ") : " + H.SetServiceUrl(Server.Url));

                Console.WriteLine("ActivateLicence   : '" + H.ActivateLicence("request") + "'");
                Console.WriteLine("ReturnLicence     : '" + H.ReturnLicence("request") + "'");
                Console.WriteLine("RepairLicence     : '" + H.RepairLicence("request") + "'");
                H.Confirm("F-1", false, ActivationServer.eActionType.Activate);
                Console.WriteLine("Confirm           : done");
                // ref arguments must be assigned before the call, hence the nulls; only the return
                // value of GetLicFile is printed, not what these hold afterwards.
                string LicName = null, Lic = null, E2cName = null, E2c = null;
                Console.WriteLine("GetLicFile        : " + H.GetLicFile("LIC-1", "LOCK-1", ref LicName, ref Lic, ref E2cName, ref E2c));

                // Asks for updates first from version 2.0 and then from 2.1, the version
                // registered above; a null result prints "none".
                TORTETRAUpdate.UpdateDataWithSetup U = H.GetUpdateData("CALC", 9, "2.0", new[] { "C1" });
                Console.WriteLine("GetUpdateData 2.0 : " + (U == null ? "none" : U.Version + " " + U.SetupUrl));
                U = H.GetUpdateData("CALC", 9, "2.1", new[] { "C1" });
                Console.WriteLine("GetUpdateData 2.1 : " + (U == null ? "none" : U.Version + " " + U.SetupUrl));
                TORTETRAUpdate.InfoData I = H.GetInfoData(new[] { "C1" }, "CALC", 9, "2.0", 0, new string[0]);
                Console.WriteLine("GetInfoData       : " + (I == null ? "none" : I.MsgId + " " + I.Message));

                Console.WriteLine("SendEcho          : " + H.SendEcho());
                Console.WriteLine("SendFeedback      : " + H.SendFeedback(new[] { "C1" }, "CALC", "2.0", 9, 1,
                    "Please add a dark theme.", "user@example.invalid", "", false, 0));
                Console.WriteLine("  server kept     : " + Server.Feedbacks[0]["FeedbackData"] + " (" + Server.Feedbacks[0]["Type"] + ")");

                Console.WriteLine("VerifyCredentials : " + H.VerifyCredentials("dXNlcg==", "cGFzcw=="));
                // ErrorCode is read straight from the returned object, so a null result would
                // throw here.
                Console.WriteLine("LoadActivationIDs : " + H.LoadActivationIDs("dXNlcg==", "cGFzcw==").ErrorCode);
                Console.WriteLine("CleanUpLicense    : " + H.CleanUpLicense("aG9zdA=="));
                Console.WriteLine("LoadFeatureUsage  : " + H.LoadFeatureUsage("c2VydmVy", "ZmVhdHVyZQ==").ErrorCode);
            }
        }
    }
}
