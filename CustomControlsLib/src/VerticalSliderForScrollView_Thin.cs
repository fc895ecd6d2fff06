/*
 * Defines a RangeBase-derived templated control with a caption and its own value range, all held
 * as dependency properties that the static constructor registers and CLR properties wrap. Value,
 * minimum and maximum are doubles, while the decimals and change steps are ints. No code here
 * links any of them to the inherited RangeBase properties or keeps EW_Value between EW_Min and
 * EW_Max. The appearance comes from the default style keyed by this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CustomControlsLib
{
    public class VerticalSliderForScrollView_Thin: RangeBase
    {
        public static readonly DependencyProperty EW_CaptionProperty;
        public static readonly DependencyProperty EW_ValueProperty;
        public static readonly DependencyProperty EW_MinProperty;
        public static readonly DependencyProperty EW_MaxProperty;
        public static readonly DependencyProperty EW_DecimalsToDisplayProperty;
        public static readonly DependencyProperty EW_LargeChangeProperty;
        public static readonly DependencyProperty EW_SmallChangeProperty;

        static VerticalSliderForScrollView_Thin()
        {
            EW_CaptionProperty = DependencyProperty.Register("EW_Caption", typeof(string), typeof(VerticalSliderForScrollView_Thin));
            // Registered as double with a default of 0.0. Calling SetValue directly with a boxed
            // int such as 5 throws ArgumentException, because the value's type must match the
            // registered one. XAML strings are converted to double, and the wrapper already takes
            // a double.
            EW_ValueProperty = DependencyProperty.Register("EW_Value", typeof(double), typeof(VerticalSliderForScrollView_Thin));
            EW_MinProperty = DependencyProperty.Register("EW_Min", typeof(double), typeof(VerticalSliderForScrollView_Thin));
            EW_MaxProperty = DependencyProperty.Register("EW_Max", typeof(double), typeof(VerticalSliderForScrollView_Thin));
            // These three stay int beside the double range, so EW_SmallChange cannot hold a
            // fractional step such as 0.5. With no metadata they default to 0 and have no
            // callbacks or limits.
            EW_DecimalsToDisplayProperty = DependencyProperty.Register("EW_DecimalsToDisplay", typeof(int), typeof(VerticalSliderForScrollView_Thin));
            EW_LargeChangeProperty = DependencyProperty.Register("EW_LargeChange", typeof(int), typeof(VerticalSliderForScrollView_Thin));
            EW_SmallChangeProperty = DependencyProperty.Register("EW_SmallChange", typeof(int), typeof(VerticalSliderForScrollView_Thin));
            // Directs WPF to the theme style keyed by VerticalSliderForScrollView_Thin. Without
            // that style the control has no template.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(VerticalSliderForScrollView_Thin), new FrameworkPropertyMetadata(typeof(VerticalSliderForScrollView_Thin)));
        }

        /// <summary>
        /// Empty body: nothing from the template is fetched or connected when it is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
        }

        public string EW_Caption
        {
            get { return (string)GetValue(EW_CaptionProperty); }
            set { SetValue(EW_CaptionProperty, value); }
        }
        /// <summary>
        /// The getter's cast to double relies on the registered type, so any change to the type in
        /// Register has to be made here and in the setter as well.
        /// </summary>
        public double EW_Value
        {
            get { return (double)GetValue(EW_ValueProperty); }
            set { SetValue(EW_ValueProperty, value); }
        }
        public double EW_Min
        {
            get { return (double)GetValue(EW_MinProperty); }
            set { SetValue(EW_MinProperty, value); }
        }
        public double EW_Max
        {
            get { return (double)GetValue(EW_MaxProperty); }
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
