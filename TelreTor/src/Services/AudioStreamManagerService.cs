using TelreTor.EWServices;
using GalaSoft.MvvmLight.Messaging;
using NAudio.Gui;
using NAudio.Wave;
using NAudio.Wave.SampleProviders;
using NAudio.Wave.Compression;
using System;
using System.IO;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace TelreTor.Services
{
    /// <summary>
    /// Plays a recording while it comes from the server's download stream (port 2114), without
    /// saving it. One stream plays at a time.
    /// </summary>
    public class AudioStreamManagerService
    {
        StreamingPlaybackState playbackState = StreamingPlaybackState.Stopped;
        EWServiceClient proxy;
        CancellationTokenSource cancel;

        public AudioStreamManagerService()
        {
        }

        /// <summary>
        /// Stops the stream under way, then reads the new one on a pool thread into a buffer that
        /// WaveOut plays once two seconds are in. MP3 files are decoded frame by frame; any other
        /// file is read as WAV.
        /// </summary>
        public void StartStream(AudioInfo audioInfo)
        {
            StopStream();

            cancel = new CancellationTokenSource();
            proxy = new EWServiceClient("NetTcpBinding_IEWService1");
            proxy.Endpoint.Address = new EndpointAddress("net.tcp://" + audioInfo.Server + ":2114/EW");
            playbackState = StreamingPlaybackState.Buffering;

            EWServiceClient streamProxy = proxy;
            CancellationToken token = cancel.Token;
            Task.Run(() => ReadStream(audioInfo, streamProxy, token));
        }

        /// <summary>
        /// Aborting the proxy ends a read that waits on the server.
        /// </summary>
        void StopStream()
        {
            if (cancel != null) cancel.Cancel();
            if (proxy != null) proxy.Abort();
            playbackState = StreamingPlaybackState.Stopped;
        }

        void ReadStream(AudioInfo audioInfo, EWServiceClient streamProxy, CancellationToken token)
        {
            BufferedWaveProvider buffer = null;
            WaveOut waveOut = null;

            try
            {
                Stream stream = new ReadFullyStream(streamProxy.DownloadAudioFile(audioInfo));

                if (audioInfo.FileName.EndsWith(".mp3", StringComparison.OrdinalIgnoreCase))
                {
                    IMp3FrameDecompressor decompressor = null;
                    byte[] decoded = new byte[16384 * 4];
                    Mp3Frame frame;

                    while (!token.IsCancellationRequested && (frame = Mp3Frame.LoadFromStream(stream)) != null)
                    {
                        if (decompressor == null)
                        {
                            decompressor = new AcmMp3FrameDecompressor(new Mp3WaveFormat(frame.SampleRate, frame.ChannelMode == ChannelMode.Mono ? 1 : 2, frame.FrameLength, frame.BitRate));
                            buffer = new BufferedWaveProvider(decompressor.OutputFormat) { BufferDuration = TimeSpan.FromSeconds(20) };
                        }
                        waveOut = AddSamples(buffer, decoded, decompressor.DecompressFrame(frame, decoded, 0), waveOut, token);
                    }
                    if (decompressor != null) decompressor.Dispose();
                }
                else
                {
                    // The RIFF header, then chunks up to "data"; "fmt " gives the format.
                    BinaryReader reader = new BinaryReader(stream);
                    reader.ReadBytes(12);
                    WaveFormat format = null;
                    string chunk;
                    while ((chunk = Encoding.ASCII.GetString(reader.ReadBytes(4))) != "data")
                    {
                        int length = reader.ReadInt32();
                        if (chunk == "fmt ") format = WaveFormat.FromFormatChunk(reader, length);
                        else reader.ReadBytes(length + (length & 1));
                    }
                    long remaining = reader.ReadUInt32();

                    buffer = new BufferedWaveProvider(format) { BufferDuration = TimeSpan.FromSeconds(20) };
                    byte[] bytes = new byte[format.AverageBytesPerSecond / 4];
                    int read;
                    while (!token.IsCancellationRequested && remaining > 0 && (read = stream.Read(bytes, 0, (int)Math.Min(bytes.Length, remaining))) > 0)
                    {
                        remaining -= read;
                        waveOut = AddSamples(buffer, bytes, read, waveOut, token);
                    }
                }
                streamProxy.Close();

                // A file shorter than the two seconds starts now; then what is buffered plays out.
                if (waveOut == null && buffer != null && !token.IsCancellationRequested) waveOut = Play(buffer);
                while (!token.IsCancellationRequested && buffer != null && buffer.BufferedBytes > 0) Thread.Sleep(100);
            }
            catch (Exception)
            {
                streamProxy.Abort();
            }
            finally
            {
                if (waveOut != null)
                {
                    waveOut.Stop();
                    waveOut.Dispose();
                }
                if (!token.IsCancellationRequested) playbackState = StreamingPlaybackState.Stopped;
            }
        }

        /// <summary>
        /// Waits while the buffer is full, adds the samples, and starts WaveOut once two seconds
        /// are buffered.
        /// </summary>
        WaveOut AddSamples(BufferedWaveProvider buffer, byte[] bytes, int count, WaveOut waveOut, CancellationToken token)
        {
            while (!token.IsCancellationRequested && buffer.BufferLength - buffer.BufferedBytes < count) Thread.Sleep(100);
            if (token.IsCancellationRequested) return waveOut;

            buffer.AddSamples(bytes, 0, count);
            if (waveOut == null && buffer.BufferedDuration.TotalSeconds >= 2) waveOut = Play(buffer);
            return waveOut;
        }

        /// <summary>
        /// Made on the pool thread, WaveOut takes function callbacks.
        /// </summary>
        WaveOut Play(BufferedWaveProvider buffer)
        {
            WaveOut waveOut = new WaveOut();
            waveOut.Init(buffer);
            waveOut.Play();
            playbackState = StreamingPlaybackState.Playing;
            return waveOut;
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

        /// <summary>
        /// Mp3Frame.LoadFromStream asks the stream's position and reads a frame in one Read; this
        /// counts the bytes read and reads until all asked for are in or the stream ends.
        /// </summary>
        class ReadFullyStream : Stream
        {
            readonly Stream source;
            long position;

            public ReadFullyStream(Stream source) { this.source = source; }

            public override int Read(byte[] buffer, int offset, int count)
            {
                int total = 0, read;
                while (total < count && (read = source.Read(buffer, offset + total, count - total)) > 0) total += read;
                position += total;
                return total;
            }

            public override long Position { get { return position; } set { throw new NotSupportedException(); } }
            public override bool CanRead { get { return true; } }
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        }
    }
}
