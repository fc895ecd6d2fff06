/*
 * Edits the mail settings: it loads MailInfo from EmailInfoService at construction, and Save
 * writes it back and broadcasts MailInfoChangedMessage, on which CheckoutViewModel closes this
 * dialog.
 */
namespace TelreTor.ViewModels
{
  using System.ComponentModel;
  using System.Windows.Input;

  using TelreTor.Commands;
  using TelreTor.Models;
  using TelreTor.Messages;
  using TelreTor.Messages.MailMessages;
using TelreTor.Services.EmailServices;

  using global::Models;

using GalaSoft.MvvmLight.Messaging;


  public class ConfigureMailViewModel : INotifyPropertyChanged
  {
    public EmailInfoService emailInfoService;
    public ICommand cmdSave { get; set; }

    public MailInfo mailInfo;
    public MailInfo MailInfo
    {
      get {return mailInfo;}
      set
      {
        mailInfo = value;
        RaisePropertyChanged("MailInfo");
      }
    }

    public ConfigureMailViewModel()
    {
      LoadServices();
      LoadCommands();
      LoadModels();
    }

    private void LoadServices()
    {
      emailInfoService = new EmailInfoService(); 
    }
    private void LoadCommands()
    {
      cmdSave = new CustomCommand(Save, CanSave);
    }

    private void LoadModels()
    {
      // Runs after LoadServices, which creates the service used here.
      MailInfo = emailInfoService.OpenMailInfo();       
    }
        

    private bool CanSave(object obj)
    {
      // Saving needs a non-empty From address.
      if (MailInfo.From != "")
        return true;
      else
        return false;
    }
    private void Save(object obj)
    {
      emailInfoService.SaveMailInfo(mailInfo);

      // Sent only after the settings are written, so receivers get the stored values.
      MailInfoChangedMessage msg = new MailInfoChangedMessage(mailInfo);
      Messenger.Default.Send(msg);      
    }

    public event PropertyChangedEventHandler PropertyChanged;
    public void RaisePropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
