/*
 * Maps keyboard shortcuts on a popup to commands of the MessageBoxViewModelBase set as its
 * DataContext. The control takes keyboard focus when loaded so that its KeyUp handler receives
 * keys. On each key release it checks Alt+L and Alt+V, each allowed only while the view model's
 * IsLocateVisible or IsViewLogVisible flag is set. Alt+C, Escape or Return run ClosePopUp with
 * "false".
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for PopupForRestoreSum.xaml
    /// </summary>
    public partial class PopupForRestoreSum : UserControl
    {
        /// <summary>
        /// Read again from DataContext on every key release, so it follows any later DataContext
        /// change.
        /// </summary>
        private MessageBoxViewModelBase messageBoxVM;

        public PopupForRestoreSum()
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
                    messageBoxVM = (MessageBoxViewModelBase)this.DataContext;

                    if (messageBoxVM.IsLocateVisible)
                    {
                        // Alt and the letter are read from the live keyboard state through
                        // Keyboard.IsKeyDown, not from e.Key.
                        if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.L))
                        {
                            messageBoxVM.Locate.Execute("true");
                            Keyboard.ClearFocus();
                        }
                    }
                    if (messageBoxVM.IsViewLogVisible)
                    {
                        if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.V))
                        {
                            messageBoxVM.ViewLog.Execute("true");
                            Keyboard.ClearFocus();
                        }
                    }
                    // These are separate ifs, so after Locate or ViewLog runs the close test is
                    // still checked in the same event. Because && binds tighter than ||, Escape or
                    // Return alone closes without Alt.
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.C) || e.Key == Key.Escape || e.Key == Key.Return)
                    {
                        messageBoxVM.ClosePopUp.Execute("false");
                        Keyboard.ClearFocus();
                    }
                    // Every key is marked handled once the DataContext matches, so it does not
                    // bubble to parent elements.
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
