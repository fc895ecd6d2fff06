namespace TelreTor.ViewModels
{
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Windows.Input;

  using TelreTor.Commands;
  using CalneVelConnectionDialog.Messages;

  using global::Models;
  using DataAccess;

  using GalaSoft.MvvmLight.Messaging;

  /// <summary>
  /// Editor of the server connections. The list is loaded from the repository at construction;
  /// add, delete and the edits change it in memory only. Save writes it and broadcasts
  /// ConnectionChangedMessage, on which the main window closes this dialog. Backup writes the list
  /// to a file the user picks; Restore replaces the list with one read from such a file, to be
  /// written by Save. The file dialogs are named only inside Backup and Restore.
  /// </summary>
  public class ConnectionsViewModel : INotifyPropertyChanged
  {
    private ConnectionRepository connectionRepository;

    public ICommand cmdAdd { get; set; }
    public ICommand cmdDelete { get; set; }
    public ICommand cmdSave { get; set; }
    public ICommand cmdBackup { get; set; }
    public ICommand cmdRestore { get; set; }

    private ObservableCollection<Connection> connections = new ObservableCollection<Connection>();
    public ObservableCollection<Connection> Connections
    {
      get { return connections; }
      set
      {
        connections = value;
        RaisePropertyChanged("Connections");
      }
    }

    private Connection selectedConnection;
    public Connection SelectedConnection
    {
      get { return selectedConnection; }
      set
      {
        selectedConnection = value;
        RaisePropertyChanged("SelectedConnection");
      }
    }

    /// <summary>
    /// Why the last save, backup or restore failed, or where the backup went.
    /// </summary>
    private string statusMessage = "";
    public string StatusMessage
    {
      get { return statusMessage; }
      set
      {
        statusMessage = value;
        RaisePropertyChanged("StatusMessage");
      }
    }

    public ConnectionsViewModel()
    {
      LoadServices();
      LoadCommands();
      LoadModels();
    }

    private void LoadServices()
    {
      connectionRepository = new ConnectionRepository();
    }

    private void LoadCommands()
    {
      cmdAdd = new CustomCommand(Add, CanAdd);
      cmdDelete = new CustomCommand(Delete, CanDelete);
      cmdSave = new CustomCommand(Save, CanSave);
      cmdBackup = new CustomCommand(Backup, CanBackup);
      cmdRestore = new CustomCommand(Restore, CanRestore);
    }

    private void LoadModels()
    {
      Connections = connectionRepository.GetConnections_xml();
      if (Connections.Count > 0)
        SelectedConnection = Connections[0];
    }

    private bool CanAdd(object obj)
    {
      return true;
    }

    private void Add(object obj)
    {
      Connection connection = new Connection();
      Connections.Add(connection);
      SelectedConnection = connection;
    }

    private bool CanDelete(object obj)
    {
      return SelectedConnection != null;
    }

    private void Delete(object obj)
    {
      Connections.Remove(SelectedConnection);
      SelectedConnection = null;
    }

    private bool CanSave(object obj)
    {
      return true;
    }

    /// <summary>
    /// The dialog stays open with the reason when the file cannot be written.
    /// </summary>
    private void Save(object obj)
    {
      if (connectionRepository.SaveConnections_xml(Connections) != "")
      {
        StatusMessage = "Unable to save the connections.";
        return;
      }

      StatusMessage = "";
      ConnectionChangedMessage msg = new ConnectionChangedMessage();
      Messenger.Default.Send(msg);
    }

    private bool CanBackup(object obj)
    {
      return Connections.Count > 0;
    }

    private void Backup(object obj)
    {
      Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
      dialog.FileName = "Connections.xml";
      dialog.Filter = "XML files (*.xml)|*.xml";
      if (dialog.ShowDialog() != true) return;

      if (connectionRepository.BackupConnections_xml(Connections, dialog.FileName) == "")
        StatusMessage = "Connections backed up to " + dialog.FileName;
      else
        StatusMessage = "Unable to back up the connections.";
    }

    private bool CanRestore(object obj)
    {
      return true;
    }

    /// <summary>
    /// A file that is missing, unreadable or empty reads as no connections and leaves the list as
    /// it is.
    /// </summary>
    private void Restore(object obj)
    {
      Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
      dialog.Filter = "XML files (*.xml)|*.xml";
      if (dialog.ShowDialog() != true) return;

      ObservableCollection<Connection> restored = connectionRepository.RestoreConnections_xml(dialog.FileName);
      if (restored.Count == 0)
      {
        StatusMessage = "No connections found in " + dialog.FileName;
        return;
      }

      Connections = restored;
      SelectedConnection = Connections[0];
      StatusMessage = "Connections restored; Save keeps them.";
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
