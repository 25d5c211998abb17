namespace RenmeVio.Communication.WCFClient.Register {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserAuthData", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.Communication.WCFService.DataContr" +
        "acts")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.MembershipCreateFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFaultReason))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Data.DataRowState))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.BaseObjectSimple))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Web.Security.MembershipCreateStatus))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Versions))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.BaseObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Registrations))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Users))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Contacts))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.List<string>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(System.Collections.Generic.List<System.Guid>))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.NullArgumentFault))]
    [System.SerializableAttribute()]
    public class UserAuthData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string EmailField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid LanguageIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid LocationIDField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PasswordField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SecurityAnswerField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string SecurityQuestionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private RenmeVio.LORRAVAN.Registrations TicketField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private object UserDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string UserNameField;
        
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
        public string Email {
            get {
                return this.EmailField;
            }
            set {
                if ((object.ReferenceEquals(this.EmailField, value) != true)) {
                    this.EmailField = value;
                    this.RaisePropertyChanged("Email");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LanguageID {
            get {
                return this.LanguageIDField;
            }
            set {
                if ((this.LanguageIDField.Equals(value) != true)) {
                    this.LanguageIDField = value;
                    this.RaisePropertyChanged("LanguageID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LocationID {
            get {
                return this.LocationIDField;
            }
            set {
                if ((this.LocationIDField.Equals(value) != true)) {
                    this.LocationIDField = value;
                    this.RaisePropertyChanged("LocationID");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password {
            get {
                return this.PasswordField;
            }
            set {
                if ((object.ReferenceEquals(this.PasswordField, value) != true)) {
                    this.PasswordField = value;
                    this.RaisePropertyChanged("Password");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SecurityAnswer {
            get {
                return this.SecurityAnswerField;
            }
            set {
                if ((object.ReferenceEquals(this.SecurityAnswerField, value) != true)) {
                    this.SecurityAnswerField = value;
                    this.RaisePropertyChanged("SecurityAnswer");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SecurityQuestion {
            get {
                return this.SecurityQuestionField;
            }
            set {
                if ((object.ReferenceEquals(this.SecurityQuestionField, value) != true)) {
                    this.SecurityQuestionField = value;
                    this.RaisePropertyChanged("SecurityQuestion");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public RenmeVio.LORRAVAN.Registrations Ticket {
            get {
                return this.TicketField;
            }
            set {
                if ((object.ReferenceEquals(this.TicketField, value) != true)) {
                    this.TicketField = value;
                    this.RaisePropertyChanged("Ticket");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public object UserData {
            get {
                return this.UserDataField;
            }
            set {
                if ((object.ReferenceEquals(this.UserDataField, value) != true)) {
                    this.UserDataField = value;
                    this.RaisePropertyChanged("UserData");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                if ((object.ReferenceEquals(this.UserNameField, value) != true)) {
                    this.UserNameField = value;
                    this.RaisePropertyChanged("UserName");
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


namespace RenmeVio.Communication.WCFClient.Register {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class WHRegisterClient : System.ServiceModel.ClientBase<RenmeVio.Communication.WCFClient.Register.IWHRegister>, RenmeVio.Communication.WCFClient.Register.IWHRegister {
        
        public WHRegisterClient() {
        }
        
        public WHRegisterClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WHRegisterClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHRegisterClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHRegisterClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public RenmeVio.LORRAVAN.Registrations Register(System.Guid iOwner, ref RenmeVio.LORRAVAN.Versions curVersion) {
            return base.Channel.Register(iOwner, ref curVersion);
        }
        
        public System.IAsyncResult BeginRegister(System.Guid iOwner, ref RenmeVio.LORRAVAN.Versions curVersion, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegister(iOwner, ref curVersion, callback, asyncState);
        }
        
        public RenmeVio.LORRAVAN.Registrations EndRegister(ref RenmeVio.LORRAVAN.Versions curVersion, System.IAsyncResult result) {
            return base.Channel.EndRegister(ref curVersion, result);
        }
        
        public RenmeVio.LORRAVAN.Users RegisterNewUser(RenmeVio.Communication.WCFClient.Register.UserAuthData userData) {
            return base.Channel.RegisterNewUser(userData);
        }
        
        public System.IAsyncResult BeginRegisterNewUser(RenmeVio.Communication.WCFClient.Register.UserAuthData userData, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginRegisterNewUser(userData, callback, asyncState);
        }
        
        public RenmeVio.LORRAVAN.Users EndRegisterNewUser(System.IAsyncResult result) {
            return base.Channel.EndRegisterNewUser(result);
        }
    }
}
