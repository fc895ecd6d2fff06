using System.Windows;
using System.Windows.Controls;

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

        /// <summary>
        /// "Configure Mail..." opens the mail settings, then the box shows "Mail" again so that it
        /// can be chosen anew.
        /// </summary>
        private void MailOptions_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            ComboBox options = (ComboBox)sender;
            if (options.SelectedIndex != 1) return;

            options.SelectedIndex = 0;
            ((ViewModels.CheckoutViewModel)DataContext).cmdEdit.Execute(null);
        }
    }
}
