/*
 * WPF window code-behind: the constructor loads the markup, and a click handler wired from that
 * markup closes the window.
 */
using System.Windows;


namespace TelreTor
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : Window
    {
        public AboutView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes without setting DialogResult, so the caller cannot tell how it was dismissed.
            Close();
        }
    }
}
