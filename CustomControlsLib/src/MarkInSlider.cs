/*
 * Defines a templated control derived from RangeBase that adds six integer dependency properties
 * of its own, registered once in the static constructor and read or written through CLR wrappers.
 * No code here ties these properties to the inherited Minimum, Maximum and Value, so a template or
 * binding has to use one set or the other explicitly. The control's look comes only from the
 * default style found for its type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CustomControlsLib
{
    public class MarkInSlider: RangeBase
    {
        public static readonly DependencyProperty EW_ValueProperty;
        public static readonly DependencyProperty EW_MinProperty;
        public static readonly DependencyProperty EW_MaxProperty;
        public static readonly DependencyProperty EW_DecimalsToDisplayProperty;
        public static readonly DependencyProperty EW_LargeChangeProperty;
        public static readonly DependencyProperty EW_SmallChangeProperty;

        static MarkInSlider()
        {
            // Each Register call passes no metadata, so every property defaults to 0 and has no
            // change callback, coercion or validation. Any int is stored exactly as given:
            // EW_Value 50 with EW_Max 10 stays 50.
            EW_ValueProperty = DependencyProperty.Register("EW_Value", typeof(int), typeof(MarkInSlider));
            EW_MinProperty = DependencyProperty.Register("EW_Min", typeof(int), typeof(MarkInSlider));
            EW_MaxProperty = DependencyProperty.Register("EW_Max", typeof(int), typeof(MarkInSlider));
            EW_DecimalsToDisplayProperty = DependencyProperty.Register("EW_DecimalsToDisplay", typeof(int), typeof(MarkInSlider));
            EW_LargeChangeProperty = DependencyProperty.Register("EW_LargeChange", typeof(int), typeof(MarkInSlider));
            EW_SmallChangeProperty = DependencyProperty.Register("EW_SmallChange", typeof(int), typeof(MarkInSlider));
            // This makes WPF look up the default style keyed by MarkInSlider rather than by
            // RangeBase. Without a matching theme style the control has no template and draws
            // nothing.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MarkInSlider), new FrameworkPropertyMetadata(typeof(MarkInSlider)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }


        /// <summary>
        /// The wrappers only forward to GetValue and SetValue. XAML, styles and bindings set the
        /// dependency property directly and bypass these wrappers, so logic added to a setter would
        /// not run in those cases.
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
    }
}
