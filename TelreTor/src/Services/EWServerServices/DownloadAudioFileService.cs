/*
 * Downloads one audio file from a server over a WCF net.tcp proxy into the file's local path,
 * reporting progress and completion through MVVM Light messages. DownloadAudioFile runs the
 * transfer on a worker thread through Task.Run. MyCopyTo streams the data and sends a progress
 * message per chunk, and afterwards the completion and ready-to-play messages go out unless
 * CancelPending was set. CancelPending is public and checked between chunks, so a transfer is
 * stopped by setting it on the same instance.
 */
using TelreTor.EWServices;
using TelreTor.Messages.DownloadManager;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.ServiceModel;
using System.Threading.Tasks;

namespace TelreTor.Services.EWServerServices
{
    public class DownloadAudioFileService
    {
        #region member variables
        private DownloadProgressMessage downloadProgressMessage;
        private DownloadProgressCompletedMessage downloadProgressCompletedMessage;
        private DownloadProgressReadyToPlayMessage downloadProgressReadyToPlayMessage;
        /// <summary>
        /// Kept from the latest call so the ready-to-play message can carry whether playback should
        /// start.
        /// </summary>
        bool PlayWhenReady = false;
        public bool CancelPending = false;
        #endregion

        #region CTORs
        public DownloadAudioFileService()
        {
        }
        #endregion

        /// <summary>
        /// Being async void, this cannot be awaited by callers. Its outcome arrives only through
        /// messages. This client uses endpoint configuration "NetTcpBinding_IEWService1" and port
        /// 2114, unlike the other services here.
        /// </summary>
        public async void DownloadAudioFile(AudioInfo audioInfo, bool playWhenReady, long startPosition )
        {
            // Reset on each start so a cancel set for an earlier download does not stop this one.
            CancelPending = false;
            PlayWhenReady = playWhenReady;
            EWServiceClient proxy = new EWServiceClient("NetTcpBinding_IEWService1");
            proxy.Endpoint.Address = new EndpointAddress("net.tcp://" + audioInfo.Server + ":2114/EW");
            Common.EW_Error.Error error = Common.EW_Error.Error.NoError;

            await Task.Run(() =>
            {
                try
                {
                    proxy.Open();
                    using (System.IO.FileStream writeStream = new System.IO.FileStream(audioInfo.LocalFilePath, System.IO.FileMode.Create))
                    using (System.IO.Stream readStream = proxy.DownloadAudioFile(audioInfo))
                    {
                        // Progress messages are sent from the worker thread, because
                        // Messenger.Send calls receivers on the sending thread.
                        MyCopyTo(readStream, writeStream, audioInfo.FileSize_Bytes);
                    }
                    proxy.Close();
                }
                catch (Exception)
                {
                    // Abort is used instead of Close because a faulted WCF channel cannot be
                    // closed normally.
                    proxy.Abort();
                    error = Common.EW_Error.Error.SERVICE_UNABLE_TO_DOWNLOAD_AUDIO_FILE;
                    return;
                }
            });

            Task.WaitAll();

            // Only a cancel holds back the completion and ready-to-play messages. After the copy
            // above has thrown, they say that the download did not complete.
            if (!CancelPending) Client_DownloadFileCompleted(startPosition, error == Common.EW_Error.Error.NoError);
        }
        private void Client_DownloadProgressChanged(int percentComplete)
        {
            downloadProgressMessage = new DownloadProgressMessage(percentComplete);
            Messenger.Default.Send(downloadProgressMessage);
        }
        private void Client_DownloadFileCompleted(long startPosition, bool completed)
        {
            System.Console.WriteLine("Completed");
            downloadProgressCompletedMessage = new DownloadProgressCompletedMessage(completed);
            Messenger.Default.Send(downloadProgressCompletedMessage);
            downloadProgressReadyToPlayMessage = new DownloadProgressReadyToPlayMessage(completed, PlayWhenReady, startPosition);
            Messenger.Default.Send(downloadProgressReadyToPlayMessage);
        }
        /// <summary>
        /// Copies in chunks of up to 8,092 bytes and reports progress as a share of the expected
        /// size, not of the bytes actually received. A cancel sends 0 percent and returns, leaving
        /// the partial file behind.
        /// </summary>
        void MyCopyTo(System.IO.Stream fromStream, System.IO.Stream toStream, long fileSize_Bytes)
        {
            if (fromStream == null) throw new ArgumentNullException("fromStream");
            if (toStream == null) throw new ArgumentNullException("toStream");

            var bytes = new byte[8092];

            int dataRead;
            double bytesCompleted = 0;
            int percentCompleted = 0;

            while ((dataRead = fromStream.Read(bytes, 0, bytes.Length)) > 0)
            {
                if (CancelPending)
                {
                    Client_DownloadProgressChanged(0);
                    return;
                }
                toStream.Write(bytes, 0, dataRead);
                bytesCompleted += dataRead;
                // Example: 20,000 of 80,000 expected bytes gives (int)25.0 = 25. A stream longer
                // than expected reports above 100.
                percentCompleted = (int)(bytesCompleted / fileSize_Bytes * 100);
                Client_DownloadProgressChanged(percentCompleted);
            }
        }
    }
}
