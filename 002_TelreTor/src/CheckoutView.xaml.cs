using System.Windows;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for CheckoutView.xaml
    /// </summary>
    public partial class CheckoutView : Window
    {
        public CheckoutView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cancel only closes the window; it is wired by Click in the XAML.
        /// </summary>
        private void btnCancel_Click( object sender, RoutedEventArgs e )
        {
            Close();
        }
    }
}
