namespace RenmeVio.Communication.WCFClient.DataTransfer {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DataTransfer.IWHDataTransfer")]
    public interface IWHDataTransfer {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHDataTransfer/GetFullPackage", ReplyAction="http://tempuri.org/IWHDataTransfer/GetFullPackageResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.NullArgumentFault), Action="http://tempuri.org/IWHDataTransfer/GetFullPackageNullArgumentFaultFault", Name="NullArgumentFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHDataTransfer/GetFullPackageApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHDataTransfer/GetFullPackageGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        System.IO.Stream GetFullPackage(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.Guid aLocationID, System.Guid aLanguageID, System.DateTime aLastUpdateShortcutsDate, System.DateTime aLastUpdateDate);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHDataTransfer/GetFullPackage", ReplyAction="http://tempuri.org/IWHDataTransfer/GetFullPackageResponse")]
        System.IAsyncResult BeginGetFullPackage(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.Guid aLocationID, System.Guid aLanguageID, System.DateTime aLastUpdateShortcutsDate, System.DateTime aLastUpdateDate, System.AsyncCallback callback, object asyncState);
        
        System.IO.Stream EndGetFullPackage(System.IAsyncResult result);
    }
}
