/*
 * Starts an EWServer host in process over a temp folder with a Logger tree of two station folders,
 * and runs the client services against it. These are server info, source info, audio listing and
 * search, and download. Through IClassFixture, one host and folder serve every test in the class
 * and are disposed after the last one. Results arrive either as return values or as Messenger
 * messages, so the message tests register, act and unregister in finally. Each failure case points
 * at a loopback address where nothing listens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Models;
using NAudio.Wave;
using TelreTor.EWServices;
using TelreTor.Messages;
using TelreTor.Messages.DownloadManager;
using TelreTor.Services.EWServerServices;
using Xunit;
using static DORLERO.Enums;

namespace TelreTor.Tests
{
    /// <summary>
    /// Hosts the server stand-in on a folder of two stations: 4 WXYZ has two 2-second recordings
    /// on 2024-01-05 (10:00:00 and 10:00:05) and one on the next day.
    /// </summary>
    public class ServerStandInFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "EWServer" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The default source ID 7 matches the "7 KABC" folder, which is why that source is flagged
        /// default.
        /// </summary>
        public readonly Connection Connection = new Connection { strServerLocation = "127.0.0.1", dblDefaultSourceID = 7 };
        readonly ServiceHost host;

        public ServerStandInFixture()
        {
            // A station folder is named "ID Name", so "4 WXYZ" becomes source ID 4 named WXYZ.
            string station = Path.Combine(Folder, "Logger", "4 WXYZ");
            Directory.CreateDirectory(station);
            Directory.CreateDirectory(Path.Combine(Folder, "Logger", "7 KABC"));
            // Each file name gives a recording's start as yyyyMMdd_HHmmss; two fall on the first
            // day and one on the next.
            foreach (string name in new[] { "20240105_100000", "20240105_100005", "20240106_100000" })
            {
                string file = Path.Combine(station, name + ".wav");
                // 32000 bytes at 16000 bytes per second (8 kHz, 16-bit mono) make each recording 2
                // s long.
                using (WaveFileWriter writer = new WaveFileWriter(file, new WaveFormat(8000, 16, 1)))
                    writer.Write(new byte[32000], 0, 32000);
                // Older than a minute: not a recording still being written.
                File.SetLastWriteTime(file, DateTime.Now.AddHours(-1));
            }
            // The returned host is kept so Dispose can close it.
            host = global::EWServer.EWServer.Start(Folder);
        }

        public void Dispose()
        {
            // The host is closed before the folder is deleted.
            host.Close();
            Directory.Delete(Folder, true);
        }
    }

    public class ServerStandInTests : IClassFixture<ServerStandInFixture>
    {
        readonly ServerStandInFixture server;
        public ServerStandInTests(ServerStandInFixture server) { this.server = server; }

        [Fact]
        public void ServerInfoValidOrNotFound()
        {
            var updates = new List<ServerInfoUpdateMessage>();
            Messenger.Default.Register<ServerInfoUpdateMessage>(this, updates.Add);
            try
            {
                // The result comes only as a message, so the return value is not used.
                new ServerInfoService().GetServerInfo("127.0.0.1");
                // Nothing listens on this loopback address.
                new ServerInfoService().GetServerInfo("127.0.0.2");
            }
            finally { Messenger.Default.Unregister(this); }

            // The asserts follow with no wait, so both messages are sent before the calls return,
            // in call order.
            Assert.Equal(2, updates.Count);
            Assert.Equal(EnumsSERVER_STATE.Valid, updates[0].ServerInfo.ServerState);
            Assert.Equal(global::EWServer.EWServer.Version, updates[0].ServerInfo.ServerVersion);
            Assert.Equal("", updates[0].Error);
            Assert.Equal(EnumsSERVER_STATE.Not_Found, updates[1].ServerInfo.ServerState);
            // An unreachable server reports version -1 and a non-empty error text.
            Assert.Equal(-1, updates[1].ServerInfo.ServerVersion);
            Assert.NotEqual("", updates[1].Error);
        }

        [Fact]
        public void SourceInfoFlagsTheConnectionsDefault()
        {
            var sources = new SourceInfoService().GetSourceInfo(server.Connection, BIN_TYPE.Logger);

            // Sources come in ID order, and IsDefault is true only for the ID equal to the
            // connection's dblDefaultSourceID.
            Assert.Equal(new[] { "4 WXYZ False", "7 KABC True" }, sources.Select(s => s.ID + " " + s.Name + " " + s.IsDefault));
        }

        [Fact]
        public void AudioInfoListsTheDayAndFindsTheRecordingHoldingATime()
        {
            var service = new AudioInfoService();
            var station = new SourceInfo { ID = 4, SourceID = 4, Name = "WXYZ" };

            // Only the asked day's files are listed, so the next day's recording is left out.
            var day = service.GetAudioInfo(server.Connection, station, BIN_TYPE.Logger, new DateTime(2024, 1, 5));
            Assert.Equal(new[] { "20240105_100000.wav", "20240105_100005.wav" }, day.Select(a => a.FileName));
            AudioInfo first = day[0];
            // Server is the connection's location, Recorded is parsed from the file name, and the
            // 2 s Duration follows from the data length.
            Assert.Equal(new object[] { "127.0.0.1", EnumsBIN_TYPE.Logger, 4, new FileInfo(Path.Combine(server.Folder, "Logger", "4 WXYZ", first.FileName)).Length, new DateTime(2024, 1, 5, 10, 0, 0), TimeSpan.FromSeconds(2) },
                new object[] { first.Server, first.BinType, first.SourceID, first.FileSize_Bytes, first.Recorded, first.Duration });

            // A time is matched to the recording that contains it: 10:00:06 lies in
            // 10:00:05–10:00:07, while 10:00:03 lies after the first recording ends at 10:00:02
            // and before the second starts, so nothing is found.
            AudioInfo found = service.GetAudioInfoBySearchCriteria(server.Connection, 4, new DateTime(2024, 1, 5, 10, 0, 6));
            Assert.Equal("127.0.0.1 20240105_100005.wav", found.Server + " " + found.FileName);
            Assert.Null(service.GetAudioInfoBySearchCriteria(server.Connection, 4, new DateTime(2024, 1, 5, 10, 0, 3)));
        }

        [Fact]
        public async Task DownloadWritesTheFileThenReadyToPlay()
        {
            // Index 1 is the second recording of the day.
            AudioInfo audioInfo = new AudioInfoService().GetAudioInfo(server.Connection, new SourceInfo { SourceID = 4, Name = "WXYZ" }, BIN_TYPE.Logger, new DateTime(2024, 1, 5))[1];
            audioInfo.LocalFilePath = Path.Combine(server.Folder, "download.wav");
            // A larger file of the same name is replaced, not written over in part.
            File.WriteAllBytes(audioInfo.LocalFilePath, new byte[100000]);
            var percents = new List<int>();
            var completed = new List<bool>();
            var ready = new List<DownloadProgressReadyToPlayMessage>();
            // Each ready message releases the semaphore once, and each wait consumes one release,
            // with a 30 s limit.
            var readyEvent = new SemaphoreSlim(0);
            Messenger.Default.Register<DownloadProgressMessage>(this, m => percents.Add(m.Percent));
            Messenger.Default.Register<DownloadProgressCompletedMessage>(this, m => completed.Add(m.Completed));
            Messenger.Default.Register<DownloadProgressReadyToPlayMessage>(this, m => { ready.Add(m); readyEvent.Release(); });
            try
            {
                // The download runs in the background; the flag and 1500 come back as
                // PlayWhenReady and StartPosition in the ready message.
                new DownloadAudioFileService().DownloadAudioFile(audioInfo, true, 1500);
                Assert.True(await readyEvent.WaitAsync(30000));
                // Nothing listens on this loopback address: the download fails and says so.
                new DownloadAudioFileService().DownloadAudioFile(new AudioInfo { Server = "127.0.0.2", LocalFilePath = audioInfo.LocalFilePath }, true, 0);
                // The failed download also ends with a ready message, so the second wait succeeds.
                Assert.True(await readyEvent.WaitAsync(30000));
            }
            finally { Messenger.Default.Unregister(this); }

            // Equal bytes show the larger old file was replaced; a partial overwrite would leave
            // trailing bytes.
            Assert.Equal(File.ReadAllBytes(Path.Combine(server.Folder, "Logger", "4 WXYZ", "20240105_100005.wav")), File.ReadAllBytes(audioInfo.LocalFilePath));
            Assert.Equal(100, percents.Last());
            // The good download reports completed, and the failed one reports not completed.
            Assert.Equal(new[] { true, false }, completed);
            Assert.Equal(new object[] { true, true, 1500L }, new object[] { ready[0].ReadyToPlay, ready[0].PlayWhenReady, ready[0].StartPosition });
            // The failed download's ready message reports ReadyToPlay false.
            Assert.False(ready[1].ReadyToPlay);
        }
    }
}
