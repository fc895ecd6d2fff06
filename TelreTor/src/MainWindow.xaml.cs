using System.ComponentModel;
using System.Windows;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model's close prompt sets e.Cancel when the user chooses Cancel.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ((ViewModels.MainWindowViewModel)DataContext).WindowIsClosingCommand.Execute(e);
        }
    }
}
