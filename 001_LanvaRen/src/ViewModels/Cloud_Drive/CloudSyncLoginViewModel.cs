using IDComponent.ServerCall.UserManagementService;
using LanvaRen.ViewModels.Commands;
using System;

namespace LanvaRen.ViewModels.Cloud_Drive
{
    /// <summary>
    /// View model of the cloud drive sync verify window: checks the entered password against the
    /// signed-in account and tells the window when to close.
    /// </summary>
    public class CloudSyncLoginViewModel : CloudDriveCommon
    {
        #region Fields

        private string passwordText;
        private string message;
        private RelayCommand verifyCommand;
        private RelayCommand cancelCommand;
        private readonly AccountService accountService = new AccountService();

        #endregion

        #region Events

        /// <summary>
        /// Handler of the close request that carries the verification result.
        /// </summary>
        public delegate void CloudSyncLoginWindowCloseHandler(bool status);

        /// <summary>
        /// Handler of the close request without a result.
        /// </summary>
        public delegate void CloudSyncLoginWindowCancelHandler();

        /// <summary>
        /// Raised with true when the password was verified.
        /// </summary>
        public event CloudSyncLoginWindowCloseHandler CloudSyncLoginWindowCloseReceived;

        /// <summary>
        /// Raised when the user cancels.
        /// </summary>
        public event CloudSyncLoginWindowCancelHandler CloudSyncLoginWindowCancelReceived;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the password entered in the window.
        /// </summary>
        public string PasswordText
        {
            get { return passwordText; }
            set { passwordText = value; }
        }

        /// <summary>
        /// Gets or sets the message shown when the password is missing or wrong.
        /// </summary>
        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                RaisePropertyChanged("Message");
            }
        }

        /// <summary>
        /// Gets the command that verifies the password.
        /// </summary>
        public RelayCommand VerifyCommand
        {
            get
            {
                if (verifyCommand == null)
                {
                    verifyCommand = new RelayCommand(Verify);
                }
                return verifyCommand;
            }
        }

        /// <summary>
        /// Gets the command that closes the window without a result.
        /// </summary>
        public RelayCommand CancelCommand
        {
            get
            {
                if (cancelCommand == null)
                {
                    cancelCommand = new RelayCommand(Cancel);
                }
                return cancelCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks PasswordText through the account service; on success sets SyncStatus and asks
        /// the window to close with true, otherwise says what is wrong and leaves it open.
        /// </summary>
        private void Verify(object obj)
        {
            try
            {
                if (string.IsNullOrEmpty(PasswordText))
                {
                    Message = "Enter the account password.";
                    return;
                }

                if (!accountService.VerifyPassword(PasswordText))
                {
                    Message = "The password is incorrect.";
                    return;
                }

                Message = string.Empty;
                SyncStatus = true;
                CloudSyncLoginWindowCloseReceived?.Invoke(true);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in CloudSyncLoginViewModel.Verify: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks the window to close without a result.
        /// </summary>
        private void Cancel(object obj)
        {
            CloudSyncLoginWindowCancelReceived?.Invoke();
        }

        #endregion
    }
}
