/*
 * The constructor builds the services, registers the message handlers and commands, then reads the
 * config and fills the filters and connections, possibly scheduling an auto-connect. Connect gets
 * its answer as a ServerInfoUpdateMessage; a valid one sets isConnected and loads the stations,
 * which in turn list the recordings. Picking a filter reloads the stations, and picking a station
 * or date relists the recordings, all guarded by isConnected. The shared config object is changed
 * in place and sent on by SendConfig. Downloads go through StartDownload, which replaces the
 * download service each time.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Models;
using DataAccess;

using TelreTor.Commands;
using TelreTor.Messages;
using TelreTor.Messages.ConnectionMessages;
using TelreTor.Messages.DownloadManager;
using TelreTor.Messages.Search;
using CalneVelConnectionDialog.Messages;

using TelreTor.EWServices;
using TelreTor.Services;
using TelreTor.Services.EWServerServices;
using TelreTor.Services.FileIO;

using GalaSoft.MvvmLight.Messaging;

using static DORLERO.Enums;

namespace TelreTor.ViewModels
{
    /// <summary>
    /// The browse-and-fetch half of the main window: it connects to a server, lists a station's
    /// recordings of one day and bin type, downloads or previews one, and opens the search window.
    /// Values the user picks go back to the config with UpdateConfigMessage(config, "Selector").
    /// </summary>
    public class SelectorViewModel : INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Filled by LoadModels from the XML config. The property setters change this same object
        /// before each SendConfig.
        /// </summary>
        Config config;

        ObservableCollection<Connection> connections = new ObservableCollection<Connection>();
        /// <summary>
        /// The setter swaps the whole collection; LoadConnections uses it so the combo gets the new
        /// list.
        /// </summary>
        public ObservableCollection<Connection> Connections
        {
            get { return connections; }
            set
            {
                connections = value;
                RaisePropertyChanged("Connections");
            }
        }

        /// <summary>
        /// The setter is the user's pick in cbxServer; code sets the field and raises the change, so
        /// only the user's pick is written to the config.
        /// </summary>
        Connection selectedConnection;
        public Connection SelectedConnection
        {
            get { return selectedConnection; }
            set
            {
                selectedConnection = value;
                RaisePropertyChanged("SelectedConnection");

                // A new ItemsSource sets null here before the code picks the connection.
                if (selectedConnection == null) return;
                // The config keeps the connection by its ID. Changing the connection here does not
                // touch isConnected, the stations or the list.
                config.LastUsedConnection = selectedConnection.ID;
                SendConfig();
            }
        }

        ObservableCollection<SourceInfo> stations = new ObservableCollection<SourceInfo>();
        public ObservableCollection<SourceInfo> Stations
        {
            get { return stations; }
            set
            {
                stations = value;
                RaisePropertyChanged("Stations");
            }
        }

        /// <summary>
        /// Code paths (LoadStations, Disconnect) set this field directly and raise the change, so
        /// only the user's pick runs the setter below.
        /// </summary>
        SourceInfo selectedStation;
        public SourceInfo SelectedStation
        {
            get { return selectedStation; }
            set
            {
                selectedStation = value;
                RaisePropertyChanged("SelectedStation");

                if (selectedStation != null)
                {
                    config.LastUsedStation = selectedStation.Name;
                    SendConfig();
                }
                // Runs for null too, which empties the recording list because ListAudioInfo needs
                // a station.
                ListAudioInfo();
            }
        }

        /// <summary>
        /// The descriptions of BIN_TYPE in its order, as cbxFilters lists them.
        /// </summary>
        ObservableCollection<string> filters = new ObservableCollection<string>();
        public ObservableCollection<string> Filters
        {
            get { return filters; }
            set
            {
                filters = value;
                RaisePropertyChanged("Filters");
            }
        }

        /// <summary>
        /// The bin type behind SelectedFilter, read by LoadStations and ListAudioInfo; it stays
        /// Logger until a valid config or a pick changes it.
        /// </summary>
        BIN_TYPE selectedBinType = BIN_TYPE.Logger;

        string selectedFilter = "";
        public string SelectedFilter
        {
            get { return selectedFilter; }
            set
            {
                selectedFilter = value;
                RaisePropertyChanged("SelectedFilter");

                if (selectedFilter == null) return;
                // A description's position in filters becomes the bin type by a cast; for example,
                // the third description gives (BIN_TYPE)2. This relies on LoadModels filling
                // filters in Enum.GetValues order.
                selectedBinType = (BIN_TYPE)filters.IndexOf(selectedFilter);

                // The bin type's name is the mode, the description shown is the current filter and
                // the number hidden behind it the hidden filter.
                config.LastUsedMode = selectedBinType.ToString();
                config.LastUsedCurrentFilter = selectedFilter;
                // For Logger the three values are its name, its description and its number as
                // text. LoadModels accepts the last-used bin type only when all three agree.
                config.LastUsedHiddenFilter = ((int)selectedBinType).ToString();
                SendConfig();

                // The server keeps its stations per bin type.
                LoadStations();
            }
        }

        bool isFiltersDropDownOpen = false;
        /// <summary>
        /// Dropdown sets it to true; nothing in this class sets it back to false.
        /// </summary>
        public bool IsFiltersDropDownOpen
        {
            get { return isFiltersDropDownOpen; }
            set
            {
                isFiltersDropDownOpen = value;
                RaisePropertyChanged("IsFiltersDropDownOpen");
            }
        }

        /// <summary>
        /// Starts at today's date at midnight. ListAudioInfo passes the value as it is, and Search
        /// uses only its date part.
        /// </summary>
        DateTime selectedDate = DateTime.Today;
        public DateTime SelectedDate
        {
            get { return selectedDate; }
            set
            {
                selectedDate = value;
                RaisePropertyChanged("SelectedDate");
                ListAudioInfo();
            }
        }

        ObservableCollection<AudioInfo> audioInfos = new ObservableCollection<AudioInfo>();
        public ObservableCollection<AudioInfo> AudioInfos
        {
            get { return audioInfos; }
            set
            {
                audioInfos = value;
                RaisePropertyChanged("AudioInfos");
                // Recomputed only when the collection is replaced, which ListAudioInfo always
                // does. Hidden keeps txtNoFiles' layout space while it is invisible.
                NoFilesVisibility = audioInfos.Count == 0 ? Visibility.Visible : Visibility.Hidden;
            }
        }

        AudioInfo selectedAudioInfo;
        /// <summary>
        /// CanDownloadOrPreview checks only this value, so Download and Preview are both enabled
        /// once a recording is picked.
        /// </summary>
        public AudioInfo SelectedAudioInfo
        {
            get { return selectedAudioInfo; }
            set
            {
                selectedAudioInfo = value;
                RaisePropertyChanged("SelectedAudioInfo");
            }
        }

        bool playWhenReady = false;
        /// <summary>
        /// Handed to DownloadAudioFile at each StartDownload. LoadModels sets the field from the
        /// config, skipping this setter, so start-up sends no config.
        /// </summary>
        public bool PlayWhenReady
        {
            get { return playWhenReady; }
            set
            {
                playWhenReady = value;
                RaisePropertyChanged("PlayWhenReady");
                config.PlayWhenReady = playWhenReady;
                SendConfig();
            }
        }

        #endregion

        #region Statuses

        /// <summary>
        /// Set true only by a Valid or Valid_Legacy server answer, and false only by Disconnect. It
        /// guards LoadStations, ListAudioInfo, Refresh, Search and Disconnect.
        /// </summary>
        bool isConnected = false;

        /// <summary>
        /// txtNoFiles shows while no recording is listed.
        /// </summary>
        Visibility noFilesVisibility = Visibility.Visible;
        public Visibility NoFilesVisibility
        {
            get { return noFilesVisibility; }
            set
            {
                noFilesVisibility = value;
                RaisePropertyChanged("NoFilesVisibility");
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each is set once in LoadCommands as a CustomCommand that pairs an action with its Can
        /// check.
        /// </summary>
        public ICommand cmdEditServer { get; set; }
        public ICommand cmdConnect { get; set; }
        public ICommand cmdDisconnect { get; set; }
        public ICommand cmdSetAsDefaultClientSourceInfo { get; set; }
        public ICommand cmdClearDefaultClientSourceInfo { get; set; }
        public ICommand cmdDropdown { get; set; }
        public ICommand cmdRefresh { get; set; }
        public ICommand cmdDownload { get; set; }
        public ICommand cmdPreview { get; set; }
        public ICommand cmdSearch { get; set; }

        #endregion

        public SelectorViewModel()
        {
            // LoadModels reads the config through configService, so LoadServices runs first.
            LoadServices();
            LoadCommands();
            // LoadModels sets fields directly instead of going through the setters, so building
            // the view model sends no UpdateConfigMessage and loads no stations.
            LoadModels();
        }

        #region Services

        DialogService dialogService;
        ConfigService configService;
        ConnectionDataService connectionDataService;
        ServerInfoService serverInfoService;
        SourceInfoService sourceInfoService;
        AudioInfoService audioInfoService;
        SpecialFoldersService specialFoldersService;
        /// <summary>
        /// Used only by Preview, which streams the selected recording without the download service.
        /// </summary>
        AudioStreamManagerService audioStreamManagerService;

        /// <summary>
        /// The service of the download under way; a new download cancels it and takes a new one,
        /// because DownloadAudioFile clears CancelPending as it starts.
        /// </summary>
        DownloadAudioFileService downloadAudioFileService;


        private void LoadServices()
        {
            dialogService = new DialogService();
            configService = new ConfigService();
            connectionDataService = new ConnectionDataService();
            serverInfoService = new ServerInfoService();
            sourceInfoService = new SourceInfoService();
            audioInfoService = new AudioInfoService();
            specialFoldersService = new SpecialFoldersService();
            audioStreamManagerService = new AudioStreamManagerService();
            downloadAudioFileService = new DownloadAudioFileService();

            // The ServerInfoUpdateMessage handler is registered here, before LoadModels can
            // schedule the auto-connect that will be answered by that message.
            Messenger.Default.Register<ConnectionChangedMessage>(this, OnMessageReceived_ConnectionsChanged);
            Messenger.Default.Register<ServerInfoUpdateMessage>(this, OnMessageReceived_ServerInfoUpdate);
            Messenger.Default.Register<CloseWindowMessage>(this, OnMessageReceived_CloseWindow);
            Messenger.Default.Register<SearchItemSelectedMessage>(this, OnMessageReceived_SearchItemSelected);
        }

        #endregion

        #region Load Commands and Models

        private void LoadCommands()
        {
            cmdEditServer = new CustomCommand(EditServer, CanEditServer);
            cmdConnect = new CustomCommand(Connect, CanConnect);
            cmdDisconnect = new CustomCommand(Disconnect, CanDisconnect);
            cmdSetAsDefaultClientSourceInfo = new CustomCommand(SetAsDefaultClientSourceInfo, CanSetAsDefaultClientSourceInfo);
            cmdClearDefaultClientSourceInfo = new CustomCommand(ClearDefaultClientSourceInfo, CanClearDefaultClientSourceInfo);
            cmdDropdown = new CustomCommand(Dropdown, CanDropdown);
            cmdRefresh = new CustomCommand(Refresh, CanRefresh);
            // Download and Preview share one guard.
            cmdDownload = new CustomCommand(Download, CanDownloadOrPreview);
            cmdPreview = new CustomCommand(Preview, CanDownloadOrPreview);
            cmdSearch = new CustomCommand(Search, CanSearch);
        }

        private void LoadModels()
        {
            config = configService.OpenConfigFromFile_XML();

            // The order of filters is the order of Enum.GetValues, which SelectedFilter's IndexOf
            // cast depends on.
            foreach (BIN_TYPE binType in Enum.GetValues(typeof(BIN_TYPE)))
                filters.Add(GetEnumDescription(binType));

            // The three are written together; a config where they don't agree keeps Logger.
            BIN_TYPE lastUsedBinType;
            if (Enum.TryParse(config.LastUsedMode, out lastUsedBinType) && config.LastUsedCurrentFilter == GetEnumDescription(lastUsedBinType) && config.LastUsedHiddenFilter == ((int)lastUsedBinType).ToString())
                selectedBinType = lastUsedBinType;
            // Set without the setter, so the stored values are not sent back and no station load
            // runs before connecting.
            selectedFilter = GetEnumDescription(selectedBinType);

            playWhenReady = config.PlayWhenReady;

            LoadConnections();

            // Connecting waits until the window is up, so that MainWindowViewModel is registered for
            // the ConnectionStatusMessage and a failure's message box has a window.
            if (selectedConnection.IsAutoConnect)
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => Connect(null)));
        }

        private void LoadConnections()
        {
            IConnectionRepository connectionRepo = new ConnectionRepository();
            Connections = connectionRepo.GetConnections_xml();
            // Set through the field so the setter does not write LastUsedConnection. The raise
            // then lets cbxServer show the default. Also used after the connections dialog saves,
            // and it leaves isConnected and the stations as they are.
            selectedConnection = connectionDataService.GetDefaultConnection(connections, config);
            RaisePropertyChanged("SelectedConnection");
        }

        #endregion

        #region Commands Logic

        private bool CanEditServer(object obj)
        {
            return true;
        }

        private void EditServer(object obj)
        {
            dialogService.ShowDialog_ConnectionsView();
        }

        /// <summary>
        /// The auto-connect at start calls Connect directly and skips this check.
        /// </summary>
        private bool CanConnect(object obj)
        {
            return selectedConnection != null && !string.IsNullOrWhiteSpace(selectedConnection.strServerLocation);
        }

        /// <summary>
        /// GetServerInfo answers with a ServerInfoUpdateMessage before it returns.
        /// </summary>
        private void Connect(object obj)
        {
            // Sets nothing here; isConnected and the stations change only in
            // OnMessageReceived_ServerInfoUpdate.
            serverInfoService.GetServerInfo(selectedConnection.strServerLocation);
        }

        private bool CanDisconnect(object obj)
        {
            return isConnected;
        }

        private void Disconnect(object obj)
        {
            // isConnected goes false first, so the ListAudioInfo call below yields an empty list.
            isConnected = false;
            Messenger.Default.Send(new ConnectionStatusMessage(false));

            // Only flags the current download service; the next StartDownload replaces it anyway.
            downloadAudioFileService.CancelPending = true;
            Stations = new ObservableCollection<SourceInfo>();
            // The field and a raise avoid the setter, which would otherwise run ListAudioInfo a
            // second time.
            selectedStation = null;
            RaisePropertyChanged("SelectedStation");
            ListAudioInfo();
        }

        private bool CanSetAsDefaultClientSourceInfo(object obj)
        {
            return selectedStation != null;
        }

        private void SetAsDefaultClientSourceInfo(object obj)
        {
            // The whole connection list goes along with the chosen connection and the station ID;
            // -1, as in ClearDefaultClientSourceInfo, means no default station, matching the check
            // in CanClearDefaultClientSourceInfo.
            connectionDataService.SetDefaultClientSourceInfo(connections, selectedConnection, selectedStation.ID);
        }

        private bool CanClearDefaultClientSourceInfo(object obj)
        {
            return selectedConnection != null && selectedConnection.dblDefaultSourceID != -1;
        }

        private void ClearDefaultClientSourceInfo(object obj)
        {
            connectionDataService.SetDefaultClientSourceInfo(connections, selectedConnection, -1);
        }

        private bool CanDropdown(object obj)
        {
            return true;
        }

        private void Dropdown(object obj)
        {
            IsFiltersDropDownOpen = true;
        }

        private bool CanRefresh(object obj)
        {
            return isConnected && selectedStation != null;
        }

        private void Refresh(object obj)
        {
            ListAudioInfo();
        }

        private bool CanDownloadOrPreview(object obj)
        {
            return selectedAudioInfo != null;
        }

        private void Download(object obj)
        {
            // A browsed pick downloads from the start, 0 ms.
            StartDownload(selectedAudioInfo, 0);
        }

        private void Preview(object obj)
        {
            audioStreamManagerService.StartStream(selectedAudioInfo);
        }

        private bool CanSearch(object obj)
        {
            return isConnected && selectedStation != null;
        }

        /// <summary>
        /// The search window gets the whole selected day, from 00:00 to 23:59:59.
        /// </summary>
        private void Search(object obj)
        {
            dialogService.Init_SearchView();

            // The window gets the current connection, the station list itself, the selected
            // station and the selected day's span, sent between Init_SearchView and
            // Show_SearchView.
            SearchWindowInitMessage msg = new SearchWindowInitMessage(selectedConnection, stations, selectedDate.Date, selectedDate.Date.AddDays(1).AddSeconds(-1), selectedStation);
            Messenger.Default.Send(msg);

            dialogService.Show_SearchView();
        }

        #endregion

        #region Lists and Downloads

        /// <summary>
        /// Stations of the connection for the bin type: the one flagged IsDefault is selected, else
        /// the config's LastUsedStation.
        /// </summary>
        private void LoadStations()
        {
            // Before connecting, a filter pick only updates the config.
            if (!isConnected) return;

            Stations = sourceInfoService.GetSourceInfo(selectedConnection, selectedBinType);
            // A station flagged IsDefault wins over LastUsedStation. If neither matches, the
            // selection is null and the list comes out empty. The field is set directly so code
            // does not rewrite LastUsedStation.
            selectedStation = stations.FirstOrDefault(s => s.IsDefault) ?? stations.FirstOrDefault(s => s.Name == config.LastUsedStation);
            RaisePropertyChanged("SelectedStation");
            ListAudioInfo();
        }

        private void ListAudioInfo()
        {
            // The collection is always replaced, never cleared, so the AudioInfos setter updates
            // NoFilesVisibility.
            if (!isConnected || selectedStation == null)
                AudioInfos = new ObservableCollection<AudioInfo>();
            else
                AudioInfos = audioInfoService.GetAudioInfo(selectedConnection, selectedStation, selectedBinType, selectedDate);
        }

        /// <summary>
        /// startPosition is in milliseconds from the start of the recording.
        /// </summary>
        private void StartDownload(AudioInfo audioInfo, long startPosition)
        {
            downloadAudioFileService.CancelPending = true;
            downloadAudioFileService = new DownloadAudioFileService();

            // GetDownloadsFolder creates the folder when it is missing. For example, FileName
            // "x.wav" becomes the downloads folder plus "\x.wav".
            audioInfo.LocalFilePath = specialFoldersService.GetDownloadsFolder() + "\\" + audioInfo.FileName;

            // Sent before the download starts, so TransportViewModel already holds this recording
            // as downloadingAudioInfo when the ready-to-play message arrives.
            Messenger.Default.Send(new DownloadStartedMessage(audioInfo));
            downloadAudioFileService.DownloadAudioFile(audioInfo, playWhenReady, startPosition);
        }

        private void SendConfig()
        {
            // "Selector" tags the sender, as TransportViewModel tags its own with "Transport".
            Messenger.Default.Send(new UpdateConfigMessage(config, "Selector"));
        }

        #endregion

        #region Messages Received

        /// <summary>
        /// The connections dialog saved: it closes and the connections load again.
        /// </summary>
        private void OnMessageReceived_ConnectionsChanged(ConnectionChangedMessage obj)
        {
            dialogService.CloseDialog_ConnectionsView();
            // Reloading resets the selection to the default connection without the setter, so the
            // config is not rewritten.
            LoadConnections();
        }

        /// <summary>
        /// Valid and Valid_Legacy connect and load the stations; any other state shows its text
        /// with the error.
        /// </summary>
        private void OnMessageReceived_ServerInfoUpdate(ServerInfoUpdateMessage obj)
        {

            if (obj.ServerInfo.ServerState == EnumsSERVER_STATE.Valid || obj.ServerInfo.ServerState == EnumsSERVER_STATE.Valid_Legacy)
            {
                isConnected = true;
                // The status goes out before the stations load. A failed answer below leaves
                // isConnected as it was.
                Messenger.Default.Send(new ConnectionStatusMessage(true));
                LoadStations();
            }
            else
                MessageBox.Show(GetEnumDescription((SERVER_STATE)obj.ServerInfo.ServerState) + "\n" + obj.Error, "Connect");
        }

        private void OnMessageReceived_CloseWindow(CloseWindowMessage obj)
        {
            // Close messages for other windows are ignored here.
            if (obj.Window == "SearchWindow")
                dialogService.Close_SearchView();
        }

        /// <summary>
        /// Downloads the recording that holds the log item's time, to start at that time. A null
        /// selection or a time no recording holds does nothing.
        /// </summary>
        private void OnMessageReceived_SearchItemSelected(SearchItemSelectedMessage obj)
        {
            if (obj.LogItem == null) return;

            // Uses the connection carried by the message, not selectedConnection.
            AudioInfo audioInfo = audioInfoService.GetAudioInfoBySearchCriteria(obj.Connection, obj.LogItem.SourceID, obj.LogItem.DateTimeStamp);
            if (audioInfo == null) return;

            // The offset is the log time minus the recording's start. For example, a recording
            // started at 10:00:00 with a log item at 10:02:30 starts at 150000 ms.
            StartDownload(audioInfo, (long)(obj.LogItem.DateTimeStamp - audioInfo.Recorded).TotalMilliseconds);
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // With no subscriber, nothing is raised.
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
