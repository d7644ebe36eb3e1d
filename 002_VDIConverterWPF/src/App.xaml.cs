using System.Windows;

namespace VDIConverter_WPF
{
    /// <summary>
    /// The VDI Converter program; its StartupUri opens the main window.
    /// </summary>
    public partial class App : Application
    {
    }
}
