namespace TelreTor.EWServices {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Enums.BIN_TYPE", Namespace="http://schemas.datacontract.org/2004/07/EW")]
    public enum EnumsBIN_TYPE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Logger = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Remote = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Archive_Logger = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Archive_Remote = 3,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Enums.SERVER_STATE", Namespace="http://schemas.datacontract.org/2004/07/EW")]
    public enum EnumsSERVER_STATE : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Valid = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Valid_Legacy = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Not_Valid = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Not_Valid_Legacy = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Not_Running = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Not_Running_Legacy = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Not_Found = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Permission_Denied = 7,
    }
}
namespace TelreTor.EWServices {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TelreTor.EWServices.IEWService, TelreTor")]
    public interface IEWService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetServerInfo", ReplyAction="http://tempuri.org/IEWService/GetServerInfoResponse")]
        TelreTor.EWServices.ServerInfo GetServerInfo();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetServerInfo", ReplyAction="http://tempuri.org/IEWService/GetServerInfoResponse")]
        System.Threading.Tasks.Task<TelreTor.EWServices.ServerInfo> GetServerInfoAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetSourceInfo", ReplyAction="http://tempuri.org/IEWService/GetSourceInfoResponse")]
        System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.SourceInfo> GetSourceInfo(TelreTor.EWServices.EnumsBIN_TYPE _binType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetSourceInfo", ReplyAction="http://tempuri.org/IEWService/GetSourceInfoResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.SourceInfo>> GetSourceInfoAsync(TelreTor.EWServices.EnumsBIN_TYPE _binType);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetAudioInfo", ReplyAction="http://tempuri.org/IEWService/GetAudioInfoResponse")]
        System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.AudioInfo> GetAudioInfo(string serverLocation, int binNumber, TelreTor.EWServices.EnumsBIN_TYPE binType, string source, string date, bool filterIsRecording);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetAudioInfo", ReplyAction="http://tempuri.org/IEWService/GetAudioInfoResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.AudioInfo>> GetAudioInfoAsync(string serverLocation, int binNumber, TelreTor.EWServices.EnumsBIN_TYPE binType, string source, string date, bool filterIsRecording);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetAudioInfoDetails", ReplyAction="http://tempuri.org/IEWService/GetAudioInfoDetailsResponse")]
        TelreTor.EWServices.AudioInfo GetAudioInfoDetails(TelreTor.EWServices.AudioInfo audioInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetAudioInfoDetails", ReplyAction="http://tempuri.org/IEWService/GetAudioInfoDetailsResponse")]
        System.Threading.Tasks.Task<TelreTor.EWServices.AudioInfo> GetAudioInfoDetailsAsync(TelreTor.EWServices.AudioInfo audioInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetAudioInfoBySearchCriteria", ReplyAction="http://tempuri.org/IEWService/GetAudioInfoBySearchCriteriaResponse")]
        TelreTor.EWServices.AudioInfo GetAudioInfoBySearchCriteria(int source, System.DateTime date, bool filterIsRecording);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetAudioInfoBySearchCriteria", ReplyAction="http://tempuri.org/IEWService/GetAudioInfoBySearchCriteriaResponse")]
        System.Threading.Tasks.Task<TelreTor.EWServices.AudioInfo> GetAudioInfoBySearchCriteriaAsync(int source, System.DateTime date, bool filterIsRecording);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/UpdateServerInfo", ReplyAction="http://tempuri.org/IEWService/UpdateServerInfoResponse")]
        string UpdateServerInfo(TelreTor.EWServices.ServerInfo serverInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/UpdateServerInfo", ReplyAction="http://tempuri.org/IEWService/UpdateServerInfoResponse")]
        System.Threading.Tasks.Task<string> UpdateServerInfoAsync(TelreTor.EWServices.ServerInfo serverInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/UpdateSourceInfo", ReplyAction="http://tempuri.org/IEWService/UpdateSourceInfoResponse")]
        string UpdateSourceInfo(System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.SourceInfo> sourceInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/UpdateSourceInfo", ReplyAction="http://tempuri.org/IEWService/UpdateSourceInfoResponse")]
        System.Threading.Tasks.Task<string> UpdateSourceInfoAsync(System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.SourceInfo> sourceInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/DownloadAudioFile", ReplyAction="http://tempuri.org/IEWService/DownloadAudioFileResponse")]
        System.IO.Stream DownloadAudioFile(TelreTor.EWServices.AudioInfo AudioInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/DownloadAudioFile", ReplyAction="http://tempuri.org/IEWService/DownloadAudioFileResponse")]
        System.Threading.Tasks.Task<System.IO.Stream> DownloadAudioFileAsync(TelreTor.EWServices.AudioInfo AudioInfo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetLogItems", ReplyAction="http://tempuri.org/IEWService/GetLogItemsResponse")]
        System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.LogItem> GetLogItems(string Server, string SearchType, System.DateTime From, System.DateTime To, int SourceID, string Title, string Artist, string Cart, string Cut, bool Exact);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IEWService/GetLogItems", ReplyAction="http://tempuri.org/IEWService/GetLogItemsResponse")]
        System.Threading.Tasks.Task<System.Collections.ObjectModel.ObservableCollection<TelreTor.EWServices.LogItem>> GetLogItemsAsync(string Server, string SearchType, System.DateTime From, System.DateTime To, int SourceID, string Title, string Artist, string Cart, string Cut, bool Exact);
    }
}
