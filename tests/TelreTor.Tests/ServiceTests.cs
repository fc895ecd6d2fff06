/*
 * Tests the client service layer: the error codes of SaveFileService and DeleteFileService,
 * ErrorService texts, ConfigService round trips, AutoSelectService defaults, and how
 * ConnectionDataService picks and stores a default connection. Every test gets an empty client
 * folder from the ClientFolderFixture field, and it is put back on Dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using DataAccess;
using Models;
using TelreTor.Services;
using TelreTor.Services.ErrorReturn;
using TelreTor.Services.FileIO;
using Xunit;
using static TelreTor.Common.EW_Error;

namespace TelreTor.Tests
{
    public class ServiceTests : IDisposable
    {
        readonly ClientFolderFixture folder = new ClientFolderFixture();
        public void Dispose() { folder.Dispose(); }

        [Fact]
        public void SaveAndDeleteFileErrorCodes()
        {
            string source = Path.Combine(ClientFolderFixture.Folder, "a.wav");
            string target = Path.Combine(ClientFolderFixture.Folder, "Saved");
            File.WriteAllText(source, "a");
            var save = new SaveFileService();

            // A missing source is reported first. A name with a path separator is refused, and the
            // target folder is created on a good save.
            Assert.Equal(Error.IO_UnabaleToFindSourceFile, save.Save(source + ".missing", target, "b.wav"));
            Assert.Equal(Error.IO_InvalidFileName, save.Save(source, target, "x/b.wav"));
            Assert.Equal(Error.NoError, save.Save(source, target, "b.wav"));
            Assert.Equal("a", File.ReadAllText(Path.Combine(target, "b.wav")));
            // An existing target is refused and left as it was.
            Assert.Equal(Error.IO_TargetFileAlreadyExists, save.Save(source, target, "b.wav"));

            var delete = new DeleteFileService();
            Assert.Equal(Error.NoError, delete.DeleteFile(source));
            Assert.False(File.Exists(source));
            // Deleting a file that no longer exists reports the source as not found.
            Assert.Equal(Error.IO_UnabaleToFindSourceFile, delete.DeleteFile(source));
        }

        [Fact]
        public void ErrorServiceTexts()
        {
            var errorService = new ErrorService();
            // GetError maps each code to its text, and Select keeps the array order for the
            // comparison.
            var texts = new[] { Error.NoError, Error.Merge_Failed, Error.IO_UnabaleToFindSourceFile, Error.IO_TargetFileAlreadyExists,
                Error.IO_UnableToCreateTargetFolder, Error.IO_UnabaleToSaveFile, Error.IO_UnableToDeleteFile }.Select(errorService.GetError);
            Assert.Equal(new[] { "No error.", "Merge failed.", "Unable to find source file.", "Target file already exists.",
                "Unable to create target folder.", "Unable to save file.", "Undefined error" }, texts);
        }

        [Fact]
        public void ConfigServiceRoundTrip()
        {
            var config = new Config { LastUsedStation = "WXYZ", LastUsedSaveBinName = "Cart" };
            config.AutoSelect.Add(new AutoSelect { PresetName = "Preset Z", PresetLength = 45 });
            var configService = new ConfigService();
            // The folder is deleted so the save has to create it.
            Directory.Delete(ClientFolderFixture.Folder, true);
            Assert.Equal("", configService.SaveConfigToFile_XML(config));

            Config read = configService.OpenConfigFromFile_XML();
            Assert.Equal(new[] { "WXYZ", "Cart" }, new[] { read.LastUsedStation, read.LastUsedSaveBinName });
            Assert.Equal(45, Assert.Single(read.AutoSelect).PresetLength);
        }

        [Fact]
        public void AutoSelectDefaultsOrConfigList()
        {
            var autoSelectService = new AutoSelectService();
            var config = new Config();
            // An empty AutoSelect list yields four defaults of 30, 60, 90 and 120.
            var defaults = autoSelectService.GetAutoSelectFromConfig(config);
            Assert.Equal(new[] { "Preset A", "Preset B", "Preset C", "Preset D" }, defaults.Select(a => a.PresetName));
            Assert.Equal(new double[] { 30, 60, 90, 120 }, defaults.Select(a => a.PresetLength));

            config.AutoSelect.Add(new AutoSelect { PresetName = "Preset Z", PresetLength = 45 });
            AutoSelect preset = Assert.Single(autoSelectService.GetAutoSelectFromConfig(config));
            Assert.Equal("Preset Z", preset.PresetName);
            // The returned preset is a new object, so changing it does not change the config.
            Assert.NotSame(config.AutoSelect[0], preset);
        }

        [Fact]
        public void GetDefaultConnectionOrderOfChoice()
        {
            // The order of choice is a connection flagged IsDefault, then the one whose ID equals
            // LastUsedConnection, then the first in the list; an empty list gives a new
            // connection.
            var connections = new ObservableCollection<Connection> { new Connection { ID = 1 }, new Connection { ID = 2 }, new Connection { ID = 3, IsDefault = true } };
            var config = new Config { LastUsedConnection = 2 };
            var service = new ConnectionDataService();

            Assert.Same(connections[2], service.GetDefaultConnection(connections, config));
            connections[2].IsDefault = false;
            Assert.Same(connections[1], service.GetDefaultConnection(connections, config));
            config.LastUsedConnection = 9;
            // LastUsedConnection 9 matches no ID, so the first connection is chosen.
            Assert.Same(connections[0], service.GetDefaultConnection(connections, config));
            Assert.Equal("New Connection", service.GetDefaultConnection(new ObservableCollection<Connection>(), config).strConnectionName);
        }

        [Fact]
        public void SetDefaultClientSourceInfoPersists()
        {
            var connections = new ObservableCollection<Connection> { new Connection { ID = 1 }, new Connection { ID = 2 } };
            // The copy is matched to the list entry with ID 2. That entry takes source 7, and the
            // list is written to the XML file, where the other connection keeps -1.
            new ConnectionDataService().SetDefaultClientSourceInfo(connections, new Connection(connections[1]), 7);

            var read = new ConnectionRepository().GetConnections_xml();
            Assert.Equal(new double[] { -1, 7 }, read.Select(c => c.dblDefaultSourceID));
        }
    }
}
