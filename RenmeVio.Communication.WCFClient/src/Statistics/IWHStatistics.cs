namespace RenmeVio.Communication.WCFClient.Statistics {
    using System;
    
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Statistics.IWHStatistics")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IWHStatistics {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHStatistics/ChekStatistic", ReplyAction="http://tempuri.org/IWHStatistics/ChekStatisticResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Data.DataRowState))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault))]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHStatistics/ChekStatisticApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHStatistics/ChekStatisticGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.BaseObjectSimple))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Registrations))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.BaseObject))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Enums.StatTypeID))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFaultReason))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault))]
        void ChekStatistic(RenmeVio.LORRAVAN.Registrations ticket, RenmeVio.LORRAVAN.Enums.StatTypeID typeID, System.Guid ID, object data);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHStatistics/ChekStatistic", ReplyAction="http://tempuri.org/IWHStatistics/ChekStatisticResponse")]
        System.IAsyncResult BeginChekStatistic(RenmeVio.LORRAVAN.Registrations ticket, RenmeVio.LORRAVAN.Enums.StatTypeID typeID, System.Guid ID, object data, System.AsyncCallback callback, object asyncState);
        
        void EndChekStatistic(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHStatistics/ChekUrlStatistic", ReplyAction="http://tempuri.org/IWHStatistics/ChekUrlStatisticResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHStatistics/ChekUrlStatisticGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHStatistics/ChekUrlStatisticApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        void ChekUrlStatistic(RenmeVio.LORRAVAN.Registrations ticket, string url);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHStatistics/ChekUrlStatistic", ReplyAction="http://tempuri.org/IWHStatistics/ChekUrlStatisticResponse")]
        System.IAsyncResult BeginChekUrlStatistic(RenmeVio.LORRAVAN.Registrations ticket, string url, System.AsyncCallback callback, object asyncState);
        
        void EndChekUrlStatistic(System.IAsyncResult result);
    }
}
