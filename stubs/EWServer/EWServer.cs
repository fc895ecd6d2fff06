// A stand-in for the EchoWave Latitude server, written for running TelreTor here.
// It answers the six operations the client calls, all from a folder given on the command line:
// <folder>/<bin type>/<SourceID> <name>/ holds the recordings, each named by the time it started
// (yyyyMMdd_HHmmss.wav or .mp3), and log.csv, one aired item a line:
// yyyy-MM-dd HH:mm:ss;type;title;artist;cart;cut
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml;
using NAudio.Wave;
using TelreTor.EWServices;

namespace EWServer
{
    /// <summary>
    /// The operations of IEWService that the client calls, on the same actions and names.
    /// </summary>
    [ServiceContract(Name = "IEWService", Namespace = "http://tempuri.org/")]
    public interface IEWServer
    {
        [OperationContract(Action = "http://tempuri.org/IEWService/GetServerInfo", ReplyAction = "http://tempuri.org/IEWService/GetServerInfoResponse")]
        ServerInfo GetServerInfo();

        [OperationContract(Action = "http://tempuri.org/IEWService/GetSourceInfo", ReplyAction = "http://tempuri.org/IEWService/GetSourceInfoResponse")]
        ObservableCollection<SourceInfo> GetSourceInfo(EnumsBIN_TYPE _binType);

        [OperationContract(Action = "http://tempuri.org/IEWService/GetAudioInfo", ReplyAction = "http://tempuri.org/IEWService/GetAudioInfoResponse")]
        ObservableCollection<AudioInfo> GetAudioInfo(string serverLocation, int binNumber, EnumsBIN_TYPE binType, string source, string date, bool filterIsRecording);

        [OperationContract(Action = "http://tempuri.org/IEWService/GetAudioInfoBySearchCriteria", ReplyAction = "http://tempuri.org/IEWService/GetAudioInfoBySearchCriteriaResponse")]
        AudioInfo GetAudioInfoBySearchCriteria(int source, DateTime date, bool filterIsRecording);

        [OperationContract(Action = "http://tempuri.org/IEWService/DownloadAudioFile", ReplyAction = "http://tempuri.org/IEWService/DownloadAudioFileResponse")]
        Stream DownloadAudioFile(AudioInfo AudioInfo);

        [OperationContract(Action = "http://tempuri.org/IEWService/GetLogItems", ReplyAction = "http://tempuri.org/IEWService/GetLogItemsResponse")]
        ObservableCollection<LogItem> GetLogItems(string Server, string SearchType, DateTime From, DateTime To, int SourceID, string Title, string Artist, string Cart, string Cut, bool Exact);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class EWServer : IEWServer
    {
        #region member variables
        public const double Version = 1.0;
        readonly string folder;
        #endregion

        #region CTORs
        public EWServer(string folder)
        {
            this.folder = folder;
        }
        #endregion

        static void Main(string[] args)
        {
            ServiceHost host = Start(args[0]);
            Console.WriteLine("EWServer stand-in " + Version + " answering from " + args[0] + " on " + string.Join(", ", host.Description.Endpoints.Select(e => e.Address.Uri)) + "; Ctrl+C stops it");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Hosts the service on ports 2113 and 2114 (the download port, streamed); closing the host stops it.
        /// </summary>
        public static ServiceHost Start(string folder)
        {
            ServiceHost host = new ServiceHost(new EWServer(folder));
            // A binding of its own per endpoint: sharing one, Mono listened on the first port only.
            foreach (int port in new[] { 2113, 2114 })
                host.AddServiceEndpoint(typeof(IEWServer), new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max, TransferMode = port == 2114 ? TransferMode.Streamed : TransferMode.Buffered }, "net.tcp://127.0.0.1:" + port + "/EW");
            host.Open();
            return host;
        }

        public ServerInfo GetServerInfo()
        {
            return new ServerInfo { ServerState = EnumsSERVER_STATE.Valid, ServerVersion = Version };
        }

        public ObservableCollection<SourceInfo> GetSourceInfo(EnumsBIN_TYPE _binType)
        {
            return new ObservableCollection<SourceInfo>(Stations(_binType).Select(station =>
            {
                string[] name = Path.GetFileName(station).Split(new[] { ' ' }, 2);
                return new SourceInfo { ID = int.Parse(name[0]), SourceID = int.Parse(name[0]), Name = name[1] };
            }));
        }

        public ObservableCollection<AudioInfo> GetAudioInfo(string serverLocation, int binNumber, EnumsBIN_TYPE binType, string source, string date, bool filterIsRecording)
        {
            DateTime day = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            return new ObservableCollection<AudioInfo>(Recordings(serverLocation, binType, binNumber, filterIsRecording, started => started.Date == day).OrderBy(a => a.Recorded));
        }

        /// <summary>
        /// Per bin type, the last recording that started at or before the time; the first whose
        /// span holds it. Its Server is the host the client called.
        /// </summary>
        public AudioInfo GetAudioInfoBySearchCriteria(int source, DateTime date, bool filterIsRecording)
        {
            string server = OperationContext.Current.IncomingMessageHeaders.To.Host;
            return Bins().Select(bin => Recordings(server, bin, source, filterIsRecording, started => started <= date).FirstOrDefault())
                .FirstOrDefault(a => a != null && date < a.Recorded + a.Duration);
        }

        public Stream DownloadAudioFile(AudioInfo AudioInfo)
        {
            return File.OpenRead(Path.Combine(Station(AudioInfo.BinType, AudioInfo.SourceID), AudioInfo.FileName));
        }

        public ObservableCollection<LogItem> GetLogItems(string Server, string SearchType, DateTime From, DateTime To, int SourceID, string Title, string Artist, string Cart, string Cut, bool Exact)
        {
            ObservableCollection<LogItem> logItems = new ObservableCollection<LogItem>();
            string log = Bins().Select(bin => Station(bin, SourceID)).Where(station => station != null).Select(station => Path.Combine(station, "log.csv")).FirstOrDefault(File.Exists);
            if (log == null) return logItems;

            foreach (string[] field in File.ReadAllLines(log).Where(line => line.Trim() != "").Select(line => line.Split(';')))
            {
                LogItem logItem = new LogItem { DateTimeStamp = DateTime.ParseExact(field[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), SourceID = SourceID, Type = field[1], Title = field[2], Artist = field[3], Cart = field[4], Cut = field[5] };
                if (logItem.DateTimeStamp >= From && logItem.DateTimeStamp <= To && Matches(logItem.Type, SearchType == "All" ? "" : SearchType, true)
                    && Matches(logItem.Title, Title, Exact) && Matches(logItem.Artist, Artist, Exact) && Matches(logItem.Cart, Cart, Exact) && Matches(logItem.Cut, Cut, Exact))
                    logItems.Add(logItem);
            }
            return logItems;
        }

        #region folder
        static bool Matches(string value, string wanted, bool exact)
        {
            if (string.IsNullOrEmpty(wanted)) return true;
            return exact ? string.Equals(value, wanted, StringComparison.OrdinalIgnoreCase) : value.IndexOf(wanted, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        static IEnumerable<EnumsBIN_TYPE> Bins()
        {
            return (EnumsBIN_TYPE[])Enum.GetValues(typeof(EnumsBIN_TYPE));
        }

        IEnumerable<string> Stations(EnumsBIN_TYPE binType)
        {
            string bin = Path.Combine(folder, binType.ToString());
            return Directory.Exists(bin) ? Directory.GetDirectories(bin).OrderBy(station => station) : Enumerable.Empty<string>();
        }

        string Station(EnumsBIN_TYPE binType, int sourceID)
        {
            return Stations(binType).FirstOrDefault(station => Path.GetFileName(station).StartsWith(sourceID + " "));
        }

        /// <summary>
        /// The station's recordings, newest first, whose start passes the test; with
        /// filterIsRecording, none changed within the last minute (still being written).
        /// </summary>
        IEnumerable<AudioInfo> Recordings(string server, EnumsBIN_TYPE binType, int sourceID, bool filterIsRecording, Func<DateTime, bool> startedTest)
        {
            string station = Station(binType, sourceID);
            if (station == null) yield break;

            foreach (string file in Directory.GetFiles(station).OrderByDescending(file => file))
            {
                DateTime recorded;
                if (!DateTime.TryParseExact(Path.GetFileNameWithoutExtension(file), "yyyyMMdd_HHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out recorded) || !startedTest(recorded)) continue;
                if (filterIsRecording && File.GetLastWriteTime(file) > DateTime.Now.AddMinutes(-1)) continue;
                yield return new AudioInfo { Server = server, BinType = binType, SourceID = sourceID, FileName = Path.GetFileName(file), FileSize_Bytes = new FileInfo(file).Length, Recorded = recorded, Duration = Length(file) };
            }
        }

        /// <summary>
        /// WAV through WaveFileReader; MP3 summed from its frame headers (Mp3FileReader needs Windows).
        /// </summary>
        static TimeSpan Length(string file)
        {
            if (file.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
                using (WaveFileReader reader = new WaveFileReader(file)) return reader.TotalTime;

            double seconds = 0;
            using (FileStream stream = File.OpenRead(file))
            {
                Mp3Frame frame;
                while ((frame = Mp3Frame.LoadFromStream(stream)) != null) seconds += (double)frame.SampleCount / frame.SampleRate;
            }
            return TimeSpan.FromSeconds(seconds);
        }
        #endregion
    }
}
