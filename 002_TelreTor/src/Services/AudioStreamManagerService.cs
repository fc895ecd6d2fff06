using TelreTor.EWServices;
using GalaSoft.MvvmLight.Messaging;
using NAudio.Gui;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NAudio.Wave.Compression;
using System.Windows;

namespace TelreTor.Services
{
    public class AudioStreamManagerService
    {
        public AudioStreamManagerService()
        {
        }

        public void StartStream(AudioInfo audioInfo)
        {
        }

        /// <summary>
        /// Stream playback states. The enum is private, so only this class can use it.
        /// </summary>
        enum StreamingPlaybackState
        {
            Stopped,
            Playing,
            Buffering,
            Paused
        }
    }
}
