namespace RenmeVio.Communication.WCFClient.UserRelated {
    using System;
    
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UserRelated.IWHUserRelated")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IWHUserRelated {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHUserRelated/GetUserObjects", ReplyAction="http://tempuri.org/IWHUserRelated/GetUserObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHUserRelated/GetUserObjectsGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHUserRelated/GetUserObjectsApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.UserAuthenticationFault), Action="http://tempuri.org/IWHUserRelated/GetUserObjectsUserAuthenticationFaultFault", Name="UserAuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.NullArgumentFault), Action="http://tempuri.org/IWHUserRelated/GetUserObjectsNullArgumentFaultFault", Name="NullArgumentFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        System.IO.Stream GetUserObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.DateTime lastUpdated, byte[] token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHUserRelated/GetUserObjects", ReplyAction="http://tempuri.org/IWHUserRelated/GetUserObjectsResponse")]
        System.IAsyncResult BeginGetUserObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.DateTime lastUpdated, byte[] token, System.AsyncCallback callback, object asyncState);
        
        System.IO.Stream EndGetUserObjects(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHUserRelated/UpdateObjects", ReplyAction="http://tempuri.org/IWHUserRelated/UpdateObjectsResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.UserAuthenticationFault), Action="http://tempuri.org/IWHUserRelated/UpdateObjectsUserAuthenticationFaultFault", Name="UserAuthenticationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHUserRelated/UpdateObjectsApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHUserRelated/UpdateObjectsGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Locations))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Labels))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.News))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Installations))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Languages))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Contacts))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Users))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Friends))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Departments))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Icons))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.NewsTypes))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.SearchProviders))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Scheme))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.UsersGroups))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Registrations))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Banners))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Groups))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.EmbeddedObj))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Versions))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Shortcuts))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Notes))]
        void UpdateObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<RenmeVio.LORRAVAN.BaseObject> userObjects, RenmeVio.LORRAVAN.BaseObject dummy, byte[] token);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHUserRelated/UpdateObjects", ReplyAction="http://tempuri.org/IWHUserRelated/UpdateObjectsResponse")]
        System.IAsyncResult BeginUpdateObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<RenmeVio.LORRAVAN.BaseObject> userObjects, RenmeVio.LORRAVAN.BaseObject dummy, byte[] token, System.AsyncCallback callback, object asyncState);
        
        void EndUpdateObjects(System.IAsyncResult result);
    }
}
