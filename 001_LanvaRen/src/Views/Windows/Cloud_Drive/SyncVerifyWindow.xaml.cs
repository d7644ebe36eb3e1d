/*
 * Shows a cloud-sync login dialog backed by a view model it creates itself, and closes when the
 * view model signals either completion or cancel. The completion signal's status is stored in
 * _status before closing, so code that showed the dialog can read the result afterwards. Cancel
 * leaves _status unchanged, which is false unless it was set earlier. Password text is pushed into
 * the view model from the password box's change event.
 */
using LanvaRen.ViewModels.Cloud_Drive;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace LanvaRen.Views.Windows.Cloud_Drive
{
    /// <summary>
    /// Interaction logic for SyncVerifyWindow.xaml
    /// </summary>
    public partial class SyncVerifyWindow : Window
    {
        private CloudSyncLoginViewModel vm;
        public bool _status;
        public SyncVerifyWindow()
        {
            InitializeComponent();
            vm = new CloudSyncLoginViewModel();
            vm.CloudSyncLoginWindowCloseReceived += Vm_CloudSyncLoginWindowCloseReceived;
            vm.CloudSyncLoginWindowCancelReceived += Vm_CloudSyncLoginWindowCancelReceived;
            DataContext = vm;
        }

        private void Vm_CloudSyncLoginWindowCancelReceived()
        {
            this.Close();
        }

        private void Vm_CloudSyncLoginWindowCloseReceived(bool status)
        {
            // Set before Close so callers that read _status after the window closes see the value.
            _status = status;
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

            if (this.Owner != null && !this.Owner.IsEnabled)
            {
                this.Owner.IsEnabled = true;
            }

        }
        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as CloudSyncLoginViewModel;

            if (viewModel != null)
            {
                // The cast assumes this handler is attached only to a PasswordBox. The password is
                // copied by hand because PasswordBox.Password is not a bindable dependency
                // property.
                var pwdBox = (System.Windows.Controls.PasswordBox)sender;
                viewModel.PasswordText = pwdBox.Password;
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Space)
            {
                e.Handled = true;
            }

        }
    }
}
