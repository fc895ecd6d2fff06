using System;
using System.Runtime.Serialization;

namespace TelreTor.EWServices
{
    /// <summary>
    /// One recording on the server. SourceID, BinType and FileName name it there; Server and
    /// LocalFilePath say where it is fetched from and where it lands.
    /// </summary>
    [DataContract(Name = "AudioInfo", Namespace = "http://schemas.datacontract.org/2004/07/EW")]
    public class AudioInfo
    {
        [DataMember] public string Server { get; set; }
        [DataMember] public EnumsBIN_TYPE BinType { get; set; }
        [DataMember] public int SourceID { get; set; }
        [DataMember] public string FileName { get; set; }
        [DataMember] public long FileSize_Bytes { get; set; }
        [DataMember] public DateTime Recorded { get; set; }
        [DataMember] public TimeSpan Duration { get; set; }
        [DataMember] public string LocalFilePath { get; set; }
    }

    [DataContract(Name = "ServerInfo", Namespace = "http://schemas.datacontract.org/2004/07/EW")]
    public class ServerInfo
    {
        [DataMember] public EnumsSERVER_STATE ServerState { get; set; }
        [DataMember] public double ServerVersion { get; set; }
    }

    /// <summary>
    /// A station. ID is what a connection keeps as its default source; SourceID is the number
    /// a search and a listing send.
    /// </summary>
    [DataContract(Name = "SourceInfo", Namespace = "http://schemas.datacontract.org/2004/07/EW")]
    public class SourceInfo
    {
        [DataMember] public double ID { get; set; }
        [DataMember] public int SourceID { get; set; }
        [DataMember] public string Name { get; set; }
        [DataMember] public bool IsDefault { get; set; }
    }

    /// <summary>
    /// An item that aired, as a search finds it.
    /// </summary>
    [DataContract(Name = "LogItem", Namespace = "http://schemas.datacontract.org/2004/07/EW")]
    public class LogItem
    {
        [DataMember] public DateTime DateTimeStamp { get; set; }
        [DataMember] public int SourceID { get; set; }
        [DataMember] public string Type { get; set; }
        [DataMember] public string Title { get; set; }
        [DataMember] public string Artist { get; set; }
        [DataMember] public string Cart { get; set; }
        [DataMember] public string Cut { get; set; }
    }

    /// <summary>
    /// The proxy of IEWService, with the operations the services call.
    /// </summary>
    public class EWServiceClient : System.ServiceModel.ClientBase<IEWService>
    {
        public EWServiceClient(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public ServerInfo GetServerInfo()
        {
            return Channel.GetServerInfo();
        }

        public System.Collections.ObjectModel.ObservableCollection<SourceInfo> GetSourceInfo(EnumsBIN_TYPE _binType)
        {
            return Channel.GetSourceInfo(_binType);
        }

        public System.Collections.ObjectModel.ObservableCollection<AudioInfo> GetAudioInfo(string serverLocation, int binNumber, EnumsBIN_TYPE binType, string source, string date, bool filterIsRecording)
        {
            return Channel.GetAudioInfo(serverLocation, binNumber, binType, source, date, filterIsRecording);
        }

        public AudioInfo GetAudioInfoBySearchCriteria(int source, DateTime date, bool filterIsRecording)
        {
            return Channel.GetAudioInfoBySearchCriteria(source, date, filterIsRecording);
        }

        public System.IO.Stream DownloadAudioFile(AudioInfo AudioInfo)
        {
            return Channel.DownloadAudioFile(AudioInfo);
        }

        public System.Collections.ObjectModel.ObservableCollection<LogItem> GetLogItems(string Server, string SearchType, DateTime From, DateTime To, int SourceID, string Title, string Artist, string Cart, string Cut, bool Exact)
        {
            return Channel.GetLogItems(Server, SearchType, From, To, SourceID, Title, Artist, Cart, Cut, Exact);
        }
    }
}
