using LanvaRen.ViewModels.MessageBoxServices;
using LanvaRen.Views.UserControls.Message_Popup;
using System.Windows;
using System.Windows.Controls;
using DialogResult = System.Windows.Forms.DialogResult;

namespace LanvaRen.Views.Windows.MessageBox
{
    /// <summary>
    /// Shows a message with a popup of buttons in a modal BriveDorMessageWindow.
    /// </summary>
    public static class BriveDorMessageBoxForm
    {
        /// <summary>
        /// Shows the message with the popup for popupType over the window windowType names and
        /// returns the answer: OK, Yes, No or Cancel (Retry for Locate, Ignore for View Log);
        /// Cancel when the window is closed without a button.
        /// </summary>
        public static DialogResult Show(string message, PopupType popupType, WindowType windowType)
        {
            MessageBoxViewModelBase vm = new MessageBoxViewModelBase(message, popupType);
            BriveDorMessageWindow window = new BriveDorMessageWindow(vm);
            window.PopupHost.Content = CreatePopup(popupType);

            // WPF makes the first window of an application its MainWindow, which may be this one.
            Window mainWindow = Application.Current?.MainWindow;
            if (windowType == WindowType.Shell && mainWindow != null && mainWindow != window)
            {
                window.Owner = mainWindow;
            }
            window.ShowDialog();
            return vm.Result;
        }

        /// <summary>
        /// Makes the popup that holds the buttons of popupType.
        /// </summary>
        private static UserControl CreatePopup(PopupType popupType)
        {
            switch (popupType)
            {
                case PopupType.YesNo:
                    return new YesNoMessageBox();
                case PopupType.OkCancel:
                    return new PopupWithOkCancelButton();
                case PopupType.YesNoCancel:
                    return new PopupWithYesNoCancelButtons();
                case PopupType.RestoreSum:
                    return new PopupForRestoreSum();
                case PopupType.ServiceStop:
                    return new PopupForServiceStop();
                case PopupType.Shutdown:
                    return new PopupForShutdown();
                case PopupType.UpgradeContinue:
                    return new PopupForUpgradeContinue();
                case PopupType.UpgradeClose:
                    return new PopupforUpgradeClose();
                default:
                    return new PopupWithOkButton();
            }
        }
    }
}
