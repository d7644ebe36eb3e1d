/*
 * Maps three answers of a popup to commands of the MessageBoxViewModelBase in DataContext. After
 * Loaded focuses the control, KeyUp runs ClosePopUp with "true" for Alt+Y or Return. It runs
 * CancelCommand with "false" for Alt+N, and ClosePopUp with "false" for Alt+C or Escape. Focus is
 * cleared after any of them.
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for PopupWithYesNoCancelButtons.xaml
    /// </summary>
    public partial class PopupWithYesNoCancelButtons : UserControl
    {
        public PopupWithYesNoCancelButtons()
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
                    // Branches are tried in Y, N, C order and only the first match runs, so
                    // holding several letters with Alt picks the earliest one.
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.Y) || e.Key == Key.Return)
                    {
                        (this.DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("true");
                        Keyboard.ClearFocus();
                    }
                    else if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.N))
                    {
                        (this.DataContext as MessageBoxViewModelBase).CancelCommand.Execute("false");
                        Keyboard.ClearFocus();
                    }
                    else if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.C) || e.Key == Key.Escape)
                    {
                        (this.DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("false");
                        Keyboard.ClearFocus();
                    }
                    // Handled is set even when no branch matches, so unrelated keys stop here too.
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
