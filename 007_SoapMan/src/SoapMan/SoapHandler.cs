/*
 * Wraps four remote services behind one object with plain methods: an activation service, an
 * update service, a feedback service and a WCF client for cloud license operations. Each public
 * method forwards its arguments to one proxy and returns its answer. GetLicFile differs by copying
 * result fields into ref parameters, and SendFeedback by turning a status code into a bool.
 * SetServiceUrl points all four at the same URL, so call it before any service method: the
 * constructor leaves the WCF client at a fixed local address and sets no URL on the other three.
 */
using System;
using System.Runtime.InteropServices;
using TORTETRACloudProtection;
using System.ServiceModel;

namespace SoapMan
{
    public class SoapHandler
    {
        protected ActivationServer.ActivatorService server;
        protected TORTETRAUpdate.UpdateSvc UpdateServer;
        protected TORTETRAFeedback.FeedbackSvc FeedbackServer;
        /// <summary>
        /// SetServiceUrl replaces this client rather than updating it, because a WCF client's
        /// binding and endpoint are fixed once it is built.
        /// </summary>
        protected FNOHandlerServiceClient FnoServicehandler;

        public SoapHandler()
        {
            server = new ActivationServer.ActivatorService();
            UpdateServer = new TORTETRAUpdate.UpdateSvc();
            FeedbackServer = new TORTETRAFeedback.FeedbackSvc();
            BasicHttpBinding hBin = new BasicHttpBinding();
            EndpointAddress hEp = new EndpointAddress("http://localhost/");
            FnoServicehandler = new FNOHandlerServiceClient(hBin, hEp);
        }

        /// <summary>
        /// U1 marshals the bool as a single byte for native callers, as on each bool parameter and
        /// return in this class.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SetServiceUrl(string url)
        {
            Uri hUri = null;
            // new Uri throws on null, relative or malformed text, so each of these cases returns
            // false and leaves every proxy unchanged.
            try 
            {
                hUri = new Uri(url);
                // Only http and https pass; a scheme such as ftp returns false before any proxy is
                // touched.
                if(hUri.Scheme != Uri.UriSchemeHttp && hUri.Scheme != Uri.UriSchemeHttps)
                    return false;
            }
            catch (Exception)
            {
                return false;
            }

            if (url == null)
                return false;

            // From here on, all three SOAP proxies share this one URL.
            server.Url = url;
            UpdateServer.Url = url;
            FeedbackServer.Url = url;
            bool bHttpsUrl = false;
            if (hUri.Scheme == Uri.UriSchemeHttps)
                bHttpsUrl = true;
            // WCF ties transport security to the binding. An https address needs
            // BasicHttpsBinding, while BasicHttpBinding accepts only http, so a URL with scheme
            // https takes the first branch.
            if (bHttpsUrl)
            {
                BasicHttpsBinding hBin = new BasicHttpsBinding();
                EndpointAddress hEp = new EndpointAddress(url);
                FnoServicehandler = new FNOHandlerServiceClient(hBin, hEp);
            }
            else
            {
                BasicHttpBinding hBin = new BasicHttpBinding();
                EndpointAddress hEp = new EndpointAddress(url);
                FnoServicehandler = new FNOHandlerServiceClient(hBin, hEp);
            }

            return true;
        }


        //
        // Activation Services
        //
        public string ActivateLicence(string request)
        {
            return server.ActivateFnc(request);
        }

        public string ReturnLicence(string request)
        {
            return server.ReturnFnc(request);
        }

        public string RepairLicence(string request)
        {
            return server.RepairFnc(request);
        }

        public void Confirm(string fulfillID, [MarshalAs(UnmanagedType.U1)]bool succeed, ActivationServer.eActionType action)
        {
            server.ConfirmActionFnc(fulfillID, succeed, action); 
        }

        public ActivationServer.eStatus GetLicFile(
                            string LicID, string LockID,
                            ref string LicFileName, ref string LicFileBase64,
                            ref string E2cFileName, ref string E2cFileBase64)
        {
            ActivationServer.sLicFileData file = null;
            // If this call throws, the ref parameters keep the caller's values, since they are
            // written only after it returns.
            file = server.GetLicFileForKey(LicID, LockID);

            LicFileName = file.LicFileName;
            LicFileBase64 = file.Base64OfLicFile;

            E2cFileName = file.E2cFileName;
            E2cFileBase64 = file.Base64OfE2cFile;

            return file.Status;
        }

        //
        // Update Services
        //
        public TORTETRAUpdate.UpdateDataWithSetup GetUpdateData(
                                string ProductID, int ProductLanguage,
                                string ProductVersion, string[] CustomerIds)
        {
            return UpdateServer.GetUpdateDataWithSetup(ProductID, ProductLanguage, 
                 ProductVersion, CustomerIds);
        }

        public TORTETRAUpdate.InfoData GetInfoData(
                                string[] CustomerIds, string ProductID, int ProductLanguage,
                                string ProductVersion, int LastMsgId, string[] CustomerData)
        {
            // The service takes ProductVersion before ProductLanguage, so the argument order here
            // differs from this method's own parameter list.
            return UpdateServer.GetInfoDataEx(CustomerIds, ProductID, ProductVersion, ProductLanguage,
                LastMsgId, CustomerData);
        }

        //
        // Feedback Methods
        //
        [return: MarshalAs(UnmanagedType.U1)]
        public bool SendEcho()
        {
            return FeedbackServer.Echo(); 
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool SendFeedback(string[] CustomerIds, string ProductID,
            string ProductVersion, int ProductLanguage, int Type,
            string FeedbackData, string Email, string ScreenshotPNGBase64,
            [MarshalAs(UnmanagedType.U1)]bool Anonymous, int Flags)
        {
            // Type is cast to FeedbackType without a range check, and only a return of 0 counts as
            // success. For example, 0 gives true, while 1 or -1 gives false.
            bool bRet = (FeedbackServer.Feedback(CustomerIds, ProductID, ProductVersion, ProductLanguage,
                (TORTETRAFeedback.FeedbackType)Type, FeedbackData, Email, ScreenshotPNGBase64, Anonymous, Flags) == 0);
            return bRet;
        }

        //
        // Cloud Protection Methods
        //
        public ErrorCodeValue VerifyCredentials(string EncodedUsername, string EncodedPassword)
        {
            // These four calls use whichever client SetServiceUrl built last, and they pass the
            // encoded strings on unchanged.
            return this.FnoServicehandler.VerifyUser(EncodedUsername, EncodedPassword);
        }

        public ActivationCodesReturnValue LoadActivationIDs(string EncodedUsername, string EncodedPassword)
        {
            return this.FnoServicehandler.GetActivationCodes(EncodedUsername, EncodedPassword);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool CleanUpLicense(string EncodedHostID)
        {
            return this.FnoServicehandler.RemoveHostID(EncodedHostID);
        }

        public FeatureUsageListReturnValue LoadFeatureUsage(string EncodedServerID, string EncodedFeature)
        {
            return this.FnoServicehandler.FindHosts(EncodedServerID, EncodedFeature);
        }
    }
};
