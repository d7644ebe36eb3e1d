namespace LanvaRen.ViewModels.MessageBoxServices
{
    /// <summary>
    /// The window a message box belongs to.
    /// </summary>
    public enum WindowType
    {
        /// <summary>
        /// The application's main window, when there is one.
        /// </summary>
        Shell
    }
}
