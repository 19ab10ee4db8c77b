namespace PelsaLin.AppManager.Client.AppManagerService {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetApplicationCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetApplicationCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public PelsaLin.AppManager.DTO.Application Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((PelsaLin.AppManager.DTO.Application)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class GetNewReleasesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetNewReleasesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Collections.Generic.List<PelsaLin.AppManager.DTO.Release> Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Collections.Generic.List<PelsaLin.AppManager.DTO.Release>)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    internal class AppManagerServiceClient : System.ServiceModel.ClientBase<IAppManagerService>, IAppManagerService {
        
        private System.ServiceModel.ClientBase<IAppManagerService>.BeginOperationDelegate onBeginGetApplicationDelegate;
        
        private System.ServiceModel.ClientBase<IAppManagerService>.EndOperationDelegate onEndGetApplicationDelegate;
        
        private System.Threading.SendOrPostCallback onGetApplicationCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IAppManagerService>.BeginOperationDelegate onBeginGetNewReleasesDelegate;
        
        private System.ServiceModel.ClientBase<IAppManagerService>.EndOperationDelegate onEndGetNewReleasesDelegate;
        
        private System.Threading.SendOrPostCallback onGetNewReleasesCompletedDelegate;
        
        public AppManagerServiceClient() {
        }
        
        public AppManagerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AppManagerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AppManagerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AppManagerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetApplicationCompletedEventArgs> GetApplicationCompleted;
        
        public event System.EventHandler<GetNewReleasesCompletedEventArgs> GetNewReleasesCompleted;
        
        public PelsaLin.AppManager.DTO.Application GetApplication(System.Guid productGUID) {
            return base.Channel.GetApplication(productGUID);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetApplication(System.Guid productGUID, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetApplication(productGUID, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public PelsaLin.AppManager.DTO.Application EndGetApplication(System.IAsyncResult result) {
            return base.Channel.EndGetApplication(result);
        }
        
        private System.IAsyncResult OnBeginGetApplication(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid productGUID = ((System.Guid)(inValues[0]));
            return this.BeginGetApplication(productGUID, callback, asyncState);
        }
        
        private object[] OnEndGetApplication(System.IAsyncResult result) {
            PelsaLin.AppManager.DTO.Application retVal = this.EndGetApplication(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetApplicationCompleted(object state) {
            if ((this.GetApplicationCompleted != null)) {
                System.ServiceModel.ClientBase<IAppManagerService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAppManagerService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetApplicationCompleted(this, new GetApplicationCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetApplicationAsync(System.Guid productGUID) {
            this.GetApplicationAsync(productGUID, null);
        }
        
        public void GetApplicationAsync(System.Guid productGUID, object userState) {
            if ((this.onBeginGetApplicationDelegate == null)) {
                this.onBeginGetApplicationDelegate = new System.ServiceModel.ClientBase<IAppManagerService>.BeginOperationDelegate(this.OnBeginGetApplication);
            }
            if ((this.onEndGetApplicationDelegate == null)) {
                this.onEndGetApplicationDelegate = new System.ServiceModel.ClientBase<IAppManagerService>.EndOperationDelegate(this.OnEndGetApplication);
            }
            if ((this.onGetApplicationCompletedDelegate == null)) {
                this.onGetApplicationCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetApplicationCompleted);
            }
            base.InvokeAsync(this.onBeginGetApplicationDelegate, new object[] {
                        productGUID}, this.onEndGetApplicationDelegate, this.onGetApplicationCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<PelsaLin.AppManager.DTO.Release> GetNewReleases(System.Guid productGUID, string currentVersion) {
            return base.Channel.GetNewReleases(productGUID, currentVersion);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetNewReleases(System.Guid productGUID, string currentVersion, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNewReleases(productGUID, currentVersion, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<PelsaLin.AppManager.DTO.Release> EndGetNewReleases(System.IAsyncResult result) {
            return base.Channel.EndGetNewReleases(result);
        }
        
        private System.IAsyncResult OnBeginGetNewReleases(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Guid productGUID = ((System.Guid)(inValues[0]));
            string currentVersion = ((string)(inValues[1]));
            return this.BeginGetNewReleases(productGUID, currentVersion, callback, asyncState);
        }
        
        private object[] OnEndGetNewReleases(System.IAsyncResult result) {
            System.Collections.Generic.List<PelsaLin.AppManager.DTO.Release> retVal = this.EndGetNewReleases(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNewReleasesCompleted(object state) {
            if ((this.GetNewReleasesCompleted != null)) {
                System.ServiceModel.ClientBase<IAppManagerService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IAppManagerService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNewReleasesCompleted(this, new GetNewReleasesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNewReleasesAsync(System.Guid productGUID, string currentVersion) {
            this.GetNewReleasesAsync(productGUID, currentVersion, null);
        }
        
        public void GetNewReleasesAsync(System.Guid productGUID, string currentVersion, object userState) {
            if ((this.onBeginGetNewReleasesDelegate == null)) {
                this.onBeginGetNewReleasesDelegate = new System.ServiceModel.ClientBase<IAppManagerService>.BeginOperationDelegate(this.OnBeginGetNewReleases);
            }
            if ((this.onEndGetNewReleasesDelegate == null)) {
                this.onEndGetNewReleasesDelegate = new System.ServiceModel.ClientBase<IAppManagerService>.EndOperationDelegate(this.OnEndGetNewReleases);
            }
            if ((this.onGetNewReleasesCompletedDelegate == null)) {
                this.onGetNewReleasesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNewReleasesCompleted);
            }
            base.InvokeAsync(this.onBeginGetNewReleasesDelegate, new object[] {
                        productGUID,
                        currentVersion}, this.onEndGetNewReleasesDelegate, this.onGetNewReleasesCompletedDelegate, userState);
        }
    }
}
