using System.Windows.Controls;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for UtilityView.xaml
    /// </summary>
    public partial class UtilityView : UserControl
    {
        public UtilityView()
        {
            // Loads the XAML tree; the control holds a single Utility label.
            InitializeComponent();
        }
    }
}
