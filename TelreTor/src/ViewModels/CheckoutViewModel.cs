/*
 * Backs the checkout dialog: it receives the cart items by message, lets the user choose a folder
 * and name, then saves the items as a bin and can hand them to the mail client. The folder can
 * come from the last used location in the config, from the Documents folder, or from a folder
 * dialog whose answer arrives later as SaveFolderBrowserDialogResultMessage. Saving first stores
 * and broadcasts the chosen location and name, then calls CartServices. Only a successful save
 * sends CheckoutCompleteMessage, which CartViewModel uses to close this dialog. Edit opens the
 * mail settings dialog, which is closed again when MailInfoChangedMessage arrives.
 */
namespace TelreTor.ViewModels
{

  using System;
  using System.Collections.ObjectModel;
  using System.ComponentModel;
  using System.Windows;
  using System.Windows.Input;

  using TelreTor.Commands;
  using TelreTor.Messages;
  using TelreTor.Messages.Cart;
  using TelreTor.Messages.FileIOMessages;
  using TelreTor.Messages.MailMessages;
  using TelreTor.Models;
  using TelreTor.Services;
  using TelreTor.Services.Cart;  
  using TelreTor.Services.EmailServices;
  using TelreTor.Services.FileIO;

  using global::Models;

  using GalaSoft.MvvmLight;
  using GalaSoft.MvvmLight.Messaging;

  public class CheckoutViewModel : ViewModelBase, INotifyPropertyChanged 
  {
    public Config Config { get; set; }
    public ObservableCollection<CartItem> CartItems { get; set; }

    private DialogService dialogService;

    public ICommand cmdSend { get; set; }
    public ICommand cmdSaveBin { get; set; }
    public ICommand cmdEdit { get; set; }


    

    private string saveBinLocation = "";
    public string SaveBinLocation
    {
      get { return saveBinLocation; }
      set 
      {
        saveBinLocation = value;
        RaisePropertyChanged("SaveBinLocation");
      }
    }

    private string saveBinName = "";
    public string SaveBinName
    {
      get { return saveBinName; }
      set 
      {
        saveBinName = value;
        RaisePropertyChanged("SaveBinName");
      }
    }

    private ObservableCollection<string> cartFolderSelectorOptions = new ObservableCollection<string>();
    public ObservableCollection<string> CartFolderSelectorOptions
    {
      get {return cartFolderSelectorOptions;}
      set
      {
        cartFolderSelectorOptions = value;
        RaisePropertyChanged("CartFolderSelectorOptions");
      }
    }

    /// <summary>
    /// Starts at Last Used, matching the location LoadModels reads from the config; the setter acts
    /// on each choice, not just stores it.
    /// </summary>
    private string selectedCartFolderSelectorOption = "Last Used";
    public string SelectedCartFolderSelectorOption
    {
      get {return selectedCartFolderSelectorOption;}
      set
      {
        selectedCartFolderSelectorOption = value;
        RaisePropertyChanged("SelectedCartFolderSelectorOption");

        // Browse... does not set the location here, because the picked folder comes back through
        // SaveFolderBrowserDialogResultMessage; any value other than the three named options
        // leaves SaveBinLocation unchanged.
        if (selectedCartFolderSelectorOption == "Browse...")
        {
          SaveFolderBrowserDialogService browser = new SaveFolderBrowserDialogService();
          browser.OpenFolderSaveDialog(Config.LastUsedSaveBinLocation, false);          
          selectedCartFolderSelectorOption = "Select";
          // The combo lets go of Browse..., so that picking it again opens the dialog again.
          RaisePropertyChanged("SelectedCartFolderSelectorOption");
        }
        else if (selectedCartFolderSelectorOption == "Last Used")
          SaveBinLocation = Config.LastUsedSaveBinLocation;
        else if (selectedCartFolderSelectorOption == "Documents")
        {
          SpecialFoldersService specialFolders = new SpecialFoldersService();
          SaveBinLocation = specialFolders.GetDocumentsFolder();   
        }
      }
    }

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
    // Constructor
    public CheckoutViewModel()
    {
      LoadServices();
      LoadCommands();
      LoadModels();
    }

    private void LoadServices()
    {
      dialogService = new DialogService();

      Messenger.Default.Register<SaveFolderBrowserDialogResultMessage>(this, OnMessageReceived_SaveFolderBrowserDialogResultReceived);
      Messenger.Default.Register<CartItemsToCheckoutMessage>(this, OnMessageReceived_CartItemsToCheckoutReceived);
      Messenger.Default.Register<MailInfoChangedMessage>(this, OnMessageReceived_MailInfoChanged);
    }
    private void LoadCommands()
    {
      cmdSend = new CustomCommand(SendButtonClicked, CanSendButtonClicked);
      cmdSaveBin = new CustomCommand(SaveBinButtonClicked, CanSaveBinButtonClicked);
      cmdEdit = new CustomCommand(Edit, CanEdit);
    }

    private void LoadModels()
    {
      // These texts must match the strings compared in the SelectedCartFolderSelectorOption
      // setter.
      CartFolderSelectorOptions.Add("Browse...");
      CartFolderSelectorOptions.Add("Documents");
      CartFolderSelectorOptions.Add("Last Used");

      ConfigService configService = new ConfigService();
      Config = configService.OpenConfigFromFile_XML();

      SaveBinLocation = Config.LastUsedSaveBinLocation;
      // Written to the field, so no change notification is raised for the name at construction.
      saveBinName = Config.LastUsedSaveBinName;
      StatusMessage = "";
    }

    private bool CanSendButtonClicked(object obj)
    {
      // Sending and saving need a non-empty folder; the bin name may be empty.
      if (SaveBinLocation != "" && SaveBinLocation != null)
        return true;
      else
        return false;
    }
    private void SendButtonClicked(object obj)
    {
      Console.Write("Send");
      StatusMessage = "";
      SaveBin(true);      
    }

    private bool CanSaveBinButtonClicked(object obj)
    {
      if (SaveBinLocation != "" && SaveBinLocation != null)
        return true;
      else
        return false;
    }

    private void SaveBinButtonClicked(object obj)
    {
      StatusMessage = "";      
      SaveBin(false);
    }

    private bool CanEdit(object obj)
    {
      return true;
    }

    private void Edit(object obj)
    {
      dialogService.ShowDialog_ConfigureMailView();
    }

    private void OnMessageReceived_CartItemsToCheckoutReceived(CartItemsToCheckoutMessage obj)
    {       
      // Sent by CartViewModel when checkout starts; SaveBin and SendEmail use this list.
      CartItems = obj.CartItems;
    }

    private void OnMessageReceived_SaveFolderBrowserDialogResultReceived(SaveFolderBrowserDialogResultMessage obj)
    {
      Console.Write("Save Received");

      // A cancelled dialog leaves the current location in place.
      if (obj.OK == false) return;

      SaveBinLocation = obj.SaveFolder;
    }

    private void OnMessageReceived_MailInfoChanged(MailInfoChangedMessage obj)
    {
      // ConfigureMailViewModel sends this after writing the mail settings, so saving there closes
      // the dialog Edit opened.
      dialogService.CloseDialog_ConfigureMailView();
    }

    private void SaveBin(bool SendAfterSave)
    {
      // The config update is broadcast before the save is tried, so the chosen location and name
      // become the last used ones even when saving fails.
      Config.LastUsedSaveBinLocation = SaveBinLocation;
      Config.LastUsedSaveBinName = SaveBinName;

      UpdateConfigMessage configMsg = new UpdateConfigMessage(Config, "Cart");
      Messenger.Default.Send(configMsg);

      CartServices cartService = new CartServices();
      TelreTor.Common.EW_Error.Error SaveResult = cartService.SaveItemsInCart(CartItems, SaveBinLocation, SaveBinName);

      // On failure, the error goes to the status line and a message box, and no
      // CheckoutCompleteMessage is sent, so the dialog stays open for another try.
      if (SaveResult != TelreTor.Common.EW_Error.Error.NoError)
      {
        string error = "Error while saving file.\n" + SaveResult.ToString();
        StatusMessage = error;
        MessageBox.Show(error, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
      }
      else
      {
        // With location C:\Bins and name My Cart this gives Cart saved at location C:\Bins\My
        // Cart; an empty name drops the separator and the name.
        string statusMsg = "Cart saved at location " + SaveBinLocation + "\\" + SaveBinName;
        if (SaveBinName == "") statusMsg = "Cart saved at location " + SaveBinLocation;
        
        // Send shows the status and passes the items to EmailService; Save shows the status in a
        // message box instead.
        if (SendAfterSave)
        {
          StatusMessage = statusMsg + " - Opening mail client.";
          EmailService emailService = new EmailService();
          emailService.SendEmail(CartItems);
        }
        else
        {
          StatusMessage = statusMsg;
          MessageBox.Show(statusMsg, "Cart Saved");
        }

        // Both successful paths end here; CartViewModel closes the checkout dialog on this
        // message.
        CheckoutCompleteMessage msg = new CheckoutCompleteMessage(true);
        Messenger.Default.Send(msg);          
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

  }
}
