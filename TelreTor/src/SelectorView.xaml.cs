using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;


namespace TelreTor
{
    /// <summary>
    /// Interaction logic for SelectorView.xaml
    /// </summary>
    public partial class SelectorView : UserControl
    {
        public SelectorView()
        {
            InitializeComponent();
            // The Filters and AudioInfo_List user controls inherit this DataContext.
            this.DataContext = new ViewModels.SelectorViewModel();
        }
        /// <summary>
        /// Wired to btnDownload's Click. btnFakeButton must stay Focusable, or Keyboard.Focus does
        /// nothing and the highlight stays; its 0x0 size keeps it invisible.
        /// </summary>
        private void btnDownload_Click( object sender, RoutedEventArgs e )
        {
            /* 
             *       Focus must be shifted to a fake button to turn off the 
             *       SelectedNameProperty for each item in the AVAILABLE list.
             *       Changing focus forces the hightlighting of the selected
             *       item to be lost.
             */
            Keyboard.Focus( btnFakeButton );
        }
    }
}
