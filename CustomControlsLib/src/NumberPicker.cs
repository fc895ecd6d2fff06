/*
 * Defines a templated Control with a caption, a caption format and six integer settings, all
 * stored as dependency properties registered in the static constructor and exposed through
 * GetValue/SetValue wrappers. It also implements INotifyPropertyChanged, and RaisePropertyChanged
 * fires that event for a property name chosen by the caller. The dependency properties already
 * notify WPF bindings of changes without that event. The look is supplied by the default style
 * keyed by NumberPicker.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CustomControlsLib
{
    public class NumberPicker : Control, INotifyPropertyChanged
    {
        public static readonly DependencyProperty EW_CaptionProperty;
        public static readonly DependencyProperty EW_CaptionFormatProperty;
        public static readonly DependencyProperty EW_ValueProperty;
        public static readonly DependencyProperty EW_MinProperty;
        public static readonly DependencyProperty EW_MaxProperty;
        public static readonly DependencyProperty EW_DecimalsToDisplayProperty;
        public static readonly DependencyProperty EW_LargeChangeProperty;
        public static readonly DependencyProperty EW_SmallChangeProperty;

        static NumberPicker()
        {
            // Both string properties default to null, so a template bound to EW_Caption or
            // EW_CaptionFormat shows no text until they are set.
            EW_CaptionProperty = DependencyProperty.Register("EW_Caption", typeof(string), typeof(NumberPicker));
            EW_CaptionFormatProperty = DependencyProperty.Register("EW_CaptionFormat", typeof(string), typeof(NumberPicker));
            // The int properties default to 0. Having no metadata, they accept any value
            // unchecked, so EW_Min 10 with EW_Max 5 is kept as is.
            EW_ValueProperty = DependencyProperty.Register("EW_Value", typeof(int), typeof(NumberPicker));
            EW_MinProperty = DependencyProperty.Register("EW_Min", typeof(int), typeof(NumberPicker));
            EW_MaxProperty = DependencyProperty.Register("EW_Max", typeof(int), typeof(NumberPicker));
            EW_DecimalsToDisplayProperty = DependencyProperty.Register("EW_DecimalsToDisplay", typeof(int), typeof(NumberPicker));
            EW_LargeChangeProperty = DependencyProperty.Register("EW_LargeChange", typeof(int), typeof(NumberPicker));
            EW_SmallChangeProperty = DependencyProperty.Register("EW_SmallChange", typeof(int), typeof(NumberPicker));
            // This selects the default style keyed by NumberPicker. A plain Control has no
            // template of its own, so without that style nothing is shown.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(NumberPicker), new FrameworkPropertyMetadata(typeof(NumberPicker)));
        }
        
        /// <summary>
        /// The body is empty, so nothing from the applied template is looked up or wired up by name
        /// here.
        /// </summary>
        public override void OnApplyTemplate()
        {
        }

        public string EW_Caption
        {
            get { return (string)GetValue(EW_CaptionProperty); }
            set { SetValue(EW_CaptionProperty, value); }
        }
        public string EW_CaptionFormat
        {
            get { return (string)GetValue(EW_CaptionFormatProperty); }
            set { SetValue(EW_CaptionFormatProperty, value); }
        }
        /// <summary>
        /// GetValue returns object, and the cast to int holds because SetValue throws
        /// ArgumentException for a value whose type does not match the registered int.
        /// </summary>
        public int EW_Value
        {
            get { return (int)GetValue(EW_ValueProperty); }
            set { SetValue(EW_ValueProperty, value); }
        }
        public int EW_Min
        {
            get { return (int)GetValue(EW_MinProperty); }
            set { SetValue(EW_MinProperty, value); }
        }
        public int EW_Max
        {
            get { return (int)GetValue(EW_MaxProperty); }
            set { SetValue(EW_MaxProperty, value); }
        }
        public int EW_DecimalsToDisplay
        {
            get { return (int)GetValue(EW_DecimalsToDisplayProperty); }
            set { SetValue(EW_DecimalsToDisplayProperty, value); }
        }
        public int EW_LargeChange
        {
            get { return (int)GetValue(EW_LargeChangeProperty); }
            set { SetValue(EW_LargeChangeProperty, value); }
        }
        public int EW_SmallChange
        {
            get { return (int)GetValue(EW_SmallChangeProperty); }
            set { SetValue(EW_SmallChangeProperty, value); }
        }

        // ------------------------ Events --------------------------

        public event PropertyChangedEventHandler PropertyChanged;
        public void RaisePropertyChanged(string propertyName)
        {
            // The null check skips raising the event when nothing is subscribed. A null or empty
            // name tells WPF bindings that every property of this object may have changed.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
