using System.Windows;

namespace TelreTor.Services
{
    /// <summary>
    /// Opens and closes the program's windows. Each view model keeps its own DialogService and
    /// closes through it what it opened; a Close with nothing open does nothing. Init creates a
    /// window, and with it the view model that its XAML sets as DataContext, without showing it,
    /// so that a message sent next reaches that view model; ShowDialog then shows it modally.
    /// </summary>
    public class DialogService
    {
        #region Windows

        Window connectionsView;
        Window numberPicker;
        Window checkoutView;
        Window configureMailView;
        Window searchView;
        Window editTimeView;
        Window cartView;
        Window editAutoSelectView;

        #endregion

        public DialogService()
        {
        }

        #region Connections, About and Mail

        public void ShowDialog_ConnectionsView()
        {
            connectionsView = Init(new ConnectionsView());
            connectionsView.ShowDialog();
        }

        public void CloseDialog_ConnectionsView()
        {
            Close(connectionsView);
        }

        public void ShowDialog_About()
        {
            Init(new AboutView()).ShowDialog();
        }

        public void ShowDialog_ConfigureMailView()
        {
            configureMailView = Init(new ConfigureMailView());
            configureMailView.ShowDialog();
        }

        public void CloseDialog_ConfigureMailView()
        {
            Close(configureMailView);
        }

        #endregion

        #region Number Picker

        /// <summary>
        /// Places the picker at the given screen point.
        /// </summary>
        public void Init_NumberPicker(int left, int top)
        {
            numberPicker = Init(new NumberPicker());
            numberPicker.WindowStartupLocation = WindowStartupLocation.Manual;
            numberPicker.Left = left;
            numberPicker.Top = top;
        }

        public void ShowDialog_NumberPicker()
        {
            if (numberPicker != null) numberPicker.ShowDialog();
        }

        public void CloseDialog_NumberPicker()
        {
            Close(numberPicker);
        }

        #endregion

        #region Cart and Checkout

        public void Init_CartView()
        {
            cartView = Init(new CartView());
        }

        public void ShowDialog_CartView()
        {
            if (cartView != null) cartView.ShowDialog();
        }

        public void Init_CheckoutView()
        {
            checkoutView = Init(new CheckoutView());
        }

        public void ShowDialog_CheckoutView()
        {
            if (checkoutView != null) checkoutView.ShowDialog();
        }

        public void CloseDialog_CheckoutView()
        {
            Close(checkoutView);
        }

        #endregion

        #region Edit Time and Auto Select

        public void Init_EditTimeView()
        {
            editTimeView = Init(new EditTimeView());
        }

        public void ShowDialog_EditTimeView()
        {
            if (editTimeView != null) editTimeView.ShowDialog();
        }

        public void CloseDialog_EditTimeView()
        {
            Close(editTimeView);
        }

        public void Init_EditAutoSelectView()
        {
            editAutoSelectView = Init(new EditAutoSelectView());
        }

        public void ShowDialog_EditAutoSelectView()
        {
            if (editAutoSelectView != null) editAutoSelectView.ShowDialog();
        }

        public void CloseDialog_EditAutoSelectView()
        {
            Close(editAutoSelectView);
        }

        #endregion

        #region Search

        public void Init_SearchView()
        {
            searchView = Init(new SearchView());
        }

        /// <summary>
        /// The search window stays open beside the main window.
        /// </summary>
        public void Show_SearchView()
        {
            if (searchView != null) searchView.Show();
        }

        public void Close_SearchView()
        {
            Close(searchView);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The main window owns the dialog; once closed, the window is forgotten.
        /// </summary>
        Window Init(Window window)
        {
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow != window)
                window.Owner = Application.Current.MainWindow;

            window.Closed += (sender, e) =>
            {
                if (connectionsView == window) connectionsView = null;
                if (numberPicker == window) numberPicker = null;
                if (checkoutView == window) checkoutView = null;
                if (configureMailView == window) configureMailView = null;
                if (searchView == window) searchView = null;
                if (editTimeView == window) editTimeView = null;
                if (cartView == window) cartView = null;
                if (editAutoSelectView == window) editAutoSelectView = null;
            };
            return window;
        }

        void Close(Window window)
        {
            if (window != null) window.Close();
        }

        #endregion
    }
}
