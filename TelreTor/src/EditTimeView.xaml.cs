using System.Windows;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for EditTimeView.xaml
    /// </summary>
    public partial class EditTimeView : Window
    {
        public EditTimeView()
        {
            InitializeComponent();
        }
    }
}
