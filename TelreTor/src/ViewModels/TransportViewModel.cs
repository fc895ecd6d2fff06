using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using Models;

using TelreTor.Commands;
using TelreTor.EWServices;
using TelreTor.Messages;
using TelreTor.Messages.AutoSelectMessages;
using TelreTor.Messages.Cart;
using TelreTor.Messages.DownloadManager;
using TelreTor.Messages.ElapsedTimePickerMessages;
using TelreTor.Messages.NumberPicker;
using TelreTor.Messages.WaveForm;
using TelreTor.Models;
using TelreTor.Services;
using TelreTor.Services.Cart;
using TelreTor.Services.ErrorReturn;

using GalaSoft.MvvmLight.Messaging;

using static TelreTor.Common.EW_Error;

namespace TelreTor.ViewModels
{
    /// <summary>
    /// The player: loads a downloaded or browsed recording, plays, pauses, jumps, sets and edits
    /// the marks, auditions and saves the marked part, and keeps the cart. Times are milliseconds
    /// from the start of the loaded recording, as AudioPlaybackManagerService takes them.
    /// </summary>
    public class TransportViewModel : INotifyPropertyChanged
    {
        #region Properties

        Config config;

        /// <summary>
        /// The loaded recording; null while nothing is loaded.
        /// </summary>
        AudioInfo audioInfo;

        /// <summary>
        /// The recording of the download in progress, loaded when it is ready to play.
        /// </summary>
        AudioInfo downloadingAudioInfo;

        bool blnIsPlaying = false;
        bool blnIsPaused = false;
        bool blnIsAudition = false;
        double markIn = 0;
        double markOut = 0;
        Common.Common.Jumper jumper = Common.Common.Jumper.IsNotJumping;

        public string NowPlaying
        {
            get { return audioInfo == null ? "" : audioInfo.FileName; }
        }

        public string Recorded
        {
            get { return audioInfo == null ? "" : audioInfo.Recorded.ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public string Duration
        {
            get { return audioInfo == null ? "" : FormatTime(audioInfo.Duration.TotalMilliseconds); }
        }

        int downloadProgress = 0;
        public int DownloadProgress
        {
            get { return downloadProgress; }
            set
            {
                downloadProgress = value;
                RaisePropertyChanged("DownloadProgress");
            }
        }

        double totalTimeValue = 0;
        public double TotalTimeValue
        {
            get { return totalTimeValue; }
            set
            {
                totalTimeValue = value;
                RaisePropertyChanged("TotalTimeValue");
            }
        }

        /// <summary>
        /// The slider's position. A change from the view repositions the audio; the timer and a
        /// new load go through SetElapsed, which does not.
        /// </summary>
        double elapsedTimeValue = 0;
        public double ElapsedTimeValue
        {
            get { return elapsedTimeValue; }
            set
            {
                SetElapsed(value);
                audioPlayer.RepositionAudio(value);
            }
        }

        public string ElapsedTime
        {
            get { return FormatTime(elapsedTimeValue); }
        }

        /// <summary>
        /// Seconds of one jump.
        /// </summary>
        int jumpSpan = 5;
        public int JumpSpan
        {
            get { return jumpSpan; }
            set
            {
                jumpSpan = value;
                RaisePropertyChanged("JumpSpan");
            }
        }

        double volume = 1.0;
        public double Volume
        {
            get { return volume; }
            set
            {
                volume = value;
                RaisePropertyChanged("Volume");
                audioPlayer.SetVolume(value);
                config.LastUsedVolume = value;
                SendConfig();
            }
        }

        public string MarkIn
        {
            get { return FormatTime(markIn); }
        }

        public string MarkOut
        {
            get { return FormatTime(markOut); }
        }

        public string MarkLength
        {
            get { return FormatTime(markOut - markIn); }
        }

        // Each continue button shows while its jumping is off, its _Green twin while it is on.
        public Visibility JumpBackContinueVisibility
        {
            get { return jumper == Common.Common.Jumper.IsJumpingBack ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility JumpBackContinueGreenVisibility
        {
            get { return jumper == Common.Common.Jumper.IsJumpingBack ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility JumpAheadContinueVisibility
        {
            get { return jumper == Common.Common.Jumper.IsJumpingAhead ? Visibility.Collapsed : Visibility.Visible; }
        }

        public Visibility JumpAheadContinueGreenVisibility
        {
            get { return jumper == Common.Common.Jumper.IsJumpingAhead ? Visibility.Visible : Visibility.Collapsed; }
        }

        AutoSelect autoSelectEdit = new AutoSelect() { PresetName = "Edit Presets..." };
        ObservableCollection<AutoSelect> autoSelectList;
        public ObservableCollection<AutoSelect> AutoSelectList
        {
            get { return autoSelectList; }
            set
            {
                autoSelectList = value;
                RaisePropertyChanged("AutoSelectList");
            }
        }

        /// <summary>
        /// A preset sets mark out to mark in plus its length (seconds). The edit entry opens the
        /// editor once the combo has finished selecting; after a preset the combo goes back to no
        /// selection, so that every pick applies.
        /// </summary>
        AutoSelect selectedAutoSelect;
        public AutoSelect SelectedAutoSelect
        {
            get { return selectedAutoSelect; }
            set
            {
                selectedAutoSelect = value;
                RaisePropertyChanged("SelectedAutoSelect");

                if (value == autoSelectEdit)
                    Application.Current.Dispatcher.BeginInvoke(new Action(EditAutoSelect));
                if (value == null || value == autoSelectEdit)
                    return;

                SetMarks(markIn, markIn + value.PresetLength * 1000);
                config.LastUsedAutoSelect = value.PresetName;
                SendConfig();
                Application.Current.Dispatcher.BeginInvoke(new Action(() => SelectedAutoSelect = null));
            }
        }

        ObservableCollection<CartItem> cartItems = new ObservableCollection<CartItem>();
        public ObservableCollection<CartItem> CartItems
        {
            get { return cartItems; }
            set
            {
                cartItems = value;
                RaisePropertyChanged("CartItems");
            }
        }

        /// <summary>
        /// Entries of the cart menu, each the command of a button beside it. The choice runs once
        /// the combo has finished selecting, and the menu goes back to no selection.
        /// </summary>
        public ObservableCollection<string> CartOptionList { get; set; } = new ObservableCollection<string>() { "Save to Cart", "View Cart" };

        string selectedCartOption;
        public string SelectedCartOption
        {
            get { return selectedCartOption; }
            set
            {
                selectedCartOption = value;
                RaisePropertyChanged("SelectedCartOption");

                if (value != null)
                    Application.Current.Dispatcher.BeginInvoke(new Action(RunCartOption));
            }
        }

        #endregion

        #region Commands

        public ICommand cmdBrowse { get; set; }
        public ICommand cmdPlay { get; set; }
        public ICommand cmdPause { get; set; }
        public ICommand cmdUnPause { get; set; }
        public ICommand cmdStop { get; set; }
        public ICommand cmdEditElapsedTime { get; set; }

        public ICommand cmdJumpBack { get; set; }
        public ICommand cmdJumpAhead { get; set; }
        public ICommand cmdJumpBackContinue { get; set; }
        public ICommand cmdJumpAheadContinue { get; set; }
        public ICommand cmdJumpSpan { get; set; }

        public ICommand cmdMarkIn { get; set; }
        public ICommand cmdMarkOut { get; set; }
        public ICommand cmdMarkClear { get; set; }
        public ICommand cmdEditMarkIn { get; set; }
        public ICommand cmdEditMarkOut { get; set; }
        public ICommand cmdEditMarkLength { get; set; }

        public ICommand cmdAudition { get; set; }
        public ICommand cmdQuickSave { get; set; }
        public ICommand cmdSaveToCart { get; set; }
        public ICommand cmdViewCart { get; set; }

        /// <summary>
        /// ShortcutKeyMessage keys and the commands they run; TogglePause is chosen on receipt.
        /// </summary>
        Dictionary<string, ICommand> shortcuts;

        #endregion

        public TransportViewModel()
        {
            // LoadServices first: it reads the config that LoadModels takes its values from.
            LoadServices();
            LoadCommands();
            LoadModels();
        }

        #region Services

        DialogService dialogService;
        AudioPlaybackManagerService audioPlayer;
        DispatcherTimer positionTimer;
        DispatcherTimer jumpTimer;

        private void LoadServices()
        {
            dialogService = new DialogService();
            audioPlayer = new AudioPlaybackManagerService();
            config = new ConfigService().OpenConfigFromFile_XML();

            positionTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(100) };
            positionTimer.Tick += OnTimerTick_Position;
            jumpTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
            jumpTimer.Tick += (sender, e) => Jump(jumper == Common.Common.Jumper.IsJumpingAhead ? 1 : -1);

            Messenger.Default.Register<DownloadProgressMessage>(this, OnMessageReceived_DownloadProgress);
            Messenger.Default.Register<DownloadStartedMessage>(this, OnMessageReceived_DownloadStarted);
            Messenger.Default.Register<DownloadProgressReadyToPlayMessage>(this, OnMessageReceived_ReadyToPlay);
            Messenger.Default.Register<AudioStoppedMessage>(this, OnMessageReceived_AudioStopped);
            Messenger.Default.Register<ElapsedTimePickerChangedMessage>(this, OnMessageReceived_ElapsedTimePickerChanged);
            Messenger.Default.Register<NumberPickerApplyMessage>(this, OnMessageReceived_NumberPickerApply);
            Messenger.Default.Register<AutoSelectCloseMessage>(this, OnMessageReceived_AutoSelectClose);
            Messenger.Default.Register<CartItemsChangedMessage>(this, OnMessageReceived_CartItemsChanged);
            Messenger.Default.Register<ShortcutKeyMessage>(this, OnMessageReceived_ShortcutKey);
        }

        #endregion

        #region Commands

        private void LoadCommands()
        {
            cmdBrowse = new CustomCommand(Browse, CanAlways);
            cmdPlay = new CustomCommand(Play, CanUseAudio);
            cmdPause = new CustomCommand(Pause, CanPause);
            cmdUnPause = new CustomCommand(UnPause, CanUnPause);
            cmdStop = new CustomCommand(Stop, CanStop);
            cmdEditElapsedTime = new CustomCommand(EditElapsedTime, CanUseAudio);

            cmdJumpBack = new CustomCommand(obj => Jump(-1), CanUseAudio);
            cmdJumpAhead = new CustomCommand(obj => Jump(1), CanUseAudio);
            cmdJumpBackContinue = new CustomCommand(obj => ToggleJumper(Common.Common.Jumper.IsJumpingBack), CanUseAudio);
            cmdJumpAheadContinue = new CustomCommand(obj => ToggleJumper(Common.Common.Jumper.IsJumpingAhead), CanUseAudio);
            cmdJumpSpan = new CustomCommand(ShowNumberPicker_JumpSpan, CanAlways);

            cmdMarkIn = new CustomCommand(obj => SetMarks(elapsedTimeValue, markOut), CanUseAudio);
            cmdMarkOut = new CustomCommand(obj => SetMarks(markIn, elapsedTimeValue), CanUseAudio);
            cmdMarkClear = new CustomCommand(obj => SetMarks(0, 0), CanAlways);
            cmdEditMarkIn = new CustomCommand(obj => ShowEditTimeView("MarkInField", markIn), CanUseAudio);
            cmdEditMarkOut = new CustomCommand(obj => ShowEditTimeView("MarkOutField", markOut), CanUseAudio);
            cmdEditMarkLength = new CustomCommand(obj => ShowEditTimeView("MarkLengthField", markOut - markIn), CanUseAudio);

            cmdAudition = new CustomCommand(Audition, CanUseMarks);
            cmdQuickSave = new CustomCommand(QuickSave, CanUseMarks);
            cmdSaveToCart = new CustomCommand(SaveToCart, CanUseMarks);
            cmdViewCart = new CustomCommand(ViewCart, CanAlways);

            shortcuts = new Dictionary<string, ICommand>()
            {
                { "MarkIn", cmdMarkIn }, { "MarkOut", cmdMarkOut }, { "MarkClear", cmdMarkClear },
                { "Play", cmdPlay }, { "Stop", cmdStop }, { "Audition", cmdAudition },
                { "LeftArrow", cmdJumpBack }, { "RightArrow", cmdJumpAhead },
                { "EditMarkIn", cmdEditMarkIn }, { "EditMarkOut", cmdEditMarkOut },
                { "EditMarkLength", cmdEditMarkLength }, { "EditElapsedTime", cmdEditElapsedTime }
            };
        }

        #endregion

        private void LoadModels()
        {
            volume = config.LastUsedVolume;
            LoadAutoSelectList();
        }

        #region Commands Logic

        private bool CanAlways(object obj)
        {
            return true;
        }

        private bool CanUseAudio(object obj)
        {
            return audioInfo != null;
        }

        private bool CanPause(object obj)
        {
            return blnIsPlaying && !blnIsPaused;
        }

        private bool CanUnPause(object obj)
        {
            return blnIsPaused;
        }

        private bool CanStop(object obj)
        {
            return blnIsPlaying;
        }

        private bool CanUseMarks(object obj)
        {
            return audioInfo != null && markOut > markIn;
        }

        private void Browse(object obj)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.InitialDirectory = config.LastUsedBrowse;
            dialog.Filter = "Audio Files (*.wav;*.mp3)|*.wav;*.mp3|All Files (*.*)|*.*";
            if (dialog.ShowDialog() != true)
                return;

            config.LastUsedBrowse = Path.GetDirectoryName(dialog.FileName);
            SendConfig();

            AudioInfo browsed = new AudioInfo() { LocalFilePath = dialog.FileName, FileName = Path.GetFileName(dialog.FileName), Recorded = File.GetLastWriteTime(dialog.FileName) };
            LoadAudioInfo(browsed, false, 0);
        }

        /// <summary>
        /// At the end WaveOut would read nothing and raise no PlaybackStopped, so play from the end
        /// starts from the beginning.
        /// </summary>
        private void Play(object obj)
        {
            audioPlayer.Play(elapsedTimeValue < totalTimeValue ? elapsedTimeValue : 0);
            SetPlaying(false);
        }

        private void Pause(object obj)
        {
            blnIsPaused = audioPlayer.SetPause(true);
        }

        private void UnPause(object obj)
        {
            blnIsPaused = audioPlayer.SetPause(false);
        }

        private void Stop(object obj)
        {
            audioPlayer.Stop();
        }

        /// <summary>
        /// The timer stops an audition itself when the position reaches mark out.
        /// </summary>
        private void Audition(object obj)
        {
            audioPlayer.Audition(markIn, markOut);
            SetPlaying(true);
        }

        private void EditElapsedTime(object obj)
        {
            ShowEditTimeView("ElapsedTimeField", elapsedTimeValue);
        }

        /// <summary>
        /// One jump of JumpSpan seconds, back (-1) or ahead (1), kept within the recording.
        /// </summary>
        private void Jump(int direction)
        {
            ElapsedTimeValue = Math.Max(0, Math.Min(totalTimeValue, elapsedTimeValue + direction * jumpSpan * 1000));
        }

        /// <summary>
        /// Pressing a continue button starts jumping that way; pressing it again (its green
        /// twin) stops it.
        /// </summary>
        private void ToggleJumper(Common.Common.Jumper way)
        {
            jumper = jumper == way ? Common.Common.Jumper.IsNotJumping : way;
            jumpTimer.IsEnabled = jumper != Common.Common.Jumper.IsNotJumping;

            RaisePropertyChanged("JumpBackContinueVisibility");
            RaisePropertyChanged("JumpBackContinueGreenVisibility");
            RaisePropertyChanged("JumpAheadContinueVisibility");
            RaisePropertyChanged("JumpAheadContinueGreenVisibility");
        }

        private void ShowNumberPicker_JumpSpan(object obj)
        {
            System.Drawing.Point p = System.Windows.Forms.Control.MousePosition;
            dialogService.Init_NumberPicker(p.X + 20, p.Y - 150);

            NumberPickerMessage msg = new NumberPickerMessage("JumpSpan", "Seconds", 1, 300, 5, 1, JumpSpan);
            Messenger.Default.Send(msg);

            dialogService.ShowDialog_NumberPicker();
        }

        /// <summary>
        /// Opens EditTimeView on one time; its answer comes back tagged with the same field.
        /// </summary>
        private void ShowEditTimeView(string field, double value)
        {
            dialogService.Init_EditTimeView();

            InitializeElapsedTimePickerMessage msg = new InitializeElapsedTimePickerMessage(field, TimeSpan.FromMilliseconds(value), TimeSpan.FromMilliseconds(totalTimeValue));
            Messenger.Default.Send(msg);

            dialogService.ShowDialog_EditTimeView();
        }

        private void EditAutoSelect()
        {
            SelectedAutoSelect = null;
            dialogService.Init_EditAutoSelectView();

            EditAutoSelectOpenMessage msg = new EditAutoSelectOpenMessage(config);
            Messenger.Default.Send(msg);

            dialogService.ShowDialog_EditAutoSelectView();
        }

        /// <summary>
        /// QuickSaveCartItem saves to the chosen path, and wants ItemSaveBinFileName set.
        /// </summary>
        private void QuickSave(object obj)
        {
            CartItem cartItem = NewCartItem();
            string extension = Path.GetExtension(cartItem.ItemSaveName);

            Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
            dialog.InitialDirectory = config.LastUsedSave;
            dialog.FileName = cartItem.ItemSaveName;
            dialog.DefaultExt = extension;
            dialog.Filter = "Audio File (*" + extension + ")|*" + extension;
            // SaveFileService never overwrites, so there is nothing to confirm.
            dialog.OverwritePrompt = false;
            if (dialog.ShowDialog() != true)
                return;

            config.LastUsedSave = Path.GetDirectoryName(dialog.FileName);
            SendConfig();

            cartItem.ItemSaveBinFileName = Path.GetFileName(dialog.FileName);
            Error error = new CartServices().QuickSaveCartItem(cartItem, dialog.FileName);
            if (error != Error.NoError)
                MessageBox.Show(new ErrorService().GetError(error), "Error");
        }

        private void RunCartOption()
        {
            ICommand command = selectedCartOption == "Save to Cart" ? cmdSaveToCart : cmdViewCart;
            SelectedCartOption = null;

            if (command.CanExecute(null))
                command.Execute(null);
        }

        private void SaveToCart(object obj)
        {
            CartItems.Add(NewCartItem());
        }

        private void ViewCart(object obj)
        {
            dialogService.Init_CartView();

            CartViewOpenMessage msg = new CartViewOpenMessage(CartItems);
            Messenger.Default.Send(msg);

            dialogService.ShowDialog_CartView();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Loads a recording into the player and draws its waveform; a file that does not load
        /// leaves nothing loaded and clears the waveform.
        /// </summary>
        private void LoadAudioInfo(AudioInfo info, bool playWhenReady, long startPosition)
        {
            // Loading stops what plays; the timer must not read the new reader before Play.
            SetStopped();

            if (audioPlayer.LoadAudio(info) != Error.NoError)
            {
                audioInfo = null;
                SetElapsed(0);
                TotalTimeValue = 0;
                RaiseAudioInfoChanged();
                Messenger.Default.Send(new ClearWaveformMessage());
                return;
            }

            // A browsed file has no server duration; the player's length of it stands in.
            if (info.Duration == TimeSpan.Zero)
                info.Duration = audioPlayer.GetTotalTime();
            audioInfo = info;
            audioPlayer.SetVolume(volume);
            TotalTimeValue = audioPlayer.GetTotalTimeValue();
            SetElapsed(startPosition);
            SetMarks(0, 0);
            RaiseAudioInfoChanged();
            Messenger.Default.Send(new DrawNewWaveformMessage(info));

            if (playWhenReady)
                Play(null);
        }

        private void RaiseAudioInfoChanged()
        {
            RaisePropertyChanged("NowPlaying");
            RaisePropertyChanged("Recorded");
            RaisePropertyChanged("Duration");
        }

        private void SetElapsed(double value)
        {
            elapsedTimeValue = value;
            RaisePropertyChanged("ElapsedTimeValue");
            RaisePropertyChanged("ElapsedTime");
        }

        private void SetMarks(double newMarkIn, double newMarkOut)
        {
            markIn = newMarkIn;
            markOut = newMarkOut;
            RaisePropertyChanged("MarkIn");
            RaisePropertyChanged("MarkOut");
            RaisePropertyChanged("MarkLength");
        }

        private void SetPlaying(bool audition)
        {
            blnIsPlaying = true;
            blnIsPaused = false;
            blnIsAudition = audition;
            positionTimer.Start();
        }

        private void SetStopped()
        {
            blnIsPlaying = false;
            blnIsPaused = false;
            blnIsAudition = false;
            positionTimer.Stop();
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// An item of the marked part of the loaded recording. ItemSaveName keeps the file's
        /// extension, which SaveItemsInCart cuts off as its last four characters.
        /// </summary>
        private CartItem NewCartItem()
        {
            CartItem cartItem = new CartItem();
            cartItem.ItemDisplayName = Path.GetFileNameWithoutExtension(audioInfo.FileName);
            cartItem.ItemSaveName = cartItem.ItemDisplayName + Path.GetExtension(audioInfo.LocalFilePath);
            cartItem.CartItemSegmentInfo.Add(new CartItemSegmentInfo() { ItemLocation = audioInfo.LocalFilePath, ElapsedTimeValue_MarkIn = markIn, ElapsedTimeValue_MarkOut = markOut });
            return cartItem;
        }

        /// <summary>
        /// The presets of the config, and last the entry that opens EditAutoSelectView.
        /// </summary>
        private void LoadAutoSelectList()
        {
            ObservableCollection<AutoSelect> list = new AutoSelectService().GetAutoSelectFromConfig(config);
            list.Add(autoSelectEdit);
            AutoSelectList = list;
        }

        private void SendConfig()
        {
            Messenger.Default.Send(new UpdateConfigMessage(config, "Transport"));
        }

        private string FormatTime(double milliseconds)
        {
            return TimeSpan.FromMilliseconds(milliseconds).ToString(@"hh\:mm\:ss\.fff");
        }

        #endregion

        #region Timer

        /// <summary>
        /// Follows the player while it plays, and ends an audition at mark out.
        /// </summary>
        private void OnTimerTick_Position(object sender, EventArgs e)
        {
            SetElapsed(audioPlayer.GetElapsedTime().TotalMilliseconds);

            if (blnIsAudition && elapsedTimeValue >= markOut)
            {
                blnIsAudition = false;
                audioPlayer.Stop();
            }
        }

        #endregion

        #region Messages Received

        private void OnMessageReceived_DownloadProgress(DownloadProgressMessage obj)
        {
            DownloadProgress = obj.Percent;
        }

        private void OnMessageReceived_DownloadStarted(DownloadStartedMessage obj)
        {
            downloadingAudioInfo = obj.AudioInfo;
        }

        /// <summary>
        /// A download that did not complete leaves the loaded recording as it is.
        /// </summary>
        private void OnMessageReceived_ReadyToPlay(DownloadProgressReadyToPlayMessage obj)
        {
            if (obj.ReadyToPlay)
                LoadAudioInfo(downloadingAudioInfo, obj.PlayWhenReady, obj.StartPosition);
            else
                MessageBox.Show("The recording could not be downloaded.", "Error");
        }

        private void OnMessageReceived_AudioStopped(AudioStoppedMessage obj)
        {
            SetStopped();
        }

        /// <summary>
        /// The answer of EditTimeView, for the field it was opened on.
        /// </summary>
        private void OnMessageReceived_ElapsedTimePickerChanged(ElapsedTimePickerChangedMessage obj)
        {
            double value = obj.ElapsedTime.TotalMilliseconds;

            if (obj.Field == "ElapsedTimeField")
                ElapsedTimeValue = value;
            if (obj.Field == "MarkInField")
                SetMarks(value, markOut);
            if (obj.Field == "MarkOutField")
                SetMarks(markIn, value);
            if (obj.Field == "MarkLengthField")
                SetMarks(markIn, markIn + value);

            dialogService.CloseDialog_EditTimeView();
        }

        private void OnMessageReceived_NumberPickerApply(NumberPickerApplyMessage obj)
        {
            if (obj.Parameter != "JumpSpan")
                return;

            JumpSpan = obj.Value;
            dialogService.CloseDialog_NumberPicker();
        }

        private void OnMessageReceived_AutoSelectClose(AutoSelectCloseMessage obj)
        {
            dialogService.CloseDialog_EditAutoSelectView();

            if (!obj.Saved)
                return;

            config.AutoSelect = obj.AutoSelect;
            LoadAutoSelectList();
            SendConfig();
        }

        /// <summary>
        /// A list replaces the cart; null is only a tick of SelectedToMerge.
        /// </summary>
        private void OnMessageReceived_CartItemsChanged(CartItemsChangedMessage obj)
        {
            if (obj.CartItems != null)
                CartItems = obj.CartItems;
        }

        /// <summary>
        /// Each key runs what its button runs, within the same guard.
        /// </summary>
        private void OnMessageReceived_ShortcutKey(ShortcutKeyMessage obj)
        {
            ICommand command;

            if (obj.Key == "TogglePause")
                command = blnIsPaused ? cmdUnPause : cmdPause;
            else if (!shortcuts.TryGetValue(obj.Key, out command))
                return;

            if (command.CanExecute(null))
                command.Execute(null);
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
