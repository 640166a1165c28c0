/*
 * Client proxy for a feedback SOAP service. Echo sends a request with no arguments and returns a
 * bool. Feedback packs customer IDs, product details, text, contact, a screenshot string and flags
 * into one wrapped request and returns the service's int code. Both calls go through the inherited
 * Invoke and cast element 0 of its result.
 */
namespace TORTETRAFeedback {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="FeedbackSvcSoap", Namespace="http://tempuri.org/")]
    public partial class FeedbackSvc : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Echo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Echo() {
            // With Wrapped style, an empty argument array still sends the method's wrapper
            // element, just with no children.
            object[] results = this.Invoke("Echo", new object[0]);
            return ((bool)(results[0]));
        }
        
        /// <summary>0 = success.</summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Feedback", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Feedback(string[] CustomerIds, string ProductID, string ProductVersion, int ProductLanguage, FeedbackType Type, string FeedbackData, string Email, string ScreenshotPNGBase64, bool Anonymous, int Flags) {
            // The ten values are serialized by position against this method's parameters, so they
            // must stay in this order.
            object[] results = this.Invoke("Feedback", new object[] {
                        CustomerIds,
                        ProductID,
                        ProductVersion,
                        ProductLanguage,
                        Type,
                        FeedbackData,
                        Email,
                        ScreenshotPNGBase64,
                        Anonymous,
                        Flags});
            return ((int)(results[0]));
        }
    }
    
    /// <summary>
    /// Type is sent as the member name text, so renaming Bug, Suggestion or Question changes what
    /// the service receives.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum FeedbackType {
        
        Bug,
        
        Suggestion,
        
        Question,
    }
}
