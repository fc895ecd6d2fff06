/*
 * Defines the message classes that view models and services pass through the MvvmLight messenger,
 * grouped by feature into namespaces. Each is a small immutable carrier whose properties are set
 * once by its constructor behind private setters, while the empty classes signal an event by their
 * type alone. Receivers tell messages apart by class, and some also by a string that the sender
 * sets and the receiver compares, such as Sender, Field or Parameter.
 */
using Models;
using TelreTor.EWServices;

namespace TelreTor.Messages
{
    /// <summary>
    /// A keyboard shortcut from the main window, named by the string that MainWindowViewModel sends.
    /// </summary>
    public class ShortcutKeyMessage
    {
        /// <summary>
        /// Key is compared as a plain string, so sender and receivers must spell each shortcut name
        /// the same way.
        /// </summary>
        public string Key { get; private set; }
        public ShortcutKeyMessage(string key) { Key = key; }
    }

    /// <summary>
    /// A view's part of the config; Sender ("Selector", "Transport" or "Cart") says which part.
    /// </summary>
    public class UpdateConfigMessage
    {
        /// <summary>
        /// The whole Config travels; Sender tells the receiver which group of its fields (the
        /// Selector, Transport or Cart group in Config) this view filled in.
        /// </summary>
        public Config Config { get; private set; }
        public string Sender { get; private set; }
        public UpdateConfigMessage(Config config, string sender) { Config = config; Sender = sender; }
    }

    public class CloseWindowMessage
    {
        public string Window { get; private set; }
        public CloseWindowMessage(string window) { Window = window; }
    }

    public class AudioStoppedMessage
    {
        public bool Stopped { get; private set; }
        public AudioStoppedMessage(bool stopped) { Stopped = stopped; }
    }

    /// <summary>
    /// The answer of ServerInfoService.GetServerInfo; Error holds the failure's text, or "".
    /// </summary>
    public class ServerInfoUpdateMessage
    {
        public ServerInfo ServerInfo { get; private set; }
        public string Error { get; private set; }
        public ServerInfoUpdateMessage(ServerInfo serverInfo, string error) { ServerInfo = serverInfo; Error = error; }
    }
}

namespace TelreTor.Messages.ConnectionMessages
{
    public class ConnectionStatusMessage
    {
        public bool Connected { get; private set; }
        /// <summary>
        /// Only the flag is carried; no server or error text comes with it.
        /// </summary>
        public ConnectionStatusMessage(bool connected) { Connected = connected; }
    }
}

namespace CalneVelConnectionDialog.Messages
{
    /// <summary>
    /// Sent when the connections dialog has saved the connections.
    /// </summary>
    public class ConnectionChangedMessage
    {
    }
}

namespace TelreTor.Messages.WaveForm
{
    public class DrawNewWaveformMessage
    {
        /// <summary>
        /// The recording is named by its AudioInfo, which holds its LocalFilePath, while
        /// ClearWaveformMessage carries nothing and signals by its type alone.
        /// </summary>
        public AudioInfo AudioInfo { get; private set; }
        public DrawNewWaveformMessage(AudioInfo audioInfo) { AudioInfo = audioInfo; }
    }

    public class ClearWaveformMessage
    {
    }

    public class CancelDrawNewWaveformMessage
    {
        public bool Cancel { get; private set; }
        public CancelDrawNewWaveformMessage(bool cancel) { Cancel = cancel; }
    }
}

namespace TelreTor.Messages.MailMessages
{
    public class MailInfoChangedMessage
    {
        /// <summary>
        /// The whole MailInfo object is sent, not only the field that changed.
        /// </summary>
        public MailInfo MailInfo { get; private set; }
        public MailInfoChangedMessage(MailInfo mailInfo) { MailInfo = mailInfo; }
    }
}

namespace TelreTor.Messages.AutoSelectMessages
{
    using System.Collections.ObjectModel;

    public class EditAutoSelectOpenMessage
    {
        /// <summary>
        /// The editor receives the whole Config, which holds the AutoSelect list that
        /// AutoSelectCloseMessage later sends back.
        /// </summary>
        public Config Config { get; private set; }
        public EditAutoSelectOpenMessage(Config config) { Config = config; }
    }

    /// <summary>
    /// Saved is false for Cancel; AutoSelect is the edited list either way.
    /// </summary>
    public class AutoSelectCloseMessage
    {
        public bool Saved { get; private set; }
        public ObservableCollection<AutoSelect> AutoSelect { get; private set; }
        public AutoSelectCloseMessage(bool saved, ObservableCollection<AutoSelect> autoSelect) { Saved = saved; AutoSelect = autoSelect; }
    }
}

namespace TelreTor.Messages.NumberPicker
{
    public class NumberPickerMessage
    {
        /// <summary>
        /// Parameter names the setting being picked; NumberPickerApplyMessage carries the same
        /// string back with the chosen Value, so the receiver can tell which setting to apply it
        /// to.
        /// </summary>
        public string Parameter { get; private set; }
        public string Units { get; private set; }
        public int Min { get; private set; }
        public int Max { get; private set; }
        public int LargeChange { get; private set; }
        public int SmallChange { get; private set; }
        public int Value { get; private set; }

        /// <summary>
        /// Five int parameters follow one another, so swapping any two is still accepted without
        /// complaint; callers must pass min, max, large step, small step and value in this order.
        /// </summary>
        public NumberPickerMessage(string parameter, string units, int min, int max, int largeChange, int smallChange, int value)
        {
            Parameter = parameter;
            Units = units;
            Min = min;
            Max = max;
            LargeChange = largeChange;
            SmallChange = smallChange;
            Value = value;
        }
    }

    public class NumberPickerApplyMessage
    {
        public string Parameter { get; private set; }
        public int Value { get; private set; }
        /// <summary>
        /// Parameter is the string from the NumberPickerMessage that opened the picker, passed back
        /// unchanged.
        /// </summary>
        public NumberPickerApplyMessage(string parameter, int value) { Parameter = parameter; Value = value; }
    }
}

namespace TelreTor.Messages.ElapsedTimePickerMessages
{
    using System;

    /// <summary>
    /// Field is "ElapsedTimeField", "MarkInField" or "MarkOutField"; the answer carries it back.
    /// </summary>
    public class InitializeElapsedTimePickerMessage
    {
        public string Field { get; private set; }
        public TimeSpan ElapsedTime { get; private set; }
        public TimeSpan TotalTime { get; private set; }
        public InitializeElapsedTimePickerMessage(string field, TimeSpan elapsedTime, TimeSpan totalTime) { Field = field; ElapsedTime = elapsedTime; TotalTime = totalTime; }
    }

    public class ElapsedTimePickerChangedMessage
    {
        /// <summary>
        /// Only the chosen time and the Field string from the opening message come back; TotalTime
        /// is not returned.
        /// </summary>
        public TimeSpan ElapsedTime { get; private set; }
        public string Field { get; private set; }
        public ElapsedTimePickerChangedMessage(TimeSpan elapsedTime, string field) { ElapsedTime = elapsedTime; Field = field; }
    }
}

namespace TelreTor.Messages.Search
{
    using System;
    using System.Collections.ObjectModel;

    public class SearchWindowInitMessage
    {
        /// <summary>
        /// Connection rides along because neither SourceInfo nor LogItem holds a server address;
        /// From and To are the starting search span and SelectedSourceInfo the station to
        /// preselect.
        /// </summary>
        public Connection Connection { get; private set; }
        public ObservableCollection<SourceInfo> SourceInfo { get; private set; }
        public DateTime From { get; private set; }
        public DateTime To { get; private set; }
        public SourceInfo SelectedSourceInfo { get; private set; }

        public SearchWindowInitMessage(Connection connection, ObservableCollection<SourceInfo> sourceInfo, DateTime from, DateTime to, SourceInfo selectedSourceInfo)
        {
            Connection = connection;
            SourceInfo = sourceInfo;
            From = from;
            To = to;
            SelectedSourceInfo = selectedSourceInfo;
        }
    }

    public class SearchItemSelectedMessage
    {
        /// <summary>
        /// A LogItem holds a SourceID and a DateTimeStamp but no server, so the Connection is sent
        /// with it to say where to look the recording up.
        /// </summary>
        public Connection Connection { get; private set; }
        public LogItem LogItem { get; private set; }
        public SearchItemSelectedMessage(Connection connection, LogItem logItem) { Connection = connection; LogItem = logItem; }
    }
}

namespace TelreTor.Messages.Cart
{
    using System.Collections.ObjectModel;
    using TelreTor.Models;

    public class CartViewOpenMessage
    {
        /// <summary>
        /// The message keeps whatever collection the sender passes; it makes no copy.
        /// </summary>
        public ObservableCollection<CartItem> CartItems { get; private set; }
        public CartViewOpenMessage(ObservableCollection<CartItem> cartItems) { CartItems = cartItems; }
    }

    /// <summary>
    /// The cart after a merge or removal. A tick of SelectedToMerge sends it with no list (null):
    /// the items stay, only their count of ticks changed.
    /// </summary>
    public class CartItemsChangedMessage
    {
        /// <summary>
        /// Receivers must check for null before using CartItems, since a merge tick sends none.
        /// </summary>
        public ObservableCollection<CartItem> CartItems { get; private set; }
        public CartItemsChangedMessage(ObservableCollection<CartItem> cartItems) { CartItems = cartItems; }
    }

    public class CheckoutCompleteMessage
    {
        public bool Complete { get; private set; }
        public CheckoutCompleteMessage(bool complete) { Complete = complete; }
    }

    public class CartItemsToCheckoutMessage
    {
        public ObservableCollection<CartItem> CartItems { get; private set; }
        public CartItemsToCheckoutMessage(ObservableCollection<CartItem> cartItems) { CartItems = cartItems; }
    }
}

namespace TelreTor.Messages.FileIOMessages
{
    public class SaveFolderBrowserDialogResultMessage
    {
        public bool OK { get; private set; }
        public string SaveFolder { get; private set; }
        public SaveFolderBrowserDialogResultMessage(bool ok, string saveFolder) { OK = ok; SaveFolder = saveFolder; }
    }
}

namespace TelreTor.Messages.DownloadManager
{
    public class DownloadProgressMessage
    {
        /// <summary>
        /// The constructor accepts any int; nothing here keeps Percent within 0 to 100.
        /// </summary>
        public int Percent { get; private set; }
        public DownloadProgressMessage(int percent) { Percent = percent; }
    }

    public class DownloadProgressCompletedMessage
    {
        public bool Completed { get; private set; }
        public DownloadProgressCompletedMessage(bool completed) { Completed = completed; }
    }

    /// <summary>
    /// StartPosition is in milliseconds from the start of the downloaded recording, as
    /// AudioPlaybackManagerService.Play takes it.
    /// </summary>
    public class DownloadProgressReadyToPlayMessage
    {
        public bool ReadyToPlay { get; private set; }
        /// <summary>
        /// The two flags are independent: a recording can be reported ready while PlayWhenReady is
        /// false.
        /// </summary>
        public bool PlayWhenReady { get; private set; }
        public long StartPosition { get; private set; }
        public DownloadProgressReadyToPlayMessage(bool readyToPlay, bool playWhenReady, long startPosition) { ReadyToPlay = readyToPlay; PlayWhenReady = playWhenReady; StartPosition = startPosition; }
    }

    /// <summary>
    /// Sent by the selector when a download starts: the recording that the ready-to-play message
    /// that follows is about.
    /// </summary>
    public class DownloadStartedMessage
    {
        public AudioInfo AudioInfo { get; private set; }
        public DownloadStartedMessage(AudioInfo audioInfo) { AudioInfo = audioInfo; }
    }
}
