/*
 * Code-behind for the filters control; its constructor only builds the content declared in its
 * XAML.
 */
using System.Windows.Controls;

namespace TelreTor.UserControls
{
    /// <summary>
    /// Interaction logic for Filters.xaml
    /// </summary>
    public partial class Filters : UserControl
    {

        #region Constructors

        public Filters()
        {
            InitializeComponent();
        }

        #endregion

    }
}
