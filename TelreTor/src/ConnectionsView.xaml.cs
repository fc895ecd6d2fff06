using System.Windows;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for ConnectionsView.xaml
    /// </summary>
    public partial class ConnectionsView : Window
    {
        public ConnectionsView()
        {
            InitializeComponent();
        }
    }
}
