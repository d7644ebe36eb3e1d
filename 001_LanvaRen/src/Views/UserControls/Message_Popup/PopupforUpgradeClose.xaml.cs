/*
 * Closes an upgrade prompt from the keyboard through ClosePopUp on the MessageBoxViewModelBase in
 * DataContext. Focus is taken on Loaded so KeyUp reaches the control. Alt+U passes "true", Alt+C
 * or Escape passes "false", and Return matches neither branch.
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for PopupforUpgradeClose.xaml
    /// </summary>
    public partial class PopupforUpgradeClose : UserControl
    {
        public PopupforUpgradeClose()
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
                    // Alt and the letters are read from the live keyboard state through
                    // Keyboard.IsKeyDown. The U branch is tried first, so it wins if C is also
                    // held.
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.U))
                    {
                        (this.DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("true");
                        Keyboard.ClearFocus();
                    }
                    else if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.C) || e.Key == Key.Escape)
                    {
                        (this.DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("false");
                        Keyboard.ClearFocus();
                    }
                    // Handled is set for every key once the DataContext matches.
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
