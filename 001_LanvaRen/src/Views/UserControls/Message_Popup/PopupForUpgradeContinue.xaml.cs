/*
 * Answers an upgrade-continue prompt from the keyboard through CloseUpgradeContinuePopUp on the
 * MessageBoxViewModelBase in DataContext. Focus is taken on Loaded so KeyUp reaches the control.
 * Alt+U passes "true", Alt+C or Escape passes "false", and Return matches neither branch.
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for PopupForUpgradeContinue.xaml
    /// </summary>
    public partial class PopupForUpgradeContinue : UserControl
    {
        public PopupForUpgradeContinue()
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
                    // Keys are read from the live keyboard state via Keyboard.IsKeyDown. This
                    // branch is tested first, so it wins if U and C are both held with Alt.
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.U))
                    {
                        (this.DataContext as MessageBoxViewModelBase).CloseUpgradeContinuePopUp.Execute("true");
                        Keyboard.ClearFocus();
                    }
                    else if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.C) || e.Key == Key.Escape)
                    {
                        (this.DataContext as MessageBoxViewModelBase).CloseUpgradeContinuePopUp.Execute("false");
                        Keyboard.ClearFocus();
                    }
                    // Handled is set for every key once the DataContext matches, so keys do not
                    // bubble further.
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
