/*
 * Backs the dialog that edits auto-select preset lengths. The list is built from the Config
 * carried by EditAutoSelectOpenMessage. Each preset's length is edited in a number picker dialog
 * placed near the mouse, and the picker's NumberPickerApplyMessage writes the value back into the
 * list by preset name. Save and Cancel both send AutoSelectCloseMessage with the list and a flag
 * telling the receiver whether to keep it.
 */
namespace TelreTor.ViewModels
{
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Windows.Input;

  using TelreTor.Commands;
  using TelreTor.Messages.AutoSelectMessages;
  using TelreTor.Messages.NumberPicker;
  using TelreTor.Models;
  using TelreTor.Services;

  using global::Models;

  using GalaSoft.MvvmLight.Messaging;

  using System.Windows.Forms;

  public class EditAutoSelectViewModel : INotifyPropertyChanged
  {
    private DialogService dialogService;
    private Messenger messenger;

    public Config Config;

    public ICommand cmdCancel { get; set; }
    public ICommand cmdSave { get; set; }
    public ICommand cmdNP_AutoSelect { get; set; }
   

    /// <summary>
    /// Null until EditAutoSelectOpenMessage arrives; the number picker handler indexes into it.
    /// </summary>
    private ObservableCollection<AutoSelect> newAutoSelect;
    public ObservableCollection<AutoSelect> NewAutoSelect
    {
      get {return newAutoSelect;}
      set
      {
        newAutoSelect = value;
        RaisePropertyChanged("NewAutoSelect");
      }
    }
  
    // Constructor
    public EditAutoSelectViewModel()
    {
      LoadServices();
      LoadCommands();
      LoadModels();
    }

    private void LoadServices()
    {
      dialogService = new DialogService();
      messenger = new Messenger();

      Messenger.Default.Register<EditAutoSelectOpenMessage>(this, OnMessageReceived_OpenWindow);
      Messenger.Default.Register<NumberPickerApplyMessage>(this, OnNumberPickerApplyReceived);    
    }
    private void LoadCommands()
    {
      cmdCancel = new CustomCommand(Cancel, CanCancel);
      cmdSave = new CustomCommand(Save, CanSave);
      cmdNP_AutoSelect = new CustomCommand(ShowNumberPicker, CanShowNumberPicker);
    }

    private void LoadModels()
    {
    }

    private bool CanShowNumberPicker(object obj)
    {
      return true;      
    }
    /// <summary>
    /// Places the picker 20 pixels right of and 150 pixels above the mouse pointer, sends its
    /// settings, then shows it.
    /// </summary>
    private void ShowNumberPicker(object obj)
    {
      //Get mouse coordinates for dialog position
      System.Drawing.Point p = Control.MousePosition;    
      
      //Init the Number picker in the position of the event
      dialogService.Init_NumberPicker(p.X + 20, p.Y - 150);

      //Set up the message
      AutoSelect preset = obj as AutoSelect; 
      // The preset's name goes out as the parameter so the apply message can be matched back to a
      // preset, and the current length is passed as the starting value; the command parameter must
      // be an AutoSelect.
      NumberPickerMessage msg = new NumberPickerMessage(preset.PresetName, "Seconds", 0, 300, 5, 1, (int)(preset.PresetLength));

      Messenger.Default.Send(msg);
      
      dialogService.ShowDialog_NumberPicker();                       
    }

    private bool CanSave(object obj)
    {
      return true;
    }
    private void Save(object obj)
    {                 
      // The true flag marks a save; the receiver gets the edited list either way.
      AutoSelectCloseMessage msg = new AutoSelectCloseMessage(true, NewAutoSelect);
      Messenger.Default.Send(msg);
    }

    private bool CanCancel(object obj)
    {
      return true;
    }
    private void Cancel(object obj)
    {                  
      // Cancel sends the same list with false; the edits are already in that list, so discarding
      // them is up to the receiver.
      AutoSelectCloseMessage msg = new AutoSelectCloseMessage(false, NewAutoSelect);
      Messenger.Default.Send(msg);
    }

    private void OnMessageReceived_OpenWindow(EditAutoSelectOpenMessage obj)
    {
      Config = obj.Config;
      AutoSelectService autoSelectService = new AutoSelectService();
      // Replaces the list with the one AutoSelectService builds from the received Config.
      NewAutoSelect = autoSelectService.GetAutoSelectFromConfig(Config);           
    }

    private void OnNumberPickerApplyReceived(NumberPickerApplyMessage obj)
    {
      // Names map to fixed positions, Preset A to index 0 through Preset D to index 3, so the list
      // needs at least four entries in that order; any other name changes nothing, but the picker
      // still closes.
      if (obj.Parameter == "Preset A")
        NewAutoSelect[0].PresetLength = obj.Value;

      if (obj.Parameter == "Preset B")
        NewAutoSelect[1].PresetLength = obj.Value;

      if (obj.Parameter == "Preset C")
        NewAutoSelect[2].PresetLength = obj.Value;

      if (obj.Parameter == "Preset D")
        NewAutoSelect[3].PresetLength = obj.Value;

      dialogService.CloseDialog_NumberPicker();
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
