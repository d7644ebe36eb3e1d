using LanvaRen.ViewModels.MessageBoxServices;
using LanvaRen.Views.Windows.MessageBox;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// The program's message box: the product's message box under this program's name.
    /// </summary>
    public static class MessageBoxForm
    {
        /// <summary>
        /// Shows the text with an OK button.
        /// </summary>
        public static DialogResult Show(string text)
        {
            return Show(text, MessageBoxFormButtons.OK);
        }

        /// <summary>
        /// Shows the text with the given buttons; Yes answers DialogResult.Yes, OK answers DialogResult.OK.
        /// </summary>
        public static DialogResult Show(string text, MessageBoxFormButtons buttons)
        {
            PopupType popupType = buttons == MessageBoxFormButtons.YesNo ? PopupType.YesNo : PopupType.PopUpWithOkButton;
            return BriveDorMessageBoxForm.Show(text, popupType, WindowType.Shell);
        }
    }
}
