/*
 * A WPF folder picker that builds a drive-and-directory tree on demand, records the chosen
 * directory, and returns true only when that folder accepts a new file. The constructor adds one
 * root node, and its Expanded handler loads the logical drives. Each drive or folder node loads
 * its subdirectories the first time it expands, replacing a placeholder child. Selecting a folder
 * node stores its Tag path in SelectedPath, and the Select button tests that path for write access
 * before closing. Cancel and Close both return false.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VDIConverter_WPF;
using DialogResult = System.Nullable<bool>;
using MessageBox = UserControls.MessageBoxForm;

namespace VDIConverter_WPF
{
    public partial class BrowseDialogBox : Window
    {
        public string SelectedPath { get; private set; }
        /// <summary>
        /// Null placeholder child that gives an unloaded node an expander arrow; a node whose only
        /// child is this value has not yet been filled.
        /// </summary>
        private readonly object dummyNode = null;

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so it runs only on a press.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        public BrowseDialogBox()
        {
            InitializeComponent();
            Logger.Info("VDIPathBrowse initialized.");
            PopulateTreeView();
        }

        private void ApplyStyle(TreeViewItem item)
        {
            item.FontSize = 14;
        }

        private void PopulateTreeView()
        {
            var myComputer = new TreeViewItem { Header = "My Computer" };
            ApplyStyle(myComputer);
            myComputer.Items.Add(dummyNode);
            myComputer.Expanded += MyComputer_Expanded;
            fileSystemTreeView.Items.Add(myComputer);
            // The Expanded handler is already attached, so setting IsExpanded here fires it and
            // lists the drives at once.
            myComputer.IsExpanded = true;  // Expand "My Computer" by default
        }

        private void MyComputer_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)sender;
            // Fills the node only on its first expansion; later expansions keep the children
            // already built.
            if (item.Items.Count == 1 && item.Items[0] == dummyNode)
            {
                item.Items.Clear();
                var drives = Directory.GetLogicalDrives();
                foreach (var drive in drives)
                {
                    // Tag keeps the full drive path, such as "C:\", which DriveItem_Expanded
                    // enumerates; drive nodes get no Selected handler, so a drive root never
                    // becomes SelectedPath.
                    var driveItem = new TreeViewItem { Header = drive, Tag = drive };
                    ApplyStyle(driveItem);
                    driveItem.FontWeight = FontWeights.Normal;
                    driveItem.Items.Add(dummyNode);
                    driveItem.Expanded += DriveItem_Expanded;
                    item.Items.Add(driveItem);
                }
            }
        }

        /// <summary>
        /// Serves drives and folders alike, because each folder node is wired back to it, so the
        /// tree grows one level per expansion.
        /// </summary>
        private void DriveItem_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem item = (TreeViewItem)sender;
            if (item.Items.Count == 1 && item.Items[0] == dummyNode)
            {
                item.Items.Clear();
                try
                {
                    foreach (var directory in Directory.GetDirectories(item.Tag.ToString()))
                    {
                        // Header shows only the last segment, so "C:\Data\VMs" appears as "VMs",
                        // while Tag keeps the full path.
                        var subItem = new TreeViewItem { Header = Path.GetFileName(directory), Tag = directory };
                        ApplyStyle(subItem);

                        // Explicitly add the TreeViewItem_Selected handler to each new TreeViewItem, if needed
                        if (Directory.Exists(directory))
                        {
                            subItem.Selected += TreeViewItem_Selected;
                            subItem.Expanded += DriveItem_Expanded;
                            subItem.Items.Add(dummyNode);
                        }

                        item.Items.Add(subItem);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // The placeholder was already cleared, so a failed node stays empty and
                    // expanding it again does not retry.
                    Logger.Error($"Access to directory denied: {item.Tag}");
                }
                catch (IOException ex)
                {
                    Logger.Error($"Error accessing directory: {item.Tag}, {ex.Message}");
                }
            }
        }

        private void TreeViewItem_Selected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles through ancestor folder nodes that share this handler, so it reads
            // the tree's SelectedItem, not sender; every call then stores the same path.
            if (fileSystemTreeView.SelectedItem is TreeViewItem selectedItem)
            {
                var selectedPath = selectedItem.Tag as string;
                if (!string.IsNullOrEmpty(selectedPath) && Directory.Exists(selectedPath))
                {
                    SelectedPath = selectedPath;
                }
                else
                {
                    Logger.Warning($"Selected path does not exist: {selectedPath}");
                }
            }
        }

        private bool ChkforWriteAccess_Folder(string sFolderPath)
        {
            FileStream fs = null;
            try
            {
                // A GUID in "N" format keeps the probe name from clashing with existing files, and
                // DeleteOnClose removes the file once it is closed; any exception counts as no
                // write access.
                fs = File.Create(Path.Combine(sFolderPath, "dummy_" + Guid.NewGuid().ToString("N") + ".txt"), 1, FileOptions.DeleteOnClose);
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                return false;
            }
        }

        private void SelectButton_Click(object sender, RoutedEventArgs e)
        {
            // Stays empty until a folder node is selected.
            if (!string.IsNullOrEmpty(SelectedPath))
            {
                if (!ChkforWriteAccess_Folder(SelectedPath))
                {
                    Logger.Error($"There is no write access for the selected folder: {SelectedPath}");
                    MessageBox.Show("There is no write access for the selected folder: " + SelectedPath);
                    return;
                }
                Logger.Info($"Select button clicked. Selected folder path: {SelectedPath}");
                // ShowDialog returns this value to the caller, which learns from true that
                // SelectedPath passed the write check.
                DialogResult = true;
                Close();
            }
            else
            {
                Logger.Warning("Select button clicked but no valid path selected.");
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.Info("Cancel button clicked.");
            // Cancel and the close button act the same, both giving false.
            DialogResult = false;
            Close();
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Logger.Info("Close button clicked.");
            DialogResult = false;
            Close();
        }
    }
}
