/*
 * Holds the number picker dialog's state: a tag, a units label, the allowed range, two step sizes,
 * the current value and a window position, each exposed with change notification for the view. The
 * values arrive in a NumberPickerMessage on the default messenger. The apply command sends the tag
 * and current value back in a NumberPickerApplyMessage, which EditTimeViewModel uses to fill the
 * matching time part and close the dialog. An instance must exist before a NumberPickerMessage is
 * sent, because it registers for that message in its constructor.
 */
using TelreTor.Commands;
using TelreTor.Messages.NumberPicker;
using GalaSoft.MvvmLight.Messaging;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace TelreTor.ViewModels
{
    public class NumberPickerViewModel : INotifyPropertyChanged
    {
        #region Properties

    

        /// <summary>
        /// Tag naming the value being picked. It is copied from the incoming message and sent back
        /// unchanged by Apply so the requester can route the result.
        /// </summary>
        string _parameter;
        string _units;

        /// <summary>
        /// Defaults that apply until the first NumberPickerMessage arrives: range 0 to 100, large
        /// step 5, small step 0, value 0.
        /// </summary>
        int _max = 100;
        int _min = 0;
        int _largeChange = 5;
        int _smallChange;
        int _value = 0;

        /// <summary>
        /// Exposed for the view to position the dialog; both start at 0.
        /// </summary>
        int _position_left = 0;
        int _position_top = 0;

        #endregion

        #region Commands

        public ICommand cmdLostFocus { get; set; }

        public ICommand cmdApply { get; set; }

        #endregion

        NumberPickerApplyMessage numberPickerApplyMessage;

        public NumberPickerViewModel()
        {
            LoadCommands();
            LoadServices();
        }
        #region Properties

        public string Units
        {
            get 
            {
                return _units;
            }
            set
            {
                // Each setter in this class raises a change only when the value differs, so a
                // message that repeats the current values causes no view updates.
                if (value != _units)
                {
                    _units = value;
                    this.RaisePropertyChanged("Units");
                }
            }
        }

        public string Parameter
        {
            get
            {
                return _parameter;
            }
            set
            {
                if (value != _parameter)
                {
                    _parameter = value;
                    this.RaisePropertyChanged("Parameter");
                }
            }
        }

        public int Max
        {
            get
            {
                return _max;
            }
            set
            {
                if (value != _max)
                {
                    _max = value;
                    this.RaisePropertyChanged("Max");
                }
            }
        }

        public int Min
        {
            get
            {
                return _min;
            }
            set
            {
                if (value != _min)
                {
                    _min = value;
                    this.RaisePropertyChanged("Min");
                }
            }
        }

        public int LargeChange
        {
            get
            {
                return _largeChange;
            }
            set
            {
                if (value != _largeChange)
                {
                    _largeChange = value;
                    this.RaisePropertyChanged("LargeChange");
                }
            }
        }

        public int SmallChange
        {
            get
            {
                return _smallChange;
            }
            set
            {
                if (value != _smallChange)
                {
                    _smallChange = value;
                    this.RaisePropertyChanged("SmallChange");
                }
            }
        }

        public int Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (value != _value)
                {
                    _value = value;
                    this.RaisePropertyChanged("Value");
                }
            }
        }

        public int Position_Left
        {
            get 
            {
                return _position_left;
            }
            set
            {
                if(value != _position_left)
                {
                    _position_left = value;
                    this.RaisePropertyChanged("Position_Left");
                }
            }
        }

        public int Position_Top
        {
            get
            {
                return _position_top;
            }
            set
            {
                if (value != _position_top)
                {
                    _position_top = value;
                    this.RaisePropertyChanged("Position_Top");
                }
            }
        }

        #endregion 

        #region Commands

        private void LoadCommands()
        {
            cmdApply = new CustomCommand(Apply, CanApply);
        }

        private bool CanApply(object obj)
        {
            return true;
        }

        private void Apply(object obj)
        {

            // Value is sent as the view left it, with no range check here, together with the tag
            // received earlier.
            numberPickerApplyMessage = new NumberPickerApplyMessage(Parameter, Value);
            Messenger.Default.Send(numberPickerApplyMessage);

        }
        #endregion

        #region Services

        private void LoadServices()
        {
            Messenger.Default.Register<NumberPickerMessage>(this, OnMessageReceived);
        }

        /// <summary>
        /// Every field is overwritten from the message, so one instance can serve any part. Each
        /// property that actually changes raises its own notification, in the order listed.
        /// </summary>
        private void OnMessageReceived(NumberPickerMessage obj)
        {
            Parameter = obj.Parameter;
            Units = obj.Units;
            Max = obj.Max;
            Min = obj.Min;
            LargeChange = obj.LargeChange;
            SmallChange = obj.SmallChange;
            Value = obj.Value;
        }

        #endregion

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
            if (PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
