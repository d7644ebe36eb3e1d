/*
 * Code-behind for a dialog that gathers a UNC path, user name and password for a network location
 * and hands validation to its view model. The constructor creates the view model, subscribes to
 * its four events and only then loads paths, so events raised during loading already reach the
 * window. Events flow both ways. The view model pushes the password into the box, clears the path
 * combo box, marks a closed status and closes the window. The input handlers update its
 * reset-button flag and selected path and trigger validation. Handler errors are logged through
 * the view model's UI trace.
 */
using LanvaRen.ViewModels.Folder_Selection;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvaRen.Views.Windows.NetworkPathBox
{
    /// <summary>
    /// Interaction logic for VerifyNetworkPathWindow.xaml
    /// </summary>
    public partial class VerifyNetworkPathWindow : Window
    {
        public VerifyNetworkPathWindowViewModel VerifyNetworkPathWindowVM;
        /// <summary>
        /// Becomes true only when the view model raises UpdateClosedStatus; nothing here resets it.
        /// </summary>
        public bool status;
        public VerifyNetworkPathWindow()
        {
            InitializeComponent();
            VerifyNetworkPathWindowVM = new VerifyNetworkPathWindowViewModel();
            this.DataContext = VerifyNetworkPathWindowVM;
            VerifyNetworkPathWindowVM.OnVerifyPasswordChanged += VerifyNetworkPathWindowVM_OnVerifyPasswordChanged;
            VerifyNetworkPathWindowVM.CloseNetworkPopup += VerifyNetworkPathWindowVM_CloseNetworkPopup;
            VerifyNetworkPathWindowVM.UpdateClosedStatus += VerifyNetworkPathWindowVM_UpdateClosedStatus;
            VerifyNetworkPathWindowVM.ClearComboBoxSelectedItem += VerifyNetworkPathWindowVM_ClearComboBoxSelectedItem;
            VerifyNetworkPathWindowVM.NetworkPath_Load();
        }
        private void VerifyNetworkPathWindowVM_ClearComboBoxSelectedItem()
        {
            // If an item was selected, clearing it raises SelectionChanged, which calls back into
            // the view model's SelectedIndexChanged.
            cmbUNCPath.SelectedItem = null;
            // Sets the fifth row of the location grid to a fixed height of 30; the index assumes
            // the grid defines at least five rows.
            locationGrid.RowDefinitions[4].Height = new GridLength(30);
        }

        private void VerifyNetworkPathWindowVM_UpdateClosedStatus()
        {
            status = true;
        }

        private void VerifyNetworkPathWindowVM_CloseNetworkPopup()
        {
            this.Close();
        }

        private void VerifyNetworkPathWindowVM_OnVerifyPasswordChanged(object sender, string e)
        {
            // PasswordBox.Password cannot be data-bound, so the view model sets the box through
            // this event instead.
            passwordBox.Password = e;
        }

        private void Window_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // DragMove throws InvalidOperationException unless the left button is down, so it
                // is called only for left-button presses. Any other failure is logged rather than
                // raised.
                if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.DragMove();
                }
            }
            catch (Exception exception)
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.Window_MouseDown: " + exception.ToString());
            }
        }

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The view model is told to abort validation before the window closes. If that
                // call throws, Close is skipped and the window stays open with the error logged.
                VerifyNetworkPathWindowVM.AbortValidation();
                this.Close();
            }
            catch (Exception exception)
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.CloseButtonClick: " + exception.ToString());
            }
        }

        private void cmbUNCPath_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The null-conditional call skips selection changes that arrive before the
                // constructor assigns the view model.
                VerifyNetworkPathWindowVM?.SelectedIndexChanged();
            }
            catch (Exception exception)
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.cmbUNCPath_SelectionChanged: " + exception.ToString());
            }


        }

        private void Window_MouseDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
                {
                    this.DragMove();
                }
            }
            catch (Exception exception )
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.Window_MouseDown_1: " + exception.ToString());
            }
           
        }

        /// <summary>
        /// Reset stays enabled while any of the three inputs has content. The user name counts only
        /// after trimming, so a name of "   " with an empty path and password gives false.
        /// </summary>
        private void txtUserName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(txtUncPath.Text) && string.IsNullOrEmpty(txtUserName.Text.Trim()) && string.IsNullOrEmpty(passwordBox.Password))
                {
                    VerifyNetworkPathWindowVM.IsResetBtnEnabled = false;
                }
                else
                {
                    VerifyNetworkPathWindowVM.IsResetBtnEnabled = true;
                }
                // Moves the path box's caret to its end, e.g. index 12 for a 12-character path,
                // whenever the user name text changes.
                txtUncPath.CaretIndex = txtUncPath.Text.Length;
            }
            catch (Exception exception)
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.txtUserName_TextChanged: " + exception.ToString());
            }
        }

        private void txtUncPath_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                // Same reset rule as the user name handler, rerun when the path text changes.
                if (string.IsNullOrEmpty(txtUncPath.Text) && string.IsNullOrEmpty(txtUserName.Text.Trim()) && string.IsNullOrEmpty(passwordBox.Password))
                {
                    VerifyNetworkPathWindowVM.IsResetBtnEnabled = false;
                }
                else
                {
                    VerifyNetworkPathWindowVM.IsResetBtnEnabled = true;
                }
            }
            catch (Exception exception)
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.txtUncPath_TextChanged: " + exception.ToString());
            }
        }

        private void passwordBox_PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Same reset rule again; together the three handlers keep IsResetBtnEnabled
                // current whichever input changes.
                if (string.IsNullOrEmpty(txtUncPath.Text) && string.IsNullOrEmpty(txtUserName.Text.Trim()) && string.IsNullOrEmpty(passwordBox.Password))
                {
                    VerifyNetworkPathWindowVM.IsResetBtnEnabled = false;
                }
                else
                {
                    VerifyNetworkPathWindowVM.IsResetBtnEnabled = true;
                }
            }
            catch (Exception exception)
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.passwordBox_PasswordChanged: " + exception.ToString());
            }
        }
        /// <summary>
        /// PreviewKeyDown tunnels down from the window, so Return is caught before the focused
        /// control sees it.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key == System.Windows.Input.Key.Return)
                {
                    if (VerifyNetworkPathWindowVM.IsValidateBtnEnabled)
                    {
                        VerifyNetworkPathWindowVM.ValidateCommandExecute(passwordBox);
                        // Handled is set only when validation runs, so Return still reaches the
                        // focused control while the validate button is disabled.
                        e.Handled = true;
                    }
                }
            }
            catch (Exception exception)
            {
                this.VerifyNetworkPathWindowVM.ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindow.Window_PreviewKeyDown: " + exception.ToString());
            }

        }

        private void cmbUNCPath_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // If sender is not a ComboBox, cmb is null and the resulting exception is dropped
                // by the empty catch, leaving UncPathSelected unchanged.
                ComboBox cmb = sender as ComboBox;
                // Copies the combo box's current text, whether typed or selected, into the view
                // model's selected path.
                VerifyNetworkPathWindowVM.UncPathSelected = cmb.Text;
            }
            catch (Exception exception)
            {

            }

        }
    }
}
