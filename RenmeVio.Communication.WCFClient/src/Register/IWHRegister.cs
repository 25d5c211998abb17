namespace RenmeVio.Communication.WCFClient.Register {
    using System;
    
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Register.IWHRegister")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IWHRegister {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHRegister/Register", ReplyAction="http://tempuri.org/IWHRegister/RegisterResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHRegister/RegisterApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHRegister/RegisterGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        RenmeVio.LORRAVAN.Registrations Register(System.Guid iOwner, ref RenmeVio.LORRAVAN.Versions curVersion);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHRegister/Register", ReplyAction="http://tempuri.org/IWHRegister/RegisterResponse")]
        System.IAsyncResult BeginRegister(System.Guid iOwner, ref RenmeVio.LORRAVAN.Versions curVersion, System.AsyncCallback callback, object asyncState);
        
        RenmeVio.LORRAVAN.Registrations EndRegister(ref RenmeVio.LORRAVAN.Versions curVersion, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IWHRegister/RegisterNewUser", ReplyAction="http://tempuri.org/IWHRegister/RegisterNewUserResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.MembershipCreateFault), Action="http://tempuri.org/IWHRegister/RegisterNewUserMembershipCreateFaultFault", Name="MembershipCreateFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.GeneralFault), Action="http://tempuri.org/IWHRegister/RegisterNewUserGeneralFaultFault", Name="GeneralFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.ApplicationRegistrationFault), Action="http://tempuri.org/IWHRegister/RegisterNewUserApplicationRegistrationFaultFault", Name="ApplicationRegistrationFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        [System.ServiceModel.FaultContractAttribute(typeof(RenmeVio.LORRAVAN.Faults.NullArgumentFault), Action="http://tempuri.org/IWHRegister/RegisterNewUserNullArgumentFaultFault", Name="NullArgumentFault", Namespace="http://schemas.datacontract.org/2004/07/RenmeVio.LORRAVAN.Faults")]
        RenmeVio.LORRAVAN.Users RegisterNewUser(UserAuthData userData);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IWHRegister/RegisterNewUser", ReplyAction="http://tempuri.org/IWHRegister/RegisterNewUserResponse")]
        System.IAsyncResult BeginRegisterNewUser(UserAuthData userData, System.AsyncCallback callback, object asyncState);
        
        RenmeVio.LORRAVAN.Users EndRegisterNewUser(System.IAsyncResult result);
    }
}
