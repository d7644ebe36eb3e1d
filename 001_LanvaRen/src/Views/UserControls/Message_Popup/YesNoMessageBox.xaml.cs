/*
 * Popup content that answers a yes/no message box from the keyboard by executing the view model's
 * ClosePopUp command with "true" or "false".
 */
using LanvaRen.ViewModels.MessageBoxServices;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvaRen.Views.UserControls.Message_Popup
{
    /// <summary>
    /// Interaction logic for YesNoMessageBox.xaml
    /// </summary>
    public partial class YesNoMessageBox : UserControl
    {
        #region Constructor
        public YesNoMessageBox()
        {
            InitializeComponent();
            // Taking keyboard focus on load lets key events reach this control without a click
            // first.
            this.Loaded += (s, e) => { Keyboard.Focus(this);};
        }
        #endregion

        #region Events
        /// <summary>
        /// Closes the popup with "true" on Alt+Y or Enter
        /// and with "false" on Alt+N or Escape
        /// </summary>
        private void UserControl_KeyUp(object sender, KeyEventArgs e)
        {
            try {
                if (DataContext is MessageBoxViewModelBase) {
                    // && binds tighter than ||, so this matches Alt together with Y, or Return on
                    // its own. The No branch has the same shape with N or Escape.
                    if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.Y) || (e.Key == Key.Return)) {
                        (DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("true");
                        Keyboard.ClearFocus();
                    }
                    else if ((Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt)) && Keyboard.IsKeyDown(Key.N) || (e.Key == Key.Escape)) {
                        (DataContext as MessageBoxViewModelBase).ClosePopUp.Execute("false");
                        Keyboard.ClearFocus();
                    }
                    // Every key release is marked handled while the DataContext is a
                    // MessageBoxViewModelBase, including keys that match neither branch.
                    e.Handled = true;
                }
            } catch (Exception) { }
        }
        #endregion
    }
}
