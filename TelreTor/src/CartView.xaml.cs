/*
 * Cart window code-behind: the constructor loads the XAML markup, and the close button's click
 * handler closes the window.
 */
using System.Windows;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for CartView.xaml
    /// </summary>
    public partial class CartView : Window
    {
        public CartView()
        {
            InitializeComponent();
        }

        private void btnClose_Click( object sender, RoutedEventArgs e )
        {
            Close();
        }
    }
}
