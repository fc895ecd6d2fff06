/*
 * Declares a RangeBase-derived templated control carrying six int dependency properties that live
 * beside the inherited range properties rather than replacing them. The static constructor
 * registers them once per type, and the CLR properties only read and write the stored values.
 * Nothing here keeps the values consistent with one another or with Minimum, Maximum and Value,
 * and the visuals come from the default style keyed by this type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CustomControlsLib
{
    public class MarkOutSlider: RangeBase
    {
        public static readonly DependencyProperty EW_ValueProperty;
        public static readonly DependencyProperty EW_MinProperty;
        public static readonly DependencyProperty EW_MaxProperty;
        public static readonly DependencyProperty EW_DecimalsToDisplayProperty;
        public static readonly DependencyProperty EW_LargeChangeProperty;
        public static readonly DependencyProperty EW_SmallChangeProperty;

        static MarkOutSlider()
        {
            // Reusing the names "EW_Value" and so on is allowed because the owner type here is
            // MarkOutSlider. Registering the same name twice for one owner would throw, and the
            // static constructor runs only once per type.
            EW_ValueProperty = DependencyProperty.Register("EW_Value", typeof(int), typeof(MarkOutSlider));
            EW_MinProperty = DependencyProperty.Register("EW_Min", typeof(int), typeof(MarkOutSlider));
            // Without metadata the default is 0, and nothing limits the stored value, so an EW_Min
            // above EW_Max, for example 20 and 5, is kept as set.
            EW_MaxProperty = DependencyProperty.Register("EW_Max", typeof(int), typeof(MarkOutSlider));
            EW_DecimalsToDisplayProperty = DependencyProperty.Register("EW_DecimalsToDisplay", typeof(int), typeof(MarkOutSlider));
            EW_LargeChangeProperty = DependencyProperty.Register("EW_LargeChange", typeof(int), typeof(MarkOutSlider));
            EW_SmallChangeProperty = DependencyProperty.Register("EW_SmallChange", typeof(int), typeof(MarkOutSlider));
            // Points the default style key at MarkOutSlider so that the theme style for this exact
            // type is applied instead of the RangeBase one.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MarkOutSlider), new FrameworkPropertyMetadata(typeof(MarkOutSlider)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }


        /// <summary>
        /// Because bindings and XAML call SetValue directly, this getter and setter must stay plain
        /// forwards. Checks added here would be skipped for every value that does not come through
        /// code.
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
