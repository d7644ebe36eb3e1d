/*
 * Runs the converter's main window: the window can be dragged, and custom buttons minimize it,
 * close it after a Yes/No confirmation, or open a help page. Two browse dialogs fill the VDI
 * folder and image path text boxes. The convert button passes those text box values to the
 * MainWindowViewModel that the constructor sets as DataContext. Each step is logged, and results
 * and errors appear in a custom message box.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using VDIConverter_WPF.ViewModels;

namespace VDIConverter_WPF;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow
{
    public string? SelectedVDIPath { get; set; }
    public string? SelectedImagePath { get; set; }
    public MainWindow()
    {
        InitializeComponent();
        // ConvertButton_Click casts DataContext back to MainWindowViewModel, so any other
        // DataContext type would make every conversion fail with a cast error inside its try
        // block.
        DataContext = new MainWindowViewModel();
    }

    private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        // DragMove throws unless the left button is down, hence this check.
        if(e.ButtonState == MouseButtonState.Pressed)
        {
            this.DragMove();
        }
    }

    private void MinimizeButton_Click(object sender, RoutedEventArgs e)
    {
        this.WindowState = WindowState.Minimized;
    }

    private void CloseButton_Click(object sender, RoutedEventArgs e)
    {
        // Only a Yes answer closes the window. The result is compared with the Windows Forms
        // DialogResult, not the nested enum below.
        if (UserControls.MessageBoxForm.Show("Do you want to close the application?", UserControls.MessageBoxFormButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
        {
            Logger.Info("User confirmed to close the application");
            this.Close();
        }
    }

    private void BrowseVDIButton_Click(object sender, RoutedEventArgs e)
    {
        Logger.Info("Browse VDI button clicked.");
        var browseVDIFolderWindow = new BrowseDialogBox();
        if (browseVDIFolderWindow.ShowDialog() == true)
        {
            // On cancel, both the property and the text box keep their earlier values.
            SelectedVDIPath = browseVDIFolderWindow.SelectedPath;
            txtVDIFolder.Text = SelectedVDIPath;
        }
        else
        {
            Logger.Info("VDI path selection canceled.");
        }
    }

    private void ImageFileBrowseButton_Click(object sender, RoutedEventArgs e)
    {
        Logger.Info("Browse Image File button clicked.");

        var browseImageFileWindow = new BrowseImageFileWindow();
        if (browseImageFileWindow.ShowDialog() == true)
        {
            SelectedImagePath = browseImageFileWindow.SelectedImagePath;
            txtImagePath.Text = SelectedImagePath;
        }
        else
        {
            Logger.Info("Image file selection canceled.");                
        }
    }
    private void HelpButton_Click(object sender, RoutedEventArgs e)
    {
        Logger.Info("Help button clicked.");

        try
        {
            // UseShellExecute is set because modern .NET defaults it to off; with the shell the
            // URL opens in the default browser. Any failure shows a message box and is not logged.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("https://www.backup-help.example/disk-backup-faq#viritual-box-vdi") { UseShellExecute = true });
            Logger.Info("Help URL opened.");
        }
        catch
        {
            MessageBox.Show("Error opening help");
        }
    }
    public enum DialogResult
    {
        None,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No
    }
    private void ConvertButton_Click(object sender, RoutedEventArgs e)
    {
        Logger.Info("Convert button clicked.");
        // The paths are read from the text boxes rather than the Selected properties, so any edits
        // typed after browsing are used.
        var imagePath = txtImagePath.Text;
        var vdiPath = txtVDIFolder.Text;

        Logger.Info($"Starting conversion: Image file path: {imagePath}, VDI path: {vdiPath}");
        try
        {
            // Convert returns the output file, which is named in the success message.
            var vdiFile = ((MainWindowViewModel)DataContext).Convert(imagePath, vdiPath);
            Logger.Info($"Conversion completed: {vdiFile}");
            UserControls.MessageBoxForm.Show("The image was converted to " + vdiFile);
        }
        catch (Exception ex)
        {
            // Only the exception message is logged and shown; the stack trace is not kept.
            Logger.Error($"Conversion failed: {ex.Message}");
            UserControls.MessageBoxForm.Show(ex.Message);
        }
    }
}
