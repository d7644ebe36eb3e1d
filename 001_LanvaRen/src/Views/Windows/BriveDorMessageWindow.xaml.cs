/*
 * Shows a message-box view model in a draggable window that closes itself when the view model
 * raises its close event. On closing it re-enables an owner window that is disabled.
 */
using LanvaRen.ViewModels.MessageBoxServices;
using LanvaRen.Views.Windows.NetworkPathBox;
using System.Windows;
using System.Windows.Input;

namespace LanvaRen.Views.Windows
{
    /// <summary>
    /// Interaction logic for BriveDorMessageWindow.xaml
    /// </summary>
    public partial class BriveDorMessageWindow : Window
    {
        public BriveDorMessageWindow(MessageBoxViewModelBase vm)
        {
            InitializeComponent();
            // Subscribing here lets the view model close the dialog by raising an event rather
            // than calling the window directly.
            vm.CloseWindowEvent += Vm_CloseWindowEvent;
            DataContext = vm;
        }

        private void Vm_CloseWindowEvent()
        {
            this.Close();
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// The owner is re-enabled only when it exists and is disabled, so a missing or already
        /// enabled owner is left alone.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.Owner != null && !this.Owner.IsEnabled)
            {
                this.Owner.IsEnabled = true;
            }
        }
    }
}
