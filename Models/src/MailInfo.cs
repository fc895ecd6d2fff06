/*
 * Holds the recipient, sender, subject and body text for an outgoing mail, each prefilled with a
 * default. Every set raises PropertyChanged, so bound input fields and this model stay in step.
 */
using System.ComponentModel;

namespace Models
{
    public class MailInfo: INotifyPropertyChanged
    {
        private string to = "someone@someplace.com";
        public string To
        {
            get { return to; }
            set { to = value;
                RaisePropertyChanged("To"); }
        }

        private string from = "someone@someplace.com";
        public string From
        {
            get { return from; }
            set { from = value;
                RaisePropertyChanged("From"); }
        }

        private string subject = "EchoWave Audio Files";
        public string Subject
        {
            get { return subject; }
            set { subject = value;
                RaisePropertyChanged("Subject"); }
        }

        /// <summary>
        /// The \n splits the default body into two lines.
        /// </summary>
        private string message = "Attached are your EchoWave audio files.\nThank you.";
        public string Message
        {
            get { return message; }
            set { message = value;
                RaisePropertyChanged("Message"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Every setter calls this even when the value is unchanged, so a handler sees a
        /// notification for each assignment, not only for real changes.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public MailInfo() { }
    }
}
