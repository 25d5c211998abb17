namespace RenmeVio.Communication.WCFClient.Update {
    using System;
    
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Update.IWHUpdate")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IWHUpdate {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHUpdate/CheckForUpdate", ReplyAction="http://tempuri.org/IWHUpdate/CheckForUpdateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHUpdate/CheckForUpdateGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHUpdate/CheckForUpdateApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        RenmeVio.LORRAVAN.Versions CheckForUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Nullable<RenmeVio.LORRAVAN.Enums.VersionState> state);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHUpdate/CheckForUpdate", ReplyAction="http://tempuri.org/IWHUpdate/CheckForUpdateResponse")]
        System.IAsyncResult BeginCheckForUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Nullable<RenmeVio.LORRAVAN.Enums.VersionState> state, System.AsyncCallback callback, object asyncState);
        
        RenmeVio.LORRAVAN.Versions EndCheckForUpdate(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHUpdate/DownloadUpdate", ReplyAction="http://tempuri.org/IWHUpdate/DownloadUpdateResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHUpdate/DownloadUpdateGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.InstallationFault), Action="http://tempuri.org/IWHUpdate/DownloadUpdateInstallationFaultFault", Name="InstallationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHUpdate/DownloadUpdateApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        DownloadInstallationInfo DownloadUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Guid appVersionID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHUpdate/DownloadUpdate", ReplyAction="http://tempuri.org/IWHUpdate/DownloadUpdateResponse")]
        System.IAsyncResult BeginDownloadUpdate(RenmeVio.LORRAVAN.Registrations ticket, System.Guid appVersionID, System.AsyncCallback callback, object asyncState);
        
        DownloadInstallationInfo EndDownloadUpdate(System.IAsyncResult result);
    }
}
