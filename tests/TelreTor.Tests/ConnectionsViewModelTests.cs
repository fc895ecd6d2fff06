/*
 * Drives ConnectionsViewModel through its commands, starting from a client folder that holds one
 * saved connection. The constructor loads and selects that connection; delete and then add leave a
 * fresh selected connection, which is edited and saved. The test then checks that the repository
 * holds only the new connection and that exactly one change message was sent. The class has no
 * fixture field, so it opens a ClientFolderFixture in a using block.
 */
using System.Collections.ObjectModel;
using System.Linq;
using CalneVelConnectionDialog.Messages;
using DataAccess;
using GalaSoft.MvvmLight.Messaging;
using Models;
using TelreTor.ViewModels;
using Xunit;

namespace TelreTor.Tests
{
    public class ConnectionsViewModelTests
    {
        [Fact]
        public void EditsAndSavesTheConnections()
        {
            using (new ClientFolderFixture())
            {
                var repo = new ConnectionRepository();
                repo.SaveConnections_xml(new ObservableCollection<Connection> { new Connection { strConnectionName = "Old" } });
                // A private recipient object lets the finally block remove only this handler.
                object recipient = new object();
                int changed = 0;
                Messenger.Default.Register<ConnectionChangedMessage>(recipient, m => changed++);
                try
                {
                    var vm = new ConnectionsViewModel();
                    Assert.Equal("Old", vm.SelectedConnection.strConnectionName);
                    // Deleting first keeps the old connection out of the saved list.
                    vm.cmdDelete.Execute(null);
                    vm.cmdAdd.Execute(null);
                    vm.SelectedConnection.strConnectionName = "Studio";
                    vm.SelectedConnection.strServerLocation = "127.0.0.1";
                    vm.SelectedConnection.IsDefault = true;
                    vm.SelectedConnection.IsAutoConnect = true;
                    vm.cmdSave.Execute(null);

                    Connection saved = Assert.Single(repo.GetConnections_xml());
                    Assert.Equal(new object[] { "Studio", "127.0.0.1", true, true }, new object[] { saved.strConnectionName, saved.strServerLocation, saved.IsDefault, saved.IsAutoConnect });
                    // One save sends one ConnectionChangedMessage.
                    Assert.Equal(1, changed);
                }
                finally
                {
                    Messenger.Default.Unregister<ConnectionChangedMessage>(recipient);
                }
            }
        }
    }
}
