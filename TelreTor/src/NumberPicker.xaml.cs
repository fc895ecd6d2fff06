/*
 * Code-behind for a window that loads its markup and closes when a button handler runs.
 */
using System.Windows;

// ** Models ** //
using Models;
// ** Other ** //
using GalaSoft.MvvmLight.Messaging;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for NumberPicker.xaml
    /// </summary>
    public partial class NumberPicker : Window
    {
        public NumberPicker()
        {
            // Must run first, since it builds the elements that the markup declares and attaches
            // their handlers, including Button_Click.
            InitializeComponent();
        }

        private void Button_Click( object sender, RoutedEventArgs e )
        {
            Close();
        }
    }
}
