/*
 * Backs the search window. It receives the connection, sources and date range in a
 * SearchWindowInitMessage, lets the user choose a search type and criteria, runs the search
 * through LogItemSearchService and lists the results. Commands are created before the message
 * handler is registered. Because the criteria setters refresh the search command's CanExecute, the
 * commands must exist before any of those setters run. Selecting a result or closing the window is
 * passed on to other view models through the default Messenger rather than handled here.
 */
using TelreTor.EWServices;
using TelreTor.Messages;
using TelreTor.Messages.Search;
using TelreTor.Services;
using TelreTor.Services.EWServerServices;
using static DORLERO.Enums;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace TelreTor.ViewModels.Search
{
    using Models = global::Models;

    public class SearchViewModel : ViewModelBase
    {

        #region Global Objects

        /// <summary>
        /// Filled in by the init message handler and passed along with each search and each
        /// selection message.
        /// </summary>
        public Models.Connection Connection;

        #endregion

        #region Constructors

        /// <summary>
        /// LoadCommands must run first, because the property setters raise CanExecuteChanged on
        /// InitiateSearchCommand and would fail on a null command.
        /// </summary>
        public SearchViewModel()
        {
            LoadCommands();
            LoadServices();
        }

        #endregion

        #region Bindable Commands

        public RelayCommand InitiateSearchCommand { get; set; }
        public RelayCommand CloseSearchWindowCommand { get; set; }
        public RelayCommand ClearSearchWindowCommand { get; set; }
        public RelayCommand LoadWindowCommand { get; set; }
        public RelayCommand<object> SearchItemsSelectedCommand { get; set; }

        #endregion

        #region Bindable Properties

        private ObservableCollection<SourceInfo> sourceInfo = new ObservableCollection<SourceInfo>();
        public ObservableCollection<SourceInfo> SourceInfo
        {
            get { return sourceInfo; }
            set { sourceInfo = value; RaisePropertyChanged(() => SourceInfo); }
        }

        /// <summary>
        /// Starts as an empty SourceInfo, so a search run before any source is chosen uses that
        /// object's default SourceID.
        /// </summary>
        private SourceInfo selectedSourceInfo = new SourceInfo();
        public SourceInfo SelectedSourceInfo
        {
            get { return selectedSourceInfo; }
            set { selectedSourceInfo = value; RaisePropertyChanged(() => SelectedSourceInfo); }
        }

        private ObservableCollection<LogItem> logItems = new ObservableCollection<LogItem>();
        public ObservableCollection<LogItem> LogItems
        {
            get { return logItems; }
            set { logItems = value; RaisePropertyChanged(() => LogItems); }
        }

        private LogItem selectedLogItem = new LogItem();
        public LogItem SelectedLogItem
        {
            get { return selectedLogItem; }
            set { selectedLogItem = value; RaisePropertyChanged(() => SelectedLogItem); }
        }

        private DateTime from = DateTime.Now;
        public DateTime From
        {
            get { return from; }
            set { from = value; RaisePropertyChanged(() => From); }
        }

        private DateTime to = DateTime.Now;
        public DateTime To
        {
            get { return to; }
            set { to = value; RaisePropertyChanged(() => To); }
        }

        private string sourceName = "";
        public string SourceName
        {
            get { return sourceName; }
            set { sourceName = value; RaisePropertyChanged(() => SourceName); }
        }

        private SEARCH_TYPE selectedSearchType = SEARCH_TYPE.TITLE;
        public SEARCH_TYPE SelectedSearchType
        {
            get { return selectedSearchType; }
            // Changing the search type, title, artist or cart re-evaluates whether
            // InitiateSearchCommand may run, so bound buttons update.
            set { selectedSearchType = value; RaisePropertyChanged(() => SelectedSearchType); InitiateSearchCommand.RaiseCanExecuteChanged(); }
        }

        private string title = "";
        public string Title
        {
            get { return title; }
            set { title = value; RaisePropertyChanged(() => Title); InitiateSearchCommand.RaiseCanExecuteChanged(); }
        }

        private string artist = "";
        public string Artist
        {
            get { return artist; }
            set { artist = value; RaisePropertyChanged(() => Artist); InitiateSearchCommand.RaiseCanExecuteChanged(); }
        }

        private string cart = "";
        public string Cart
        {
            get { return cart; }
            set { cart = value; RaisePropertyChanged(() => Cart); InitiateSearchCommand.RaiseCanExecuteChanged(); }
        }

        /// <summary>
        /// Cut and Exact feed the search but, unlike the fields above, do not refresh the search
        /// command's CanExecute.
        /// </summary>
        private string cut = "";
        public string Cut
        {
            get { return cut; }
            set { cut = value; RaisePropertyChanged(() => Cut); }
        }

        private bool exact = false;
        public bool Exact
        {
            get { return exact; }
            set { exact = value; RaisePropertyChanged(() => Exact); }
        }

        private string resultsMessage = "";
        public string ResultsMessage
        {
            get { return resultsMessage; }
            set { resultsMessage = value; RaisePropertyChanged(() => ResultsMessage); }
        }

        #endregion

        #region Bind Commands

        /// <summary>
        /// The Clear command depends on CanClearSearchWindow, which InitiateSearch and
        /// ClearSearchWindow re-query after changing the list.
        /// </summary>
        private void LoadCommands()
        {
            //Searching
            InitiateSearchCommand = new RelayCommand(() => InitiateSearch(), () => CanInitiateSearch());
            CloseSearchWindowCommand = new RelayCommand(() => CloseSearchWindow());
            ClearSearchWindowCommand = new RelayCommand(() => ClearSearchWindow(), () => CanClearSearchWindow());
            LoadWindowCommand = new RelayCommand(() => OnCommandReceived_LoadWindow());

            //Search Grid Selection Changed
            SearchItemsSelectedCommand = new RelayCommand<Object>((selectedItem) => OnCommandReceived_SearchItemsSelected(selectedItem));
        }

        /// <summary>
        /// The grid passes its selected row and it is cast to LogItem, so a null selection is sent
        /// as null and any other type throws.
        /// </summary>
        private void OnCommandReceived_SearchItemsSelected(Object selectedItem)
        {
            SearchItemSelectedMessage mssg = new SearchItemSelectedMessage(Connection ,(LogItem)selectedItem);
            Messenger.Default.Send<SearchItemSelectedMessage>(mssg);
        }

        private void LoadServices()
        {
            //Register this ViewModel to handle messages
            Messenger.Default.Register<SearchWindowInitMessage>(this, OnMessageReceived_InitSearchWindow);
        }
        #endregion

        #region  Perform Command Actions

        //Initiate Search...............................
        private bool CanInitiateSearch()
        {
            // Allows a search for five types (TITLE, TITLE_LIKE, TITLE_ARTIST, TITLE_ARTIST_LIKE
            // and CART) whatever the text fields hold; any other SEARCH_TYPE value disables the
            // command.
            if (SelectedSearchType == SEARCH_TYPE.TITLE)
            {
                return true;
            }

            if (SelectedSearchType == SEARCH_TYPE.TITLE_LIKE)
            {
                return true;
            }

            if (SelectedSearchType == SEARCH_TYPE.TITLE_ARTIST || SelectedSearchType == SEARCH_TYPE.TITLE_ARTIST_LIKE)
            {
                return true;
            }

            if (SelectedSearchType == SEARCH_TYPE.CART)
            {
                return true;
            }

            return false;
        }

        private void InitiateSearch()
        {
            LogItemSearchService logItemSearchService = new LogItemSearchService();

            // Runs synchronously on the calling thread, so the window waits for the service to
            // return; the results are first copied into a new collection.
            ObservableCollection<LogItem> lstLogItemResults = new ObservableCollection<LogItem>(logItemSearchService.InitiateSearch(Connection, SelectedSearchType, From, To, SelectedSourceInfo.SourceID, Title, Artist, Cart, Cut, Exact));

            // Results are appended to the current list rather than replacing it, so repeated
            // searches accumulate until the window is cleared.
            foreach (LogItem item in lstLogItemResults)
            {
                LogItems.Add(item);
            }

            // Reflects only this search, so a search with no hits shows the message even while
            // earlier results are still listed.
            ResultsMessage = lstLogItemResults.Count == 0 ? "No Search Items Found" : "";

            //Enable Clear buttons
            ClearSearchWindowCommand.RaiseCanExecuteChanged();
        }

        //Clear Search Window...............................
        private bool CanClearSearchWindow()
        {
            // Clearing is allowed only while results are listed.
            if (LogItems.Count > 0) return true;
            return false;
        }

        private void ClearSearchWindow()
        {
            // A new collection is assigned instead of clearing the old one, so the setter raises
            // PropertyChanged and the grid rebinds to the empty list.
            LogItems = new ObservableCollection<LogItem>();
            ResultsMessage = "";
            ClearSearchWindowCommand.RaiseCanExecuteChanged();
        }


        private void CloseSearchWindow()
        {
            // The window is named by the key string carried in the message; this view model does
            // not close it itself.
            CloseWindowMessage mssg = new CloseWindowMessage("SearchWindow");
            Messenger.Default.Send<CloseWindowMessage>(mssg);
        }

        //Window load...............................
        private void OnCommandReceived_LoadWindow()
        {

        }

        #endregion

        #region Message Handlers

        private void OnMessageReceived_InitSearchWindow(SearchWindowInitMessage obj)
        {
            Connection = obj.Connection;
            SourceInfo = obj.SourceInfo;
            From = obj.From;
            To = obj.To;
            // Assigns the backing field directly, so no PropertyChanged is raised for
            // SelectedSourceInfo. The other values go through their setters and do notify.
            selectedSourceInfo = obj.SelectedSourceInfo;
        }

        #endregion

    }
}
