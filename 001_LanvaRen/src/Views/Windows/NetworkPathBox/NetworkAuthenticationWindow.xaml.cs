/*
 * Shows a network-credentials dialog for a given server name, using a view model built from that
 * name. The view model reports the validation result through updateSuccess, which is stored in
 * Validated. It ends the dialog through NetworkWindowAuthentication, which closes the window
 * whether or not validation succeeded. Two buttons also simply close the window.
 */
using LanvaRen.ViewModels.Folder_Selection;
using System;
using System.Windows;
using System.Windows.Input;

namespace LanvaRen.Views.Windows.NetworkPathBox
{
    /// <summary>
    /// Interaction logic for NetworkAuthenticationWindow.xaml
    /// </summary>
    public partial class NetworkAuthenticationWindow : Window
    {
        public NetworkAuthenticationWindowViewModel networkAuthenticationWindowViewModel;
        /// <summary>
        /// Stays false unless the view model raises updateSuccess; read it after the window has
        /// closed.
        /// </summary>
        public bool Validated;
        public NetworkAuthenticationWindow(string serverName)
        {
            InitializeComponent();
            networkAuthenticationWindowViewModel = new NetworkAuthenticationWindowViewModel(serverName);
            DataContext = networkAuthenticationWindowViewModel;
            networkAuthenticationWindowViewModel.updateSuccess += NetworkAuthenticationWindowViewModel_updateSuccess;
            networkAuthenticationWindowViewModel.NetworkWindowAuthentication += NetworkAuthenticationWindow_NetworkWindowAuthentication;
        }
        private void NetworkAuthenticationWindowViewModel_updateSuccess(bool obj)
        {
            Validated = obj;
        }

        void NetworkAuthenticationWindow_NetworkWindowAuthentication(bool isSuccess)
        {
            // isSuccess is ignored here; the result reaches callers only through Validated.
            this.Close();
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Close_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // If Owner is null, the property access throws and the empty catch lets closing go on,
            // so this owner check never blocks the window from closing.
            try
            {
                if (!this.Owner.IsEnabled)
                {
                    this.Owner.IsEnabled = true;
                }
            }
            catch (Exception)
            {

            }

        }
    }
}
