/*
 * Backs a dialog for editing one time value split into hour, minute, second and millisecond text
 * fields. An InitializeElapsedTimePickerMessage on the default messenger chooses the field tag,
 * sets the title, fills the four parts and decides which parts are tab stops. Save rebuilds a
 * TimeSpan from the parts and sends it back tagged with the same field string. Each part can also
 * be set through a number picker: its command places the picker near the mouse, sends it a
 * NumberPickerMessage and shows it, and the picker's NumberPickerApplyMessage writes the chosen
 * value back and closes the dialog. Each part setter keeps a last-accepted copy that refused text
 * falls back to.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using GalaSoft.MvvmLight.Messaging;

using System.Runtime.CompilerServices;
using System.Windows.Input;
using TelreTor.Commands;
using TelreTor.Services;
using TelreTor.Messages.ElapsedTimePickerMessages;
using TelreTor.Messages.NumberPicker;
using System.Windows.Forms;

namespace TelreTor.ViewModels
{
    public class EditTimeViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created in LoadServices; the four picker commands use it to position and show the number
        /// picker, and the apply handler uses it to close the picker.
        /// </summary>
        DialogService dialogService;

        public ICommand cmdSave { get; set; }
        public ICommand cmdNP_Hour { get; set; }

        public ICommand cmdNP_Minute { get; set; }

        public ICommand cmdNP_Second { get; set; }

        public ICommand cmdNP_MS { get; set; }

        public ICommand cmdKeyPress_Up { get; set; }

        public ICommand cmdKeyPress_Down { get; set; }

        /// <summary>
        /// The default title matches the default field tag below; the initialize handler replaces
        /// both.
        /// </summary>
        string title = "Edit Elapsed Time";
        public string Title 
        {
            get { return title; }
            set 
            {
                title = value;
                RaisePropertyChanged("Title");
            }
        }

        /// <summary>
        /// Tag of the time field being edited. Each initialize message replaces it, and Save sends
        /// it back unchanged with the new TimeSpan so the receiver can tell which value to update.
        /// </summary>
        string field = "ElapsedTimeField";

        /// <summary>
        /// Registers the message handlers and builds the commands; until an initialize message
        /// arrives, every part reads "00".
        /// </summary>
        public EditTimeViewModel()
        {
            LoadServices();
            LoadCommands();
        }

        #region Properties

        string hour = "00";
        /// <summary>
        /// Last hour text that passed Validate. The setter falls back to it when new text is
        /// refused, and the picker apply handler also writes it.
        /// </summary>
        string hourPlaceholder = "00";
        public string Hour
        {
            set
            {
                // Empty text or a number from 0 to 23 is accepted. Any other text makes the setter
                // call itself with the last accepted text, which passes and raises the change, so
                // a box typed to "25" shows the earlier value again. The outer call then raises
                // the change a second time.
                if (Validate(value, 23))
                {
                    hour = value;
                    hourPlaceholder = value;
                }
                else
                {
                    hour = hourPlaceholder;
                    this.Hour = hourPlaceholder;
                }
                RaisePropertyChanged("Hour");
            }

            get { return hour; }
        }

        /// <summary>
        /// Bound tab-stop flag for the hour box; the initialize handler recomputes all four flags
        /// from the message's total time.
        /// </summary>
        bool isTabStop_Hour = false;
        public bool IsTabStop_Hour
        {
            set
            {
                isTabStop_Hour = value;
                RaisePropertyChanged("IsTabStop_Hour");
            }
            get
            {
                return isTabStop_Hour;
            }
        }

        string minute = "00";
        string minutePlaceholder = "00";
        public string Minute
        {
            set
            {
                // Same scheme as Hour, with 59 as the upper bound and minutePlaceholder as the
                // fallback value.
                if (Validate(value, 59))
                {
                    minute = value;
                    minutePlaceholder = value;
                }
                else
                {
                    minute = minutePlaceholder;
                    this.Minute = minutePlaceholder;
                }
                RaisePropertyChanged("Minute");
            }
            get { return minute; }
        }

        bool isTabStop_Minute = true;
        public bool IsTabStop_Minute
        {
            set
            {
                isTabStop_Minute = value;
                RaisePropertyChanged("IsTabStop_Minute");
            }
            get
            {
                return isTabStop_Minute;
            }
        }

        string second = "00"; 
        string secondPlaceholder = "00";
        public string Second
        {
            set
            {
                // Same scheme as Minute, bounded at 59, falling back to secondPlaceholder.
                if (Validate(value, 59))
                {
                    second = value;
                    secondPlaceholder = value;
                }
                else
                {
                    second = secondPlaceholder;
                    this.Second = secondPlaceholder;
                }
                RaisePropertyChanged("Second");
            }
            get { return second; }
        }

        bool isTabStop_Second = true;
        public bool IsTabStop_Second
        {
            set
            {
                isTabStop_Second = value;
                RaisePropertyChanged("IsTabStop_Second");
            }
            get
            {
                return isTabStop_Second;
            }
        }

        /// <summary>
        /// Starts as two digits, but the initialize handler writes three-digit text such as "045".
        /// Validate and GetValue parse both forms to the same number.
        /// </summary>
        string millisecond = "00"; 
        string millisecondPlaceholder = "00";
        public string Millisecond
        {
            set
            {
                // Accepts empty text or 0 to 999, otherwise it reverts to millisecondPlaceholder
                // in the same way as Hour.
                if (Validate(value, 999))
                {
                    millisecond = value;
                    millisecondPlaceholder = value;
                }
                else
                {
                    millisecond = millisecondPlaceholder;
                    this.Millisecond = millisecondPlaceholder;
                }
                RaisePropertyChanged("Millisecond");
            }
            get { return millisecond; }
        }

        bool isTabStop_Millisecond = true;
        public bool IsTabStop_Millisecond
        {
            set
            {
                isTabStop_Millisecond = value;
                RaisePropertyChanged("IsTabStop_Millisecond");
            }
            get
            {
                return isTabStop_Millisecond;
            }
        }

        #endregion
        /// <summary>
        /// Empty text counts as valid so a field can be cleared while typing. A number below 0 or
        /// over max is refused, so "-5" is not accepted.
        /// </summary>
        bool Validate(string input, int max)
        {
            int number = 0;

            if (input == "")
                return true;
            else
            {
                // TryParse also accepts surrounding spaces and a leading plus sign, so " 7" and
                // "+7" pass. Null matches neither the empty check nor the parse, so it is refused.
                if (int.TryParse(input, out number))
                {
                    //number is valid.
                    if (number > max || number < 0)
                        return false;

                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Turns a part's text into a number for Save and for a picker's starting value. Empty text
        /// gives 0, and unparsable text also gives 0 because TryParse sets its out value to 0 on
        /// failure. A number over max is cut down to max, so "75" with max 59 gives 59. No lower
        /// bound is applied here, because the setters keep negatives out.
        /// </summary>
        int GetValue(string input, int max)
        {
            int number = 0;

            if (input == "")
                return number;
            else
            {
                if (int.TryParse(input, out number))
                {
                    //If number > Max, turn it to Max
                    if (number > max)
                        number = max;
                }

                return number;
            }
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// This data binds changes to the view. 
        /// That is to say anything that to in the following list of properties is sent the view from the ViewModel.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Any Properties defined in this PropertiesChangedList will be updated on the view when changed.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            // Property names are passed as literal strings, so each one must match its property
            // name exactly or the bound view will not refresh.
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Services  

        private void LoadServices()
        {
            dialogService = new DialogService();

            // Both handlers are on the shared default messenger, so this instance reacts to any
            // sender that uses Messenger.Default, including NumberPickerViewModel's Apply.
            Messenger.Default.Register<InitializeElapsedTimePickerMessage>(this, OnMessageReceived_InitializeElapsedTimePicker);
            Messenger.Default.Register<NumberPickerApplyMessage>(this, OnNumberPickerApplyReceived);
        }

        #endregion

        #region Commands

        /// <summary>
        /// This is a placeholder for the LoadCommands method. Commands must be instantiated with data method and a can method.
        /// These will be defined individually. They will later be matched up with control elements found on the View. This is done in 
        /// XML combined with the keyword "Command" And "CommandBinding".
        /// </summary>
        private void LoadCommands()
        {
            // Each can-execute method here returns true, so these commands are never disabled.
            cmdSave = new CustomCommand(Save, CanSave);
            cmdNP_Hour = new CustomCommand(ShowNumberPicker_Hour, CanShowNumberPicker);
            cmdNP_Minute = new CustomCommand(ShowNumberPicker_Minute, CanShowNumberPicker);
            cmdNP_Second = new CustomCommand(ShowNumberPicker_Second, CanShowNumberPicker);
            cmdNP_MS = new CustomCommand(ShowNumberPicker_MS, CanShowNumberPicker);
        }

        private bool CanSave(object obj)
        {
            return true;
        }

        private void Save(object obj)
        {
            // Parts are read through GetValue, so an emptied box saves as 0. For example, Hour
            // "1", Minute "", Second "30" and Millisecond "250" give a TimeSpan of 1:00:30.250
            // with zero days.
            int hour = GetValue(Hour, 59);
            int minute = GetValue(Minute, 59);
            int second = GetValue(Second, 59);
            int ms = GetValue(Millisecond, 999);

            TimeSpan newElapsedTime = new TimeSpan(0, hour, minute, second, ms);

            // Carries the field tag received at initialization so the listener knows which time
            // was edited.
            ElapsedTimePickerChangedMessage newMessage = new ElapsedTimePickerChangedMessage(newElapsedTime, field);
            Messenger.Default.Send(newMessage);
        }

        private bool CanShowNumberPicker(object obj)
        {
            return true;
        }

        private void ShowNumberPicker_Hour(object obj)
        {
            // Control.MousePosition gives the pointer in screen coordinates; the picker is placed
            // 20 pixels to its right and 150 pixels above it.
            Point p = System.Windows.Forms.Control.MousePosition;
            dialogService.Init_NumberPicker(p.X + 20, p.Y - 150);

            // Sent after Init_NumberPicker and before ShowDialog_NumberPicker;
            // NumberPickerViewModel copies every field of this message into its bound properties
            // when it receives it. The "Hour" string is what OnNumberPickerApplyReceived later
            // matches to route the result here, and the starting value is the current hour text,
            // capped at 23.
            NumberPickerMessage newMessage = new NumberPickerMessage("Hour", "Hours", 0, 23, 5, 1, GetValue(Hour, 23));
            Messenger.Default.Send(newMessage);

            dialogService.ShowDialog_NumberPicker();
        }

        private void ShowNumberPicker_Minute(object obj)
        {
            Point p = System.Windows.Forms.Control.MousePosition;
            dialogService.Init_NumberPicker(p.X + 20, p.Y - 150);

            NumberPickerMessage newMessage = new NumberPickerMessage("Minute", "Minutes", 0, 59, 5, 1, GetValue(Minute, 59));
            Messenger.Default.Send(newMessage);

            dialogService.ShowDialog_NumberPicker();
        }

        private void ShowNumberPicker_Second(object obj)
        {
            Point p = System.Windows.Forms.Control.MousePosition;
            dialogService.Init_NumberPicker(p.X + 20, p.Y - 150);

            NumberPickerMessage newMessage = new NumberPickerMessage("Second", "Seconds", 0, 59, 5, 1, GetValue(Second, 59));
            Messenger.Default.Send(newMessage);

            dialogService.ShowDialog_NumberPicker();
        }

        private void ShowNumberPicker_MS(object obj)
        {
            Point p = System.Windows.Forms.Control.MousePosition;
            dialogService.Init_NumberPicker(p.X + 20, p.Y - 150);

            // Same sequence as the hour picker; only the tag, the units text and the numeric
            // arguments differ, sized for the 0 to 999 range.
            NumberPickerMessage newMessage = new NumberPickerMessage("MS", "MS", 0, 999, 250, 100, GetValue(Millisecond, 999));
            Messenger.Default.Send(newMessage);

            dialogService.ShowDialog_NumberPicker();

        }

        #endregion

        #region Messages Received

        
        /// <summary>
        /// Data is already formatted properly.
        /// </summary>
        private void OnMessageReceived_InitializeElapsedTimePicker(InitializeElapsedTimePickerMessage obj)
        {
            // The tag is stored before the title checks so a later Save reports the same field. A
            // tag that matches none of the four strings leaves the previous title in place.
            field = obj.Field;

            if (field == "MarkInField")
                Title = "Edit Mark In";
            if (field == "MarkOutField")
                Title = "Edit Mark Out";
            if (field == "ElapsedTimeField")
                Title = "Edit Elapsed Time";
            if (field == "MarkLengthField")
                Title = "Edit Mark Length";

            // TimeSpan components already fall inside each setter's range (hours up to 23, minutes
            // and seconds up to 59, milliseconds up to 999), so all four are accepted and become
            // the new fallback values.
            Hour = obj.ElapsedTime.Hours.ToString("00");
            Minute = obj.ElapsedTime.Minutes.ToString("00");
            Second = obj.ElapsedTime.Seconds.ToString("00");
            Millisecond = obj.ElapsedTime.Milliseconds.ToString("000");

            // Tab stops follow the total length, not the edited value. For a 45 second total,
            // TotalMinutes is 0.75 and TotalSeconds is 45, so hour and minute are skipped.
            // TotalMilliseconds is 45000, which exceeds 999, so second and millisecond stay tab
            // stops. A zero total turns off all four.
            if (obj.TotalTime.TotalMinutes > 59)
                IsTabStop_Hour = true;
            else
                IsTabStop_Hour = false;

            if (obj.TotalTime.TotalSeconds > 59)
                IsTabStop_Minute = true;
            else
                IsTabStop_Minute = false;

            if (obj.TotalTime.TotalMilliseconds > 999)
                IsTabStop_Second = true;
            else
                IsTabStop_Second = false;

            if (obj.TotalTime.TotalMilliseconds > 0)
                IsTabStop_Millisecond = true;
            else
                IsTabStop_Millisecond = false;
           
        }

        /// <summary>
        /// Values arrive as plain integers, so the text has no leading zero: 5 becomes "5", not
        /// "05". The tag picks the part, and the picker is closed whatever the tag is.
        /// </summary>
        private void OnNumberPickerApplyReceived(NumberPickerApplyMessage obj)
        {
            if (obj.Parameter == "Hour")
            {
                this.Hour = obj.Value.ToString();
                this.hourPlaceholder = obj.Value.ToString();
            }

            if (obj.Parameter == "Minute")
            {
                this.Minute = obj.Value.ToString();
                this.minutePlaceholder = obj.Value.ToString();
            }

            if (obj.Parameter == "Second")
            {
                this.Second = obj.Value.ToString();
                this.secondPlaceholder = obj.Value.ToString();
            }

            if (obj.Parameter == "MS")
            {
                this.Millisecond = obj.Value.ToString();
                this.millisecondPlaceholder = obj.Value.ToString();
            }

            dialogService.CloseDialog_NumberPicker();
        }

        #endregion
    }

 
}
