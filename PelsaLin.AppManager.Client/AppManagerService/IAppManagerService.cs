namespace PelsaLin.AppManager.Client.AppManagerService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://PelsaLin.AppManager.Server.Services.Contract", ConfigurationName="AppManagerService.IAppManagerService")]
    internal interface IAppManagerService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetApplica" +
            "tion", ReplyAction="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetApp" +
            "licationResponse")]
        PelsaLin.AppManager.DTO.Application GetApplication(System.Guid productGUID);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetApplica" +
            "tion", ReplyAction="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetApp" +
            "licationResponse")]
        System.IAsyncResult BeginGetApplication(System.Guid productGUID, System.AsyncCallback callback, object asyncState);
        
        PelsaLin.AppManager.DTO.Application EndGetApplication(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetNewRele" +
            "ases", ReplyAction="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetNew" +
            "ReleasesResponse")]
        System.Collections.Generic.List<PelsaLin.AppManager.DTO.Release> GetNewReleases(System.Guid productGUID, string currentVersion);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetNewRele" +
            "ases", ReplyAction="http://PelsaLin.AppManager.Server.Services.Contract/IAppManagerService/GetNew" +
            "ReleasesResponse")]
        System.IAsyncResult BeginGetNewReleases(System.Guid productGUID, string currentVersion, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<PelsaLin.AppManager.DTO.Release> EndGetNewReleases(System.IAsyncResult result);
    }
}
