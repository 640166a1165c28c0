/*
 * Client proxy for an update SOAP service. GetUpdateDataWithSetup returns a version with a setup
 * location, and GetInfoDataEx returns a message with its id. Both calls send product ID, language,
 * version and customer IDs, but in a different parameter order, so a call site must not assume one
 * order for both. Each reply is deserialized into one of the two plain data classes below, whose
 * public fields map to XML elements of the same name.
 */
namespace TORTETRAUpdate {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateSvcSoap", Namespace="http://tempuri.org/")]
    public partial class UpdateSvc : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetUpdateDataWithSetup", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public UpdateDataWithSetup GetUpdateDataWithSetup(string ProductID, int ProductLanguage, string ProductVersion, string[] CustomerIds) {
            // CustomerIds comes last here, but GetInfoDataEx takes it first, and the array has to
            // match each method's own parameter order.
            object[] results = this.Invoke("GetUpdateDataWithSetup", new object[] {
                        ProductID,
                        ProductLanguage,
                        ProductVersion,
                        CustomerIds});
            return ((UpdateDataWithSetup)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetInfoDataEx", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public InfoData GetInfoDataEx(string[] CustomerIds, string ProductID, string ProductVersion, int ProductLanguage, int LastMsgId, string[] CustomerData) {
            // LastMsgId and CustomerData travel as two more elements after the shared product
            // arguments.
            object[] results = this.Invoke("GetInfoDataEx", new object[] {
                        CustomerIds,
                        ProductID,
                        ProductVersion,
                        ProductLanguage,
                        LastMsgId,
                        CustomerData});
            // Element 0 of results is the deserialized InfoData.
            return ((InfoData)(results[0]));
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class UpdateDataWithSetup {
        
        /// <summary>
        /// Version and SetupUrl stay null when the reply leaves out their elements.
        /// </summary>
        public string Version;
        
        public string SetupUrl;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class InfoData {
        
        /// <summary>
        /// MsgId keeps the default 0 when the reply has no MsgId element.
        /// </summary>
        public int MsgId;
        
        public string Message;
    }
}
