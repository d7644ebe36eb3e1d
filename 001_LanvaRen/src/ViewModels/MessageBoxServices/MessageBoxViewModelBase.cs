using LanvaRen.ViewModels.BaseViewModels;
using LanvaRen.ViewModels.Commands;
using System;
using System.Windows.Forms;

namespace LanvaRen.ViewModels.MessageBoxServices
{
    /// <summary>
    /// View model of a message box: its message, the commands its popup's buttons and keys run,
    /// and the answer they record before closing the window.
    /// </summary>
    public class MessageBoxViewModelBase : BaseViewModel
    {
        #region Fields
        private readonly PopupType popupType;
        #endregion

        #region Events
        /// <summary>
        /// Raised once an answer is recorded; the message window closes on it.
        /// </summary>
        public event Action CloseWindowEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Gets the message shown above the popup's buttons.
        /// </summary>
        public string Message { get; }

        /// <summary>
        /// Gets the answer: Cancel until a button or key gives another.
        /// </summary>
        public DialogResult Result { get; private set; } = DialogResult.Cancel;

        /// <summary>
        /// Gets whether the Locate action is offered (restore summary only).
        /// </summary>
        public bool IsLocateVisible { get; }

        /// <summary>
        /// Gets whether the View Log action is offered (restore summary only).
        /// </summary>
        public bool IsViewLogVisible { get; }

        /// <summary>
        /// "true": Yes for the yes/no popups, else OK; "false": No for YesNo, else Cancel.
        /// </summary>
        public RelayCommand ClosePopUp { get; }

        /// <summary>
        /// The No of the yes/no/cancel popup: answers No.
        /// </summary>
        public RelayCommand CancelCommand { get; }

        /// <summary>
        /// Locate in the restore summary: answers DialogResult.Retry.
        /// </summary>
        public RelayCommand Locate { get; }

        /// <summary>
        /// View Log in the restore summary: answers DialogResult.Ignore.
        /// </summary>
        public RelayCommand ViewLog { get; }

        /// <summary>
        /// "true" shuts the machine down and answers OK; "false" answers Cancel.
        /// </summary>
        public RelayCommand CloseShutdownPopUp { get; }

        /// <summary>
        /// "true" answers OK (continue the upgrade); "false" answers Cancel.
        /// </summary>
        public RelayCommand CloseUpgradeContinuePopUp { get; }
        #endregion

        #region Constructor
        public MessageBoxViewModelBase(string message, PopupType popupType)
        {
            Message = message;
            this.popupType = popupType;
            IsLocateVisible = popupType == PopupType.RestoreSum;
            IsViewLogVisible = popupType == PopupType.RestoreSum;
            ClosePopUp = new RelayCommand(OnClosePopUp);
            CancelCommand = new RelayCommand(p => Answer(DialogResult.No));
            Locate = new RelayCommand(p => Answer(DialogResult.Retry));
            ViewLog = new RelayCommand(p => Answer(DialogResult.Ignore));
            CloseShutdownPopUp = new RelayCommand(OnCloseShutdownPopUp);
            CloseUpgradeContinuePopUp = new RelayCommand(p => Answer(IsTrue(p) ? DialogResult.OK : DialogResult.Cancel));
        }
        #endregion

        #region Methods
        private void OnClosePopUp(object parameter)
        {
            bool isYesNo = popupType == PopupType.YesNo || popupType == PopupType.YesNoCancel;
            if (IsTrue(parameter))
            {
                Answer(isYesNo ? DialogResult.Yes : DialogResult.OK);
            }
            else
            {
                // YesNoCancel's "false" button is Cancel; its No runs CancelCommand.
                Answer(popupType == PopupType.YesNo ? DialogResult.No : DialogResult.Cancel);
            }
        }

        private void OnCloseShutdownPopUp(object parameter)
        {
            if (IsTrue(parameter))
            {
                try
                {
                    ObjUtil.ShutdownSystem();
                }
                catch (Exception ex)
                {
                    ObjUtil.Write_UITrace("Error in MessageBoxViewModelBase.OnCloseShutdownPopUp: " + ex.Message);
                }
                Answer(DialogResult.OK);
            }
            else
            {
                Answer(DialogResult.Cancel);
            }
        }

        /// <summary>
        /// The popups pass "true" for yes/OK and "false" for no/cancel.
        /// </summary>
        private static bool IsTrue(object parameter)
        {
            return parameter as string == "true";
        }

        /// <summary>
        /// Records the answer and closes the window.
        /// </summary>
        private void Answer(DialogResult result)
        {
            Result = result;
            CloseWindowEvent?.Invoke();
        }
        #endregion
    }
}
