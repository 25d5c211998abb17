namespace RenmeVio.Communication.WCFClient.Update {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DownloadInstallationInfo", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.Communication.WCFService.DataContr" +
        "acts")]
    [System.SerializableAttribute()]
    public class DownloadInstallationInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Uri DownloadURLField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private long InstallationLengthField;
        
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
        public System.Uri DownloadURL {
            get {
                return this.DownloadURLField;
            }
            set {
                if ((object.ReferenceEquals(this.DownloadURLField, value) != true)) {
                    this.DownloadURLField = value;
                    this.RaisePropertyChanged("DownloadURL");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long InstallationLength {
            get {
                return this.InstallationLengthField;
            }
            set {
                if ((this.InstallationLengthField.Equals(value) != true)) {
                    this.InstallationLengthField = value;
                    this.RaisePropertyChanged("InstallationLength");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}


namespace RenmeVio.Communication.WCFClient.Update {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class WHUpdateClient : System.ServiceModel.ClientBase<RenmeVio.Communication.WCFClient.Update.IWHUpdate>, RenmeVio.Communication.WCFClient.Update.IWHUpdate {
        
        public WHUpdateClient() {
        }
        
        public WHUpdateClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WHUpdateClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHUpdateClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHUpdateClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public RenmeVio.LORRAVAN.Versions CheckForUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Nullable<RenmeVio.LORRAVAN.Enums.VersionState> state) {
            return base.Channel.CheckForUpdate(ticket, state);
        }
        
        public System.IAsyncResult BeginCheckForUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Nullable<RenmeVio.LORRAVAN.Enums.VersionState> state, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckForUpdate(ticket, state, callback, asyncState);
        }
        
        public RenmeVio.LORRAVAN.Versions EndCheckForUpdate(System.IAsyncResult result) {
            return base.Channel.EndCheckForUpdate(result);
        }
        
        public RenmeVio.Communication.WCFClient.Update.DownloadInstallationInfo DownloadUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Guid appVersionID) {
            return base.Channel.DownloadUpdate(ticket, appVersionID);
        }
        
        public System.IAsyncResult BeginDownloadUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Guid appVersionID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginDownloadUpdate(ticket, appVersionID, callback, asyncState);
        }
        
        public RenmeVio.Communication.WCFClient.Update.DownloadInstallationInfo EndDownloadUpdate(System.IAsyncResult result) {
            return base.Channel.EndDownloadUpdate(result);
        }
    }
}
