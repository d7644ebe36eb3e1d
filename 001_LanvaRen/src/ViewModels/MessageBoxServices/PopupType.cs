namespace LanvaRen.ViewModels.MessageBoxServices
{
    /// <summary>
    /// The popup with buttons that a message box shows under its message.
    /// </summary>
    public enum PopupType
    {
        /// <summary>
        /// PopupWithOkButton: OK.
        /// </summary>
        PopUpWithOkButton,

        /// <summary>
        /// YesNoMessageBox: Yes and No.
        /// </summary>
        YesNo,

        /// <summary>
        /// PopupWithOkCancelButton: OK and Cancel.
        /// </summary>
        OkCancel,

        /// <summary>
        /// PopupWithYesNoCancelButtons: Yes, No and Cancel.
        /// </summary>
        YesNoCancel,

        /// <summary>
        /// PopupForRestoreSum: Locate, View Log and Close.
        /// </summary>
        RestoreSum,

        /// <summary>
        /// PopupForServiceStop: OK.
        /// </summary>
        ServiceStop,

        /// <summary>
        /// PopupForShutdown: Shut Down and Cancel, with a countdown that shuts down at its end.
        /// </summary>
        Shutdown,

        /// <summary>
        /// PopupForUpgradeContinue: Upgrade and Cancel.
        /// </summary>
        UpgradeContinue,

        /// <summary>
        /// PopupforUpgradeClose: Upgrade and Cancel.
        /// </summary>
        UpgradeClose
    }
}
