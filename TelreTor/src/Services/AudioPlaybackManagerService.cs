using GalaSoft.MvvmLight.Messaging;
using NAudio.Wave;
using System;
using System.Linq;

namespace TelreTor.Services
{
    /// <summary>
    /// Wraps one NAudio WaveOut and AudioFileReader at a time. Play or Audition on a live player
    /// stops it, and the PlaybackStopped handler disposes it and starts again from the new
    /// position.
    /// </summary>
    public class AudioPlaybackManagerService
    {
        #region Global Objects

        AudioFileReader audioFileReader;
        WaveOut waveOut;

        //Manage the state of the player
        bool blnPlayerIsDisposed = true;
        /// <summary>
        /// When true, the next PlaybackStopped is a stop made in order to restart, not a natural
        /// end.
        /// </summary>
        bool blnPendingRestart = false;

        //Holds Audio Play positions
        bool blnIsAudition = false;
        Double ElapsedTimePosition = 0;
        Double ElapsedTimePosition_MarkIn = 0;
        Double ElapsedTimePosition_MarkOut = 0;

        //View to the AudioInfo passed to LoadAudio method
        EWServices.AudioInfo AudioInfo = new EWServices.AudioInfo();

        #endregion

        #region Service Constructor

        public AudioPlaybackManagerService()
        {
        }

        public Common.EW_Error.Error LoadAudio(EWServices.AudioInfo audioInfo)
        {
            AudioInfo = audioInfo;

            // Clearing the flag after Stop makes the resulting PlaybackStopped count as a plain
            // stop, not a restart.
            if (!blnPlayerIsDisposed)
            {
                Stop();
                blnPendingRestart = false;
            }

            // The previous reader is let go, so its file is no longer held open.
            if (audioFileReader != null) audioFileReader.Dispose();
            try
            {
                // Opening here checks that the file can be read. Play and Audition open it again
                // with their own instances, after letting this one go.
                audioFileReader = new AudioFileReader(audioInfo.LocalFilePath);
                waveOut = new WaveOut();
            }
            catch
            {
                string strMessage = "There was an error opening the audio file.\nThe file may not be a valid audio file or it may be in use by the another process.";
                System.Windows.MessageBox.Show(strMessage, "Error");
                return Common.EW_Error.Error.Audio_UnableToLoadFile;
            }
            return Common.EW_Error.Error.NoError;
        }

        #endregion

        #region Playback Methods

        public void Play(Double elapsedTimePosition)
        {
            if (AudioInfo == null) return;
            if (AudioInfo.LocalFilePath == null) return;

            //Manage for Play vs Audition
            blnIsAudition = false;
            //Take a copy of the ElapsedTime for playback restarting
            ElapsedTimePosition = elapsedTimePosition;

            // A live player is never reused. Stopping it lets onEvent_PlayStopped dispose it and
            // call Play again with the stored position.
            if (!blnPlayerIsDisposed)
            {
                //Dispose player and restart
                blnPendingRestart = true;
                this.Stop();
            }
            else
            {
                //Player is already disposed, stop restart mechanics
                blnPendingRestart = false;
                waveOut = new WaveOut();
                waveOut.PlaybackStopped += new EventHandler<StoppedEventArgs>(onEvent_PlayStopped);

                if (audioFileReader != null) audioFileReader.Dispose();
                audioFileReader = new AudioFileReader(AudioInfo.LocalFilePath);
                // Positions are in milliseconds, so 90000 starts playback at 1:30.
                audioFileReader.CurrentTime = TimeSpan.FromMilliseconds(elapsedTimePosition);

                waveOut.Init(audioFileReader);
                // This is set before Play so that any later call goes through the restart path.
                blnPlayerIsDisposed = false;
                waveOut.Play();
            }
        }

        /// <summary>
        /// Uses the same restart mechanics as Play and starts at MarkIn. MarkOut is only stored.
        /// </summary>
        public void Audition(Double elapsedTimePosition_MarkIn, Double elapsedTimePosition_MarkOut)
        {
            blnIsAudition = true;
            //Take a copy of the ElapsedTimes for playback restarting
            ElapsedTimePosition_MarkIn = elapsedTimePosition_MarkIn;
            ElapsedTimePosition_MarkOut = elapsedTimePosition_MarkOut;

            if (!blnPlayerIsDisposed)
            {
                //Dispose player and restart
                blnPendingRestart = true;
                this.Stop();
            }
            else
            {
                //Player is already disposed, stop restart mechanics
                blnPendingRestart = false;
                waveOut = new WaveOut();
                waveOut.PlaybackStopped += new EventHandler<StoppedEventArgs>(onEvent_PlayStopped);

                if (audioFileReader != null) audioFileReader.Dispose();
                audioFileReader = new AudioFileReader(AudioInfo.LocalFilePath);
                audioFileReader.CurrentTime = TimeSpan.FromMilliseconds(elapsedTimePosition_MarkIn);

                waveOut.Init(audioFileReader);
                blnPlayerIsDisposed = false;
                waveOut.Play();
            }
        }

        public void Stop()
        {
            // WaveOut.Stop raises PlaybackStopped, and the reader and player are disposed in that
            // handler.
            if (waveOut != null) waveOut.Stop();
        }

        /// <summary>
        /// Returns true only when this call paused playback. A resume and a no-op both return
        /// false. waveOut must already exist.
        /// </summary>
        public bool SetPause(bool setPause)
        {
            if (setPause)
            {
                if (waveOut.PlaybackState == PlaybackState.Playing)
                {
                    waveOut.Pause();
                    return true;
                }
            }
            else
            {
                if (waveOut.PlaybackState == PlaybackState.Paused)
                {
                    waveOut.Resume();
                    return false;
                }
            }

            return false;
        }

        public TimeSpan GetElapsedTime()
        {
            // Any exception, including having no reader yet, reports zero elapsed time.
            try
            {
                return audioFileReader.CurrentTime;
            }
            catch
            {
                return TimeSpan.FromMilliseconds(0);
            }
        }

        public long GetElapsedPosition()
        {
            try
            {
                return audioFileReader.Position;
            }
            catch
            {
                return 0;
            }
        }

        public TimeSpan GetTotalTime()
        {
            if (audioFileReader == null) return TimeSpan.FromMilliseconds(0);
            return audioFileReader.TotalTime;
        }

        public long GetTotalLength()
        {
            if (audioFileReader == null) return 0;
            return audioFileReader.Length;
        }

        public int GetBytesPerSecond()
        {
            if (audioFileReader == null) return 0;
            Double TotalTime = audioFileReader.TotalTime.TotalMilliseconds;
            Double TotalLength = audioFileReader.Length;
            // For example, 10,584,000 bytes over 60,000 ms gives 176,400 bytes per second.
            return (int)(TotalLength * 1000 / TotalTime);
        }

        public Double GetTotalTimeValue()
        {
            if (audioFileReader == null) return 0;
            return audioFileReader.TotalTime.TotalMilliseconds;
        }

        public void RepositionAudio(Double Value)
        {
            try
            {
                // Errors are swallowed, so with no open reader this call does nothing.
                audioFileReader.CurrentTime = TimeSpan.FromMilliseconds(Value);
            }
            catch
            {
                //Ignore errors...
            }
        }

        public void SetVolume(Double Value)
        {
            // NAudio WaveOut volume runs from 0.0 to 1.0.
            if (waveOut != null) waveOut.Volume = (float)Value;
        }

        public Double GetVolume()
        {
            if (waveOut != null) return waveOut.Volume;
            // Full volume is reported while no player exists.
            return 1.0;
        }

        // ====================================================================
        // NAudio handlers
        // ====================================================================

        private void onEvent_PlayStopped(object sender, StoppedEventArgs e)
        {
            // Both are disposed on every stop, so each playback needs new instances;
            // blnPlayerIsDisposed tracks this. The player disposed is the one that stopped, which
            // LoadAudio may already have replaced.
            audioFileReader.Dispose();
            ((WaveOut)sender).Dispose();
            //Reset the state of the player
            blnPlayerIsDisposed = true;

            if (blnPendingRestart) //Dispose from a user stop method or changed events, restart if player was previously on
            {
                if (!blnIsAudition)
                {
                    Play(ElapsedTimePosition);
                    blnPendingRestart = false;
                }
                else
                {
                    Audition(ElapsedTimePosition_MarkIn, ElapsedTimePosition_MarkOut);
                    blnPendingRestart = false;
                }
            }
            else
            {
                //PlaybackStopped coming from a natural end (audio finished playing)
                // - Notify other viewmodels using Messaging
                Messages.AudioStoppedMessage mssg = new Messages.AudioStoppedMessage(true);
                // Sent whenever no restart is pending. That includes stops from Stop() or
                // LoadAudio, not only the end of the file.
                Messenger.Default.Send<Messages.AudioStoppedMessage>(mssg);
            }
        }

        #endregion
    }
}
