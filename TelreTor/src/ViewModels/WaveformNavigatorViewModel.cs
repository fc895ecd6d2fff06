/*
 * Holds the waveform shown in the navigator and updates it from messages. A draw request clears
 * the display, renders the new audio's waveform on a pool thread and shows it. A clear request
 * blanks it, and a cancel request is passed on to WaveformService. A counter shared by the draw
 * and clear handlers lets only the latest request take effect, so a slow render never overwrites a
 * newer waveform or a cleared display.
 */
using TelreTor.Messages.WaveForm;
using TelreTor.Services;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Models;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace TelreTor.ViewModels
{
    public class WaveformNavigatorViewModel : INotifyPropertyChanged
    {

        #region Global Objects

        GalaSoft.MvvmLight.Messaging.Messenger messenger;
        WaveformService waveformService;
        /// <summary>
        /// Counts the draw and clear messages; a render shows only while no later one came.
        /// </summary>
        int drawNumber = 0;

        #endregion

        #region Constructors

        public WaveformNavigatorViewModel()
        {
            LoadServices();
            LoadModels();
        }

        #endregion

        #region Load Services and Models

        private void LoadServices()
        {
            //Register this ViewModel to receive messages
            messenger = new Messenger();
            Messenger.Default.Register<DrawNewWaveformMessage>(this, OnMessageReceived_DrawNewWaveform);
            Messenger.Default.Register<ClearWaveformMessage>(this, OnMessageReceived_ClearWaveform);
            Messenger.Default.Register<CancelDrawNewWaveformMessage>(this, OnMessageReceived_CancelDrawNewWaveform);

            waveformService = new WaveformService();
        }

        private void LoadModels()
        {
            _waveformInfo = new WaveformInfo();
        }

        #endregion

        #region Bindable Properties

        private WaveformInfo _waveformInfo;
        public WaveformInfo WaveformInfo
        {
            get
            {
                return _waveformInfo;
            }

            set
            {
                _waveformInfo = value;
                RaisePropertyChanged("WaveformInfo");
            }
        }

        #endregion

        #region Message Handlers

        private async void OnMessageReceived_DrawNewWaveform(DrawNewWaveformMessage obj)
        {
            // Takes this request's number before awaiting. For example, a draw gets 1 and a clear
            // then makes the counter 2, so when draw 1's render finishes, 1 ≠ 2 and its result is
            // dropped.
            int draw = ++drawNumber;
            // Blanks the display at once so the old waveform is not shown while the new one
            // renders.
            WaveformInfo = new WaveformInfo();
            WaveformInfo waveformInfo = await Task.Run(() => waveformService.RenderWaveform_Polyline(obj.AudioInfo));
            if (draw == drawNumber) WaveformInfo = waveformInfo;
        }

        private void OnMessageReceived_CancelDrawNewWaveform(CancelDrawNewWaveformMessage obj)
        {
            waveformService.CancelDrawingWaveform();
        }

        private void OnMessageReceived_ClearWaveform(ClearWaveformMessage obj)
        {
            // Bumping the counter invalidates any render still in progress, so its result cannot
            // reappear after the clear.
            drawNumber++;
            WaveformInfo = new WaveformInfo();
        }

        #endregion

        #region Property Changed Events

        // ====================================================================
        // PropertyChanged handlers
        // ====================================================================     
        // Create the RaisePropertyChanged method to raise the event
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event on whatever thread sets the property; WaveformInfo is set from the
        /// message handlers, including after the render's await.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            // take a copy to prevent thread issues
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }

}
