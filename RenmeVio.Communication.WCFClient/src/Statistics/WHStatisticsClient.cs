namespace RenmeVio.Communication.WCFClient.Statistics {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class WHStatisticsClient : System.ServiceModel.ClientBase<RenmeVio.Communication.WCFClient.Statistics.IWHStatistics>, RenmeVio.Communication.WCFClient.Statistics.IWHStatistics {
        
        public WHStatisticsClient() {
        }
        
        public WHStatisticsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WHStatisticsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHStatisticsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHStatisticsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void ChekStatistic(RenmeVio.LORRAVAN.Registrations ticket, RenmeVio.LORRAVAN.Enums.StatTypeID typeID, System.Guid ID, object data) {
            base.Channel.ChekStatistic(ticket, typeID, ID, data);
        }
        
        public System.IAsyncResult BeginChekStatistic(RenmeVio.LORRAVAN.Registrations ticket, RenmeVio.LORRAVAN.Enums.StatTypeID typeID, System.Guid ID, object data, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginChekStatistic(ticket, typeID, ID, data, callback, asyncState);
        }
        
        public void EndChekStatistic(System.IAsyncResult result) {
            base.Channel.EndChekStatistic(result);
        }
        
        public void ChekUrlStatistic(RenmeVio.LORRAVAN.Registrations ticket, string url) {
            base.Channel.ChekUrlStatistic(ticket, url);
        }
        
        public System.IAsyncResult BeginChekUrlStatistic(RenmeVio.LORRAVAN.Registrations ticket, string url, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginChekUrlStatistic(ticket, url, callback, asyncState);
        }
        
        public void EndChekUrlStatistic(System.IAsyncResult result) {
            base.Channel.EndChekUrlStatistic(result);
        }
    }
}
