namespace RenmeVio.Communication.WCFClient.Authorization {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class WHAuthorizationClient : System.ServiceModel.ClientBase<RenmeVio.Communication.WCFClient.Authorization.IWHAuthorization>, RenmeVio.Communication.WCFClient.Authorization.IWHAuthorization {
        
        public WHAuthorizationClient() {
        }
        
        public WHAuthorizationClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WHAuthorizationClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHAuthorizationClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHAuthorizationClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public RenmeVio.LORRAVAN.Users Authenticate(RenmeVio.LORRAVAN.Registrations ticket, byte[] token) {
            return base.Channel.Authenticate(ticket, token);
        }
        
        public System.IAsyncResult BeginAuthenticate(RenmeVio.LORRAVAN.Registrations ticket, byte[] token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginAuthenticate(ticket, token, callback, asyncState);
        }
        
        public RenmeVio.LORRAVAN.Users EndAuthenticate(System.IAsyncResult result) {
            return base.Channel.EndAuthenticate(result);
        }
        
        public string GetAuthTicket(RenmeVio.LORRAVAN.Registrations ticket, byte[] token) {
            return base.Channel.GetAuthTicket(ticket, token);
        }
        
        public System.IAsyncResult BeginGetAuthTicket(RenmeVio.LORRAVAN.Registrations ticket, byte[] token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAuthTicket(ticket, token, callback, asyncState);
        }
        
        public string EndGetAuthTicket(System.IAsyncResult result) {
            return base.Channel.EndGetAuthTicket(result);
        }
    }
}
