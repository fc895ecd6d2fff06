/*
 * Tests the repositories that store client data as files in the client folder: connections as XML
 * (save, backup and restore) and as binary Connections.dat, mail info, and config, plus the Enums
 * description helper. ClientFolderFixture is declared here and used by the test classes. It moves
 * any existing folder to a unique temp path, creates an empty folder, and on Dispose deletes that
 * folder and moves the saved one back. All tests share one machine-wide folder, so they depend on
 * the assembly attribute that turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DataAccess;
using DORLERO;
using Models;
using Xunit;

namespace TelreTor.Tests
{
    /// <summary>
    /// The repositories keep their files in the all-users application data folder; each test
    /// moves away what was there and puts it back.
    /// </summary>
    public class ClientFolderFixture : IDisposable
    {
        /// <summary>
        /// The path is built with backslashes, so it is a Windows path.
        /// </summary>
        public static readonly string Folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\CalneVel\\Latitude\\Client";
        /// <summary>
        /// The Guid gives each fixture its own backup name, so a leftover backup cannot block the
        /// move.
        /// </summary>
        readonly string backup = Path.Combine(Path.GetTempPath(), "TelreTorClientBackup" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Records whether there is anything to move back on Dispose.
        /// </summary>
        readonly bool existed;

        public ClientFolderFixture()
        {
            existed = Directory.Exists(Folder);
            if (existed) Directory.Move(Folder, backup);
            Directory.CreateDirectory(Folder);
        }

        public void Dispose()
        {
            // The recursive delete expects Folder to exist; tests that delete it rely on the save
            // they call to create it again.
            Directory.Delete(Folder, true);
            if (existed) Directory.Move(backup, Folder);
        }
    }

    public class LibraryTests : IDisposable
    {
        readonly ClientFolderFixture folder = new ClientFolderFixture();
        public void Dispose() { folder.Dispose(); }

        [Fact]
        public void ConnectionsSaveBackupAndRestore()
        {
            var repo = new ConnectionRepository();
            // An empty folder yields an empty list rather than an error.
            Assert.Empty(repo.GetConnections_xml());

            var connection = new Connection { strConnectionName = "Studio", strServerLocation = "127.0.0.1", IsDefault = true, IsAutoConnect = true, dblDefaultSourceID = 4 };
            var connections = new ObservableCollection<Connection> { connection };
            // An empty string is the success result.
            Assert.Equal("", repo.SaveConnections_xml(connections));

            Connection read = Assert.Single(repo.GetConnections_xml());
            // The ID and every field set above survive the round trip.
            Assert.Equal(connection.ID, read.ID);
            Assert.Equal("Studio", read.strConnectionName);
            Assert.Equal("127.0.0.1", read.strServerLocation);
            Assert.True(read.IsDefault);
            Assert.True(read.IsAutoConnect);
            Assert.Equal(4, read.dblDefaultSourceID);

            string backupFile = Path.Combine(ClientFolderFixture.Folder, "backup.xml");
            Assert.Equal("", repo.BackupConnections_xml(connections, backupFile));
            Assert.Equal("Studio", Assert.Single(repo.RestoreConnections_xml(backupFile)).strConnectionName);
            // A missing backup file yields an empty list.
            Assert.Empty(repo.RestoreConnections_xml(backupFile + ".missing"));

            // Connections.dat, the binary list, is read as connections and as nothing else.
            string datFile = Path.Combine(ClientFolderFixture.Folder, "Connections.dat");
            // The binary file holds a serialized ObservableCollection<Connection>, and
            // GetConnections reads it back.
            using (Stream stream = File.Create(datFile)) new BinaryFormatter().Serialize(stream, connections);
            Assert.Equal("Studio", Assert.Single(repo.GetConnections()).strConnectionName);
            using (Stream stream = File.Create(datFile)) new BinaryFormatter().Serialize(stream, new List<string> { "Studio" });
            // A binary file holding another type makes GetConnections throw
            // SerializationException.
            Assert.Throws<SerializationException>(() => repo.GetConnections());
        }

        [Fact]
        public void MailInfoSavedAndOpened()
        {
            var repo = new MailInfoRepository();
            // With no saved file, the repository returns a default MailInfo whose Subject is that
            // text.
            Assert.Equal("EchoWave Audio Files", repo.OpenMailInfo_xml().Subject);

            repo.SaveMailInfo_xml(new MailInfo { To = "a@b.c", From = "d@e.f", Subject = "S", Message = "M" });
            MailInfo read = repo.OpenMailInfo_xml();
            Assert.Equal(new[] { "a@b.c", "d@e.f", "S", "M" }, new[] { read.To, read.From, read.Subject, read.Message });
        }

        [Fact]
        public void ConfigSavedAndOpened()
        {
            var repo = new ConfigRepository();
            var config = new Config { LastUsedConnection = 12.5, LastUsedStation = "WXYZ", PlayWhenReady = true, LastUsedVolume = 0.25, LastUsedSaveBinLocation = "C:\\Carts" };
            config.AutoSelect.Add(new AutoSelect { PresetName = "Preset A", PresetLength = 45 });
            // Deleting the folder shows that the save creates it.
            Directory.Delete(ClientFolderFixture.Folder, true);
            Assert.Equal("", repo.SaveConfigToFile_XML(config));

            Config read = repo.OpenConfigFromFile_XML();
            Assert.Equal(12.5, read.LastUsedConnection);
            Assert.Equal("WXYZ", read.LastUsedStation);
            Assert.True(read.PlayWhenReady);
            Assert.Equal(0.25, read.LastUsedVolume);
            Assert.Equal("C:\\Carts", read.LastUsedSaveBinLocation);
            AutoSelect preset = Assert.Single(read.AutoSelect);
            Assert.Equal(45, preset.PresetLength);
        }

        [Fact]
        public void EnumDescriptionOrNumber()
        {
            Assert.Equal("Archive Logger", Enums.GetEnumDescription(Enums.BIN_TYPE.Archive_Logger));
            // A value with no enum member falls back to its number as text.
            Assert.Equal("42", Enums.GetEnumDescription((Enums.SERVER_STATE)42));
        }
    }
}
