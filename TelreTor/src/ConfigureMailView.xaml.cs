using System.Windows;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for ConfigureMailView.xaml
    /// </summary>
    public partial class ConfigureMailView : Window
    {
        public ConfigureMailView()
        {
            InitializeComponent();
        }
    }
}
