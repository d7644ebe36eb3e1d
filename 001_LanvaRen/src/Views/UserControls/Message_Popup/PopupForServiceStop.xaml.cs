/*
 * Closes a popup from the keyboard by running ClosePopUp with "true" on the
 * MessageBoxViewModelBase held in DataContext. Focus is taken on Loaded so KeyUp reaches the
 * control. Alt+O, Escape and Return all take this same path, and focus is cleared afterwards.
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for PopupForServiceStop.xaml
    /// </summary>
    public partial class PopupForServiceStop : UserControl
    {
        public PopupForServiceStop()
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
                    // Because && binds tighter than ||, Escape or Return alone triggers the close
                    // without Alt.
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.O) || e.Key == Key.Escape || e.Key == Key.Return)
                    {
                        (this.DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("true");
                        Keyboard.ClearFocus();
                    }
                    e.Handled = true;
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
