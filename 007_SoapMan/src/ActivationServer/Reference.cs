/*
 * Client proxy for a SOAP service that handles activation requests, action confirmations and
 * license file lookups. Each method hands its name and arguments to the inherited Invoke, which
 * serializes them as document/literal wrapped XML, sends them and returns the reply as an object
 * array. The method then casts the first element of that array to its declared type. The class and
 * enums after the proxy are the XML shapes the serializer maps messages to and from, so their type
 * and member names are part of the wire format.
 */
namespace ActivationServer {
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActivatorServiceSoap", Namespace="http://tempuri.org/")]
    public partial class ActivatorService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <summary>
        /// The first argument is the SOAPAction header value, and Wrapped puts the parameters
        /// inside an element named after the method in the request namespace.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ActivateFnc", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ActivateFnc(string request) {
            // Invoke looks the method up on the proxy type by this name, so the string must match
            // the C# method name, and the array must list the arguments in parameter order.
            object[] results = this.Invoke("ActivateFnc", new object[] {
                        request});
            // Element 0 of results is the return value, already deserialized to a string.
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ReturnFnc", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ReturnFnc(string request) {
            object[] results = this.Invoke("ReturnFnc", new object[] {
                        request});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RepairFnc", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RepairFnc(string request) {
            object[] results = this.Invoke("RepairFnc", new object[] {
                        request});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// The enum argument is written as its member name text, and because the method returns
        /// void nothing is taken from the reply.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ConfirmActionFnc", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ConfirmActionFnc(string fulfillID, bool succeed, eActionType action) {
            this.Invoke("ConfirmActionFnc", new object[] {
                        fulfillID,
                        succeed,
                        action});
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetLicFileForKey", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public sLicFileData GetLicFileForKey(string LicID, string LockID) {
            // LicID and LockID go out in this order as two sibling elements inside the wrapper.
            object[] results = this.Invoke("GetLicFileForKey", new object[] {
                        LicID,
                        LockID});
            // The serializer builds the sLicFileData from the reply's child elements, and any
            // element that is absent leaves its field null.
            return ((sLicFileData)(results[0]));
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class sLicFileData {
        
        /// <summary>
        /// Each public field maps to an XML element of the same name, so renaming a field changes
        /// what the serializer reads and writes.
        /// </summary>
        public string LicFileName;
        
        public string Base64OfLicFile;
        
        public string E2cFileName;
        
        public string Base64OfE2cFile;
        
        /// <summary>
        /// Status is read from its member name text, and a value other than Failed or OK makes
        /// deserialization throw.
        /// </summary>
        public eStatus Status;
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum eStatus {
        
        Failed,
        
        OK,
    }
    
    /// <summary>
    /// Members travel as name text, so renaming one breaks the exchange, while reordering only
    /// changes the numeric values.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum eActionType {
        
        Activate,
        
        Return,
        
        Repair,
    }
}
