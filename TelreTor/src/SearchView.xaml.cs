using System.Windows;
using System.Windows.Controls;

namespace TelreTor
{
    /// <summary>
    /// Interaction logic for SearchView.xaml
    /// </summary>
    public partial class SearchView : Window
    {
        public SearchView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The init message sets the selected station without a change notice, after the window is
        /// made and before it is shown: the station box reads it again here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            cbxStation.GetBindingExpression(ComboBox.SelectedItemProperty).UpdateTarget();
        }

        /// <summary>
        /// Sends the chosen result on; a selection cleared by Clear sends nothing.
        /// </summary>
        private void dgResults_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (dgResults.SelectedItem != null)
                ((ViewModels.Search.SearchViewModel)DataContext).SearchItemsSelectedCommand.Execute(dgResults.SelectedItem);
        }
    }
}
