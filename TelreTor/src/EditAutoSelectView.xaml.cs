using System.Windows;

/* ** REFERENCES ** */
using GalaSoft.MvvmLight.Messaging;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for EditAutoSelectView.xaml
    /// </summary>
    public partial class EditAutoSelectView : Window
    {
        public EditAutoSelectView()
        {
            // InitializeComponent must run first so the named Save and Cancel buttons exist.
            InitializeComponent();
        }
    }
}
