namespace RenmeVio.Communication.WCFClient.DataTransfer {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class WHDataTransferClient : System.ServiceModel.ClientBase<RenmeVio.Communication.WCFClient.DataTransfer.IWHDataTransfer>, RenmeVio.Communication.WCFClient.DataTransfer.IWHDataTransfer {
        
        public WHDataTransferClient() {
        }
        
        public WHDataTransferClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WHDataTransferClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHDataTransferClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHDataTransferClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.IO.Stream GetFullPackage(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.Guid aLocationID, System.Guid aLanguageID, System.DateTime aLastUpdateShortcutsDate, System.DateTime aLastUpdateDate) {
            return base.Channel.GetFullPackage(ticket, requested_types_str, aLocationID, aLanguageID, aLastUpdateShortcutsDate, aLastUpdateDate);
        }
        
        public System.IAsyncResult BeginGetFullPackage(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.Guid aLocationID, System.Guid aLanguageID, System.DateTime aLastUpdateShortcutsDate, System.DateTime aLastUpdateDate, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetFullPackage(ticket, requested_types_str, aLocationID, aLanguageID, aLastUpdateShortcutsDate, aLastUpdateDate, callback, asyncState);
        }
        
        public System.IO.Stream EndGetFullPackage(System.IAsyncResult result) {
            return base.Channel.EndGetFullPackage(result);
        }
    }
}
