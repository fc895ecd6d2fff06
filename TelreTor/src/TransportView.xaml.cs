using System.Runtime.Remoting.Messaging;
using System.Windows.Controls;

/* ** REFERENCES ** */
using System.Windows;
using System.Windows.Input;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for TransportView.xaml
    /// </summary>
    public partial class TransportView : UserControl
    {
        public TransportView()
        {
            InitializeComponent();
            // Setting DataContext here overrides any inherited context, so bindings in this
            // control resolve against a new TransportViewModel per instance.
            this.DataContext = new ViewModels.TransportViewModel();
        }

        private void btnPlay_Click(object sender, RoutedEventArgs e)
        {
            /*
             *        Focus must be shifted to a fake button to turn off the 
             *        button-highlight caused by the Macro AssignHotkeysToPlay.
             *        Changing focus forces the revert of the other button's appearance.
             */
            System.Windows.Input.Keyboard.Focus( btnFakeButton );
        }

        /// <summary>
        /// Same focus move as Play; both use the zero-size btnFakeButton declared beside Browse.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            /*
             *        Focus must be shifted to a fake button to turn off the 
             *        button-highlight caused by the Macro AssignHotkeysToBrowse.
             *        Changing focus forces the revert of the other button's appearance.
             */
            System.Windows.Input.Keyboard.Focus( btnFakeButton );
        }
    }
}
