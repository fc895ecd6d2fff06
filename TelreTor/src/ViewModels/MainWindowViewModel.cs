/*
 * Keeps the main window's application-level state. At startup it loads the settings object from
 * its XML file, keeps a connection-status value for the view, and turns keyboard shortcut commands
 * into ShortcutKeyMessage broadcasts on the default messenger. Other view models send an
 * UpdateConfigMessage with a sender tag; the matching subset of settings is copied into the held
 * Config and written straight back to the file. Closing the window stops audio, cancels waveform
 * drawing and saves the settings, then asks whether to empty the temporary downloads folder or
 * stay open.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

using Models;
using DataAccess;

using TelreTor.Commands;
using TelreTor.Messages;
using CalneVelConnectionDialog.Messages;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;

using TelreTor.Services;

using System.Diagnostics;
using TelreTor.Services.FileIO;

using TelreTor.Messages.ConnectionMessages;
using TelreTor.Messages.WaveForm;
using GalaSoft.MvvmLight.Command;

namespace TelreTor.ViewModels
{
    public class MainWindowViewModel : INotifyPropertyChanged
    {
        #region Properties

        ObservableCollection<Connection> _connections;
        public ObservableCollection<Connection> Connections
        {
            get { return _connections; }
            set
            {
               _connections = value;
            }
        }

        /// <summary>
        /// Loaded once in LoadModels and changed in place by OnMessageReceived_UpdateConfig. The
        /// field and the Config property refer to the same object, which is what gets saved after
        /// each update and on close.
        /// </summary>
        Config config;

        public Config Config
        {
            get { return config; }
            set
            {
                config = value;
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Takes the window's CancelEventArgs so the handler can keep the window open by setting
        /// Cancel.
        /// </summary>
        public RelayCommand<CancelEventArgs> WindowIsClosingCommand { get; set; }

        public ICommand cmdSendKeyPress { get; set; }

        //Hamburger Dropdown
        public ICommand cmdShowConnectionsView { get; set; }
        public ICommand cmdShowAboutView { get; set; }

        //Keyboard Shortcuts
        public ICommand cmdSendKeyPress_MarkIn { get; set; }
        public ICommand cmdSendKeyPress_MarkOut { get; set; }
        public ICommand cmdSendKeyPress_MarkClear { get; set; }
        public ICommand cmdSendKeyPress_TogglePause { get; set; }
        public ICommand cmdSendKeyPress_Play { get; set; }
        public ICommand cmdSendKeyPress_LeftArrow { get; set; }
        public ICommand cmdSendKeyPress_RightArrow { get; set; }
        public ICommand cmdSendKeyPress_Audition { get; set; }
        public ICommand cmdSendKeyPress_Stop { get; set; }
        public ICommand cmdSendKeyPress_EditMarkIn { get; set; }
        public ICommand cmdSendKeyPress_EditMarkOut { get; set; }
        public ICommand cmdSendKeyPress_EditMarkLength { get; set; }
        public ICommand cmdSendKeyPress_EditElapsedTime { get; set; }

        #endregion

        #region Statuses

        /// <summary>
        /// Held as a Visibility rather than a bool so the view can bind an indicator's Visibility
        /// to it directly. Hidden, unlike Collapsed, keeps the indicator's layout space while it is
        /// not shown.
        /// </summary>
        Visibility isConnected = Visibility.Hidden;
        public Visibility IsConnected
        {
            get
            { return isConnected; }

            set
            {

                isConnected = value;
                RaisePropertyChanged("IsConnected");
            }
        }

        #endregion

        /// <summary>
        /// Order matters: LoadServices creates configService, which LoadModels needs in order to
        /// read the settings file.
        /// </summary>
        public MainWindowViewModel()
        {
            LoadServices();
            LoadCommands();
            LoadModels();
        }

        #region Services
        DialogService dialogService;
        ConfigService configService;
        /// <summary>
        /// Reused by every shortcut command, so it only holds the most recently sent message.
        /// </summary>
        ShortcutKeyMessage shortcutKeyMessage;
        GalaSoft.MvvmLight.Messaging.Messenger messenger;

        private void LoadServices()
        {
            dialogService = new DialogService();
            configService = new ConfigService();
            messenger = new GalaSoft.MvvmLight.Messaging.Messenger();

            //Temp Soution to Update Connections VM
            Messenger.Default.Register<ConnectionChangedMessage>(this, OnMessageReceived_ConnectionsChanged);
            // Registered on the shared default messenger, so any sender using Messenger.Default
            // reaches these handlers.
            Messenger.Default.Register<UpdateConfigMessage>(this, OnMessageReceived_UpdateConfig);

            Messenger.Default.Register<ConnectionStatusMessage>(this, OnMessageReceived_ConnectionStatusChanged);
        }

        #endregion

        #region Commands

        private void LoadCommands()
        {
            cmdShowAboutView = new CustomCommand(ShowAboutView, CanShowAboutView);
            cmdShowConnectionsView = new CustomCommand(ShowConnectionsView, CanShowConnectionsView);

            // The lambda discards WindowIsClosing's return value, so the cancel decision reaches
            // the window only through the args object it changes.
            WindowIsClosingCommand = new RelayCommand<CancelEventArgs>((args) => WindowIsClosing(args));

            // Each shortcut command sends a ShortcutKeyMessage carrying a fixed name string.
            // Receivers tell the shortcuts apart only by that string, so the names must match on
            // both sides.
            cmdSendKeyPress_MarkIn = new CustomCommand(SendKeyPress_MarkIn, CanSendKeyPress);
            cmdSendKeyPress_MarkOut = new CustomCommand(SendKeyPress_MarkOut, CanSendKeyPress);
            cmdSendKeyPress_MarkClear = new CustomCommand(SendKeyPress_MarkClear, CanSendKeyPress);
            cmdSendKeyPress_TogglePause = new CustomCommand(SendKeyPress_TogglePause, CanSendKeyPress);
            cmdSendKeyPress_Play = new CustomCommand(SendKeyPress_Play, CanSendKeyPress);
            cmdSendKeyPress_LeftArrow = new CustomCommand(SendKeyPress_LeftArrow, CanSendKeyPress);
            cmdSendKeyPress_RightArrow = new CustomCommand(SendKeyPress_RightArrow, CanSendKeyPress);
            cmdSendKeyPress_Audition = new CustomCommand(SendKeyPress_Audition, CanSendKeyPress);
            cmdSendKeyPress_Stop = new CustomCommand(SendKeyPress_Stop, CanSendKeyPress);
            cmdSendKeyPress_EditMarkIn = new CustomCommand(SendKeyPress_EditMarkIn, CanSendKeyPress);
            cmdSendKeyPress_EditMarkOut = new CustomCommand(SendKeyPress_EditMarkOut, CanSendKeyPress);
            cmdSendKeyPress_EditMarkLength = new CustomCommand(SendKeyPress_EditMarkLength, CanSendKeyPress);
            cmdSendKeyPress_EditElapsedTime = new CustomCommand(SendKeyPress_EditElapsedTime, CanSendKeyPress);

        }

        

        #endregion

        private void LoadModels()
        {
            //Load Config File
            Config = new Config();

            Debug.WriteLine("Deserializing Config");
            Config = configService.OpenConfigFromFile_XML();
        }

        #region WindowIsClosing
        /// <summary>
        /// Audio is stopped, waveform drawing is cancelled and the settings are saved before the
        /// question is asked, so these steps happen even when the user then cancels and the window
        /// stays open.
        /// </summary>
        private System.ComponentModel.CancelEventArgs WindowIsClosing(System.ComponentModel.CancelEventArgs args)
        {
            //Close and clean up the MediaPlayer

            var audio = new AudioPlaybackManagerService();
            audio.Stop();
            CancelDrawNewWaveformMessage cancelMessage = new CancelDrawNewWaveformMessage(true);
            Messenger.Default.Send(cancelMessage);

            configService.SaveConfigToFile_XML(Config);

            MessageBoxResult result = MessageBox.Show("Do you want to delete all files in the CalneVel temporary downloads folder?",
                                         "Delete Files", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

            //If Clicks Cancel, then Cancel Close
            if (result == MessageBoxResult.Cancel)
            {
                // Setting Cancel on the window's closing arguments stops the close.
                args.Cancel = true;
                Console.WriteLine("Do not close");
                return args;
            }
            //If Close, but no Delete
            else if (result == MessageBoxResult.No)
            { 
                Console.WriteLine("Close and No Delete");
                return args;
            }
            //If Close, and Delete
            else
            {
                // Reached on Yes, the one remaining button of the YesNoCancel box. The folder path
                // comes from SpecialFoldersService, and its files are deleted before the close
                // goes ahead.
                SpecialFoldersService specialFolder = new SpecialFoldersService();
                String downloadsFolder = specialFolder.GetDownloadsFolder();

                DeleteFileService deleteFile = new DeleteFileService();
                deleteFile.DeleteFilesInFolder(downloadsFolder);

                Console.WriteLine("Close and Delete");
                return args;
            }
        }
        #endregion

        #region Commands Logic

        private bool CanShowConnectionsView(object obj)
        {
            return true;
        }

        private void ShowConnectionsView(object obj)
        {
            // The dialog is closed again by OnMessageReceived_ConnectionsChanged when a
            // ConnectionChangedMessage arrives.
            dialogService.ShowDialog_ConnectionsView();
        }

        private bool CanShowAboutView(object obj)
        {
            return true;
        }

        private void ShowAboutView(object obj)
        {
            dialogService.ShowDialog_About();
        }


        /// <summary>
        /// Shared can-execute for all the shortcut commands; it returns true, so shortcuts work
        /// whether or not a connection exists.
        /// </summary>
        private bool CanSendKeyPress(object obj)
        {
            return true;
        }

        private void SendKeyPress_MarkIn(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("MarkIn");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_MarkOut(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("MarkOut");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_MarkClear(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("MarkClear");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_TogglePause(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("TogglePause");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_Play(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("Play");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_LeftArrow(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("LeftArrow");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_RightArrow(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("RightArrow");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_Audition(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("Audition");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_Stop(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("Stop");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_EditMarkIn(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("EditMarkIn");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_EditMarkOut(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("EditMarkOut");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_EditMarkLength(object obj)
        {
            shortcutKeyMessage = new ShortcutKeyMessage("EditMarkLength");
            Messenger.Default.Send(shortcutKeyMessage);
        }

        private void SendKeyPress_EditElapsedTime(object obj)
        {
            // Like the other shortcuts, this only broadcasts the name; nothing in this class
            // reacts to it.
            shortcutKeyMessage = new ShortcutKeyMessage("EditElapsedTime");
            Messenger.Default.Send(shortcutKeyMessage);
        }
        #endregion

        private void LoadData()
        {
            IConnectionRepository connectionRepo = new ConnectionRepository();
            _connections = connectionRepo.GetConnections_xml();
        }

        #region Messages Received

        /// <summary>
        /// Closes the connections window once its connections have changed.
        /// </summary>
        private void OnMessageReceived_ConnectionsChanged(ConnectionChangedMessage obj)
        {
            dialogService.CloseDialog_ConnectionsView();
        }

        private void OnMessageReceived_ConnectionStatusChanged(ConnectionStatusMessage obj)
        {
            // Connected maps to Visible and anything else maps to Hidden, so the indicator
            // disappears without shifting the layout.
            if (obj.Connected)
                IsConnected = Visibility.Visible;
            else
                IsConnected = Visibility.Hidden;
        }

        /// <summary>
        /// The settings file is rewritten after every message, even one whose sender tag matched
        /// none of the checks.
        /// </summary>
        private void OnMessageReceived_UpdateConfig(UpdateConfigMessage obj)
        {
            // Each sender tag owns its own subset of settings, so messages from different views
            // never overwrite each other's fields. "Selector" covers filters, mode, connection,
            // station and play-when-ready; "Transport" covers browse and save paths, volume and
            // auto-select; "Cart" covers the bin save location and name. Tags are compared
            // exactly, and an unknown tag copies nothing.
            if (obj.Sender == "Selector")
            {
                config.LastUsedCurrentFilter = obj.Config.LastUsedCurrentFilter;
                config.LastUsedHiddenFilter = obj.Config.LastUsedHiddenFilter;

                config.LastUsedMode = obj.Config.LastUsedMode;
                config.LastUsedConnection = obj.Config.LastUsedConnection;
                config.LastUsedStation = obj.Config.LastUsedStation;
                config.PlayWhenReady = obj.Config.PlayWhenReady;
            }

            if (obj.Sender == "Transport")
            {
                config.LastUsedBrowse = obj.Config.LastUsedBrowse;
                config.LastUsedSave = obj.Config.LastUsedSave;
                config.LastUsedVolume = obj.Config.LastUsedVolume;
                config.AutoSelect = obj.Config.AutoSelect;
                config.LastUsedAutoSelect = obj.Config.LastUsedAutoSelect;
            }

            if(obj.Sender == "Cart")
            {
                config.LastUsedSaveBinLocation = obj.Config.LastUsedSaveBinLocation;
                config.LastUsedSaveBinName = obj.Config.LastUsedSaveBinName;
            }

            //Save Config to File
            configService.SaveConfigToFile_XML(Config);
        }
        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// This data binds changes to the view. 
        /// That is to say anything that to in the following list of properties is sent the view from the ViewModel.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Any Properties defined in this PropertiesChangedList will be updated on the view when changed.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
