namespace TORTETRACloudProtection {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/TORTETRACloudProtection")]
    public partial class ActivationCodesReturnValue : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string[] ActivationCodeListField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TORTETRACloudProtection.ErrorCodeValue ErrorCodeField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string[] ActivationCodeList {
            get {
                return this.ActivationCodeListField;
            }
            set {
                this.ActivationCodeListField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TORTETRACloudProtection.ErrorCodeValue ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                this.ErrorCodeField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/TORTETRACloudProtection")]
    public enum ErrorCodeValue : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_OK = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_WrongActivationCodeFormat = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_IdNotFoundInDatabase = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_CanNotConnectToFne = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_IdWasAlreadyActivated = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_NotEnoughCountsOnToken = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_ClientLicenseIdWasNotFound = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_ShouldNotUseClientData = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_NoHostIdProvided = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_NoActivationIdProvided = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_RefillActivationNeverActivated = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_TimeAndCountRefilled = 11,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_CountRefilled = 12,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_FnsRequestError = 13,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_AccessDenied = 14,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_OperationNotAllowed = 15,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_AccountLocked = 16,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_FncError = 17,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_InvalidClientServiceAccess = 18,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_AccountInfoInconsistency = 19,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_InternalError = 20,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_SomeHostIDsNotRemoved = 21,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_TooManyActiveHostDeviceIDsPerUser = 22,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_DBOperationFailed = 23,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_InvalidServerID = 24,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_InvalidFeature = 25,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_CommonFailed = 1000,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ECV_Exception = 5000,
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/TORTETRACloudProtection")]
    public partial class FeatureUsageListReturnValue : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TORTETRACloudProtection.ErrorCodeValue ErrorCodeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private TORTETRACloudProtection.FeatureUsageInfo[] UsageListField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TORTETRACloudProtection.ErrorCodeValue ErrorCode {
            get {
                return this.ErrorCodeField;
            }
            set {
                this.ErrorCodeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TORTETRACloudProtection.FeatureUsageInfo[] UsageList {
            get {
                return this.UsageListField;
            }
            set {
                this.UsageListField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://schemas.datacontract.org/2004/07/TORTETRACloudProtection")]
    public partial class FeatureUsageInfo : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string FeatureField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int UsageField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Feature {
            get {
                return this.FeatureField;
            }
            set {
                this.FeatureField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Usage {
            get {
                return this.UsageField;
            }
            set {
                this.UsageField = value;
            }
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IFNOHandlerService")]
public interface IFNOHandlerService {
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/GetActivationCodes", ReplyAction="http://tempuri.org/IFNOHandlerService/GetActivationCodesResponse")]
    TORTETRACloudProtection.ActivationCodesReturnValue GetActivationCodes(string UserName, string Password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/GetActivationCodes", ReplyAction="http://tempuri.org/IFNOHandlerService/GetActivationCodesResponse")]
    System.Threading.Tasks.Task<TORTETRACloudProtection.ActivationCodesReturnValue> GetActivationCodesAsync(string UserName, string Password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/VerifyUser", ReplyAction="http://tempuri.org/IFNOHandlerService/VerifyUserResponse")]
    TORTETRACloudProtection.ErrorCodeValue VerifyUser(string UserName, string Password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/VerifyUser", ReplyAction="http://tempuri.org/IFNOHandlerService/VerifyUserResponse")]
    System.Threading.Tasks.Task<TORTETRACloudProtection.ErrorCodeValue> VerifyUserAsync(string UserName, string Password);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/RemoveHostID", ReplyAction="http://tempuri.org/IFNOHandlerService/RemoveHostIDResponse")]
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    bool RemoveHostID(string HostID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/RemoveHostID", ReplyAction="http://tempuri.org/IFNOHandlerService/RemoveHostIDResponse")]
    System.Threading.Tasks.Task<bool> RemoveHostIDAsync(string HostID);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/FindHosts", ReplyAction="http://tempuri.org/IFNOHandlerService/FindHostsResponse")]
    TORTETRACloudProtection.FeatureUsageListReturnValue FindHosts(string ServerID, string Feature);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFNOHandlerService/FindHosts", ReplyAction="http://tempuri.org/IFNOHandlerService/FindHostsResponse")]
    System.Threading.Tasks.Task<TORTETRACloudProtection.FeatureUsageListReturnValue> FindHostsAsync(string ServerID, string Feature);
}

[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
public class FNOHandlerServiceClient : System.ServiceModel.ClientBase<IFNOHandlerService>, IFNOHandlerService {
    
    public FNOHandlerServiceClient() {
    }
    
    public FNOHandlerServiceClient(string endpointConfigurationName) : 
            base(endpointConfigurationName) {
    }
    
    public FNOHandlerServiceClient(string endpointConfigurationName, string remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public FNOHandlerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(endpointConfigurationName, remoteAddress) {
    }
    
    public FNOHandlerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
            base(binding, remoteAddress) {
    }
    
    public TORTETRACloudProtection.ActivationCodesReturnValue GetActivationCodes(string UserName, string Password) {
        return base.Channel.GetActivationCodes(UserName, Password);
    }
    
    public System.Threading.Tasks.Task<TORTETRACloudProtection.ActivationCodesReturnValue> GetActivationCodesAsync(string UserName, string Password) {
        return base.Channel.GetActivationCodesAsync(UserName, Password);
    }
    
    public TORTETRACloudProtection.ErrorCodeValue VerifyUser(string UserName, string Password) {
        return base.Channel.VerifyUser(UserName, Password);
    }
    
    public System.Threading.Tasks.Task<TORTETRACloudProtection.ErrorCodeValue> VerifyUserAsync(string UserName, string Password) {
        return base.Channel.VerifyUserAsync(UserName, Password);
    }
    
    [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.U1)]
    public bool RemoveHostID(string HostID) {
        return base.Channel.RemoveHostID(HostID);
    }
    
    public System.Threading.Tasks.Task<bool> RemoveHostIDAsync(string HostID) {
        return base.Channel.RemoveHostIDAsync(HostID);
    }
    
    public TORTETRACloudProtection.FeatureUsageListReturnValue FindHosts(string ServerID, string Feature) {
        return base.Channel.FindHosts(ServerID, Feature);
    }
    
    public System.Threading.Tasks.Task<TORTETRACloudProtection.FeatureUsageListReturnValue> FindHostsAsync(string ServerID, string Feature) {
        return base.Channel.FindHostsAsync(ServerID, Feature);
    }
}
