namespace RenmeVio.Communication.WCFClient.UserRelated {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class WHUserRelatedClient : System.ServiceModel.ClientBase<RenmeVio.Communication.WCFClient.UserRelated.IWHUserRelated>, RenmeVio.Communication.WCFClient.UserRelated.IWHUserRelated {
        
        public WHUserRelatedClient() {
        }
        
        public WHUserRelatedClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public WHUserRelatedClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHUserRelatedClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public WHUserRelatedClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.IO.Stream GetUserObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.DateTime lastUpdated, byte[] token) {
            return base.Channel.GetUserObjects(ticket, requested_types_str, lastUpdated, token);
        }
        
        public System.IAsyncResult BeginGetUserObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<string> requested_types_str, System.DateTime lastUpdated, byte[] token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserObjects(ticket, requested_types_str, lastUpdated, token, callback, asyncState);
        }
        
        public System.IO.Stream EndGetUserObjects(System.IAsyncResult result) {
            return base.Channel.EndGetUserObjects(result);
        }
        
        public void UpdateObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<RenmeVio.LORRAVAN.BaseObject> userObjects, RenmeVio.LORRAVAN.BaseObject dummy, byte[] token) {
            base.Channel.UpdateObjects(ticket, userObjects, dummy, token);
        }
        
        public System.IAsyncResult BeginUpdateObjects(RenmeVio.LORRAVAN.Registrations ticket, System.Collections.Generic.List<RenmeVio.LORRAVAN.BaseObject> userObjects, RenmeVio.LORRAVAN.BaseObject dummy, byte[] token, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginUpdateObjects(ticket, userObjects, dummy, token, callback, asyncState);
        }
        
        public void EndUpdateObjects(System.IAsyncResult result) {
            base.Channel.EndUpdateObjects(result);
        }
    }
}
