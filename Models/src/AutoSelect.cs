/*
 * Holds a preset's name and length, starting as an empty name and 30, and raises PropertyChanged
 * each time either property is set so that bound views refresh.
 */
using System.ComponentModel;

namespace Models
{
    public class AutoSelect : INotifyPropertyChanged
    {
        private string presetName = "";
        public string PresetName
        {
            get { return presetName; }
            set { presetName = value;
                RaisePropertyChanged("PresetName"); }
        }

        private double presetLength = 30;
        public double PresetLength
        {
            get { return presetLength; }
            set { presetLength = value;
                RaisePropertyChanged("PresetLength"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            // With no subscriber the event is null, so the check skips the call rather than
            // invoking nothing.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public AutoSelect() { }

        /// <summary>
        /// Copies through the public setters, so autoSelect must be non-null; no handler can be
        /// attached yet, so the raised events reach nobody.
        /// </summary>
        public AutoSelect(AutoSelect autoSelect)
        {
            PresetName = autoSelect.PresetName;
            PresetLength = autoSelect.PresetLength;
        }
    }
}
