/*
 * Runs a single-answer popup that closes through ClosePopUp with "true" on the
 * MessageBoxViewModelBase in DataContext. It closes from Alt+O, from Escape, or from a hyperlink
 * click. Loaded gives the control keyboard focus for KeyUp, and each time the control becomes
 * visible, focus moves on to OkButton.
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for PopupWithOkButton.xaml
    /// </summary>
    public partial class PopupWithOkButton : UserControl
    {
        public PopupWithOkButton()
        {
            this.InitializeComponent();

            this.Loaded += (s, e) =>
            {
                Keyboard.Focus(this);
            };
        }

        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (this.DataContext is MessageBoxViewModelBase)
                {
                    // Only Alt+O or Escape close the popup here; Return is not tested in this
                    // handler.
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.O) || e.Key == Key.Escape)
                    {
                        Keyboard.ClearFocus();
                        (this.DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("true");
                    }
                    // Handled is set even when no shortcut matches, so any key stops here once the
                    // DataContext matches.
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }

        private void PopupWithOkButton_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.IsVisible)
            {
                // Focus is queued on the dispatcher rather than set inside the visibility
                // callback, so it runs after the current change has been processed.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    OkButton.Focus();
                }));
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The link opens first and outside the try, so the popup closes only after
            // Process.Start returns without throwing.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            try
            {
                if (this.DataContext is MessageBoxViewModelBase)
                {
                    (this.DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("true");
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
