/*
 * Hosts the directory tree picker and connects it to its view model. The constructor creates the
 * view model bound to this window, subscribes to its selection, close and map-drive events, builds
 * or accepts a root node, and then sets two data contexts: the view model for the window and the
 * one-element TreeNodes list for the tree, which the view model later reads back. Results reach
 * the caller through SelectedItems, SelectedMapDrivePath and DialogResult. PreviewKeyDown turns
 * Alt shortcuts, Return and Escape into HandleKeyDown calls and marks most other keys handled. The
 * tree's KeyUp handler then moves focus, expands and collapses nodes, and toggles check boxes.
 */
using IDComponent.AppResource;
using BriveDor;
using BriveDor.ViewModels.FolderSelection;
using LanvaRen.ViewModels.FolderSelection;
using LanvaRen.ViewModels.Utility;
using LanvaRen.Views.UserControls.Tree_View;
using System.Collections.Generic;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using IDComponent.Constants;

namespace LanvaRen
{
    /// <summary>
    /// Interaction logic for TreeViewWindow.xaml
    /// Requires Application resources to be loaded
    /// </summary>
    public partial class TreeViewWindow : Window
    {
        #region Private Variables
        /// <summary>
        /// The view model created in the constructor, which also serves as the window's
        /// DataContext.
        /// </summary>
        public FileFolderSelectionViewModel windowContext;
        public bool _status = false;
 
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the Selected Items for this control
        /// </summary>
        public IList<string> SelectedItems { get; private set; }

        /// <summary>
        /// Holds the UNC path passed through updateMapDrivePath after the network verify dialog
        /// succeeds.
        /// </summary>
        public string SelectedMapDrivePath { get; private set; }
        /// <summary>
        /// Gets or Sets the list of root nodes for the Directory Tree.
        /// </summary>
        public List<DirectoryNodeViewModel> TreeNodes { get; private set; }
        #endregion
        #region Constructors

 
        /// <summary>
        /// Constructor
        /// </summary>        
        /// <param name="title">Title to display at the top of the window</param>
        /// <param name="description">Description to display in the window</param>
        public TreeViewWindow(string title, string description, bool showCheckBoxes, bool showFiles, bool areExclusionsRequired,
                                DirectoryNodeViewModel treeViewModel = null,
                                FolderSelectionType folderSelectionType = FolderSelectionType.Default,
                                bool isContextMenuDisabled = false, List<string> selectedList = null, FileSelectionType fileSelectionType = FileSelectionType.Default)
        {
            
            // Runs before the view model is built so that CustomTree exists when its DataContext
            // is assigned at the end.
            InitializeComponent();
            
            this.windowContext = new FileFolderSelectionViewModel(this);
            windowContext.Title = title;
            windowContext.Description = description;
            windowContext.FolderSelectionType = folderSelectionType;
            windowContext.FileSelectionType = fileSelectionType;
            windowContext.updateMapDrivePath += WindowContext_updateMapDrivePath;
            // Only Browse and Restore set IsServerBackupRestore to false, which turns on the
            // write-access check when OK is pressed; ExchangeBrick keeps it true and starts with
            // OK disabled.
            if (folderSelectionType == FolderSelectionType.Browse || folderSelectionType == FolderSelectionType.Restore)
            {
                windowContext.IsServerBackupRestore = false;
            }
            else
            {
                windowContext.IsServerBackupRestore = true;
            }
            if(folderSelectionType == FolderSelectionType.ExchangeBrick)
            {
                windowContext.IsServerBackupRestore = true;
                windowContext.IsOkButtonEnabled = false;
            }
            else
            {
                windowContext.IsOkButtonEnabled = true;
            }
            DirectoryNodeViewModel root;
            // Without a supplied model, a new root is created with these options; a supplied model
            // is used as the root unchanged.
            if (treeViewModel == null)
            {
                root = new DirectoryNodeViewModel(showCheckBoxes, showFiles, areExclusionsRequired,
                                    true, false, folderSelectionType, isContextMenuDisabled, selectedList, fileSelectionType);
            }
            else
            {
                root = treeViewModel;
            }

            TreeNodes = new List<DirectoryNodeViewModel>() { root };

            // These handlers return the checked paths, close results, loading state and
            // network-node selection from the view model and root into this window.
            windowContext.FileSelectionChangedEvent += UpdateSelectedItems;

            windowContext.CloseWindowEvent += CloseWindow;

            root.TreeLoadingStatusChangedEvent += this.SetTreeLoadingState;
            root.NetworkNodeSelectedEvent += SetNetworkVerifyLink;
            // Overrides the OK state set above: OK starts enabled only when a preselected list has
            // entries, so null or an empty list disables it and ["C:\a"] enables it, until the
            // close command's can-execute query recomputes it.
            windowContext.IsOkButtonEnabled = (selectedList == null || selectedList?.Count == 0) ? false : true;
            this.DataContext = windowContext;
            CustomTree.DataContext = TreeNodes;
        }

        /// <summary>
        /// Raised by the root when a network node is selected or deselected. Image selections and
        /// server backup-restore browsing toggle the restore link, and others toggle the backup
        /// link. The view model's can-execute query also writes these flags, so the last writer
        /// wins.
        /// </summary>
        private void SetNetworkVerifyLink(bool isSelected)
        {
            if (this.windowContext.FileSelectionType == FileSelectionType.Image || this.windowContext.FolderSelectionType == FolderSelectionType.ServerBackupRestoreBrowse)
            {
                windowContext.IsNetworkRestoreOption = isSelected;
            }
            else
            {
                windowContext.IsNetworkBackupOption = isSelected;
            }
        }

        private void WindowContext_updateMapDrivePath(object sender, string e)
        {
            this.SelectedMapDrivePath = e;
        }

        /// <summary>
        /// Records the result in _status and closes the window.
        /// </summary>
        private void WindowContext_DriveBrowseWindowCloseReceived(bool status)
        {
            _status = status;
            this.Close();
        }

        #endregion
        /// <summary>
        /// DragMove is valid only while the left mouse button is down, hence the button check.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
                this.DragMove();
        }
        /// <summary>
        /// Re-enables the owner if it is still disabled; a missing owner throws inside the try and
        /// is swallowed.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (this.Owner.IsEnabled == false)
                {
                    this.Owner.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
            }
        }
        #region window event
        private void UpdateSelectedItems(IList<string> selectedItems)
        {
            this.SelectedItems = selectedItems;
        }

        /// <summary>
        /// Setting DialogResult is valid only for a window shown with ShowDialog; otherwise it
        /// throws, the exception is swallowed, and Close is not reached.
        /// </summary>
        private void CloseWindow(bool val)
        {

            try
            {
                this.DialogResult = val;
                this.Close();
                if (this.Owner.IsEnabled == false)
                {
                    this.Owner.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {

            }
        }

        private void SetTreeLoadingState(bool isLoading)
        {
            this.windowContext.IsTreeLoading = isLoading;
        }

        #endregion
        /// <summary>
        /// Alt+O or Return confirms only while Restore Now is hidden, and Alt+R confirms only while
        /// it is visible. Alt+C or Escape cancels. Other Alt combinations pass through, and every
        /// other key is marked handled, so its later KeyDown handling treats it as handled;
        /// CustomTree_KeyUp supplies the arrow and space behavior.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            #region Create Window Key Event
            try
            {
                // Key.System with SystemKey O means Alt+O; Return triggers OK only when the Restore
                // Now button is hidden, since then R is the confirming key.
                if ((e.Key == Key.System && e.SystemKey == Key.O) || e.Key == Key.Return)
                {
                    if (!this.windowContext.IsRestoreNowButtonVisible)
                    {
 
                        this.windowContext.HandleKeyDown(sender, Key.Return);
                    }
                    e.Handled = true;
                }
                else if (e.Key == Key.System && e.SystemKey == Key.R)
                {
                    if (this.windowContext.IsRestoreNowButtonVisible)
                    {
                        this.windowContext.HandleKeyDown(sender, Key.R);
                    }
                    e.Handled = true;
                }
                else if ((e.Key == Key.System && e.SystemKey == Key.C) || e.Key == Key.Escape)
                {
                    this.windowContext.HandleKeyDown(sender, Key.Escape);
                    e.Handled = true;
                }
                else if (e.Key == Key.System)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
            catch(Exception ex)
            {

            }
            #endregion
        }

        #region TreeView Keyboard navigation
        /// <summary>
        /// Up and Down move focus among visible tree items or text blocks, depending on what has
        /// focus. Right expands and Left collapses an expandable node. Space toggles the focused
        /// node's check state.
        /// </summary>
        private void CustomTree_KeyUp(object sender, KeyEventArgs e)
        {
            
            #region disable focus events on ctrl shift up and ctrl shift down
            if (e.Key == Key.Up || e.Key == Key.Down)
            {              
                if (Keyboard.FocusedElement is TreeViewItem)
                {
                    SetTreeViewItemFocus(e);
                    return;
                }
                if (Keyboard.FocusedElement is TextBlock)
                {
                    SetTextBlockFocus(e);
                    return;
                }
            }
            #endregion
            #region expand and collapse on left or right arrow key pressed
            else if (e.Key == Key.Right || e.Key == Key.Left)
            {
                var frameWorkElement = Keyboard.FocusedElement as FrameworkElement;
                if (frameWorkElement != null)
                {
                    var directoryNode = frameWorkElement.DataContext as DirectoryNodeViewModel;
                    if (directoryNode != null && directoryNode.IsExpandable)
                    {
                        directoryNode.IsExpanded = e.Key == Key.Right;
                    }
                }
            #endregion
            #region checkbox selection on space bar key pressed
            }
            else if (e.Key == Key.Space)
            {
                var fe = Keyboard.FocusedElement as FrameworkElement;
                if (fe != null)
                {
                    DirectoryNodeViewModel directoryNodeViewModel = fe.DataContext as DirectoryNodeViewModel;
                    if (directoryNodeViewModel != null)
                    {
                        directoryNodeViewModel.IsChecked = !directoryNodeViewModel.IsChecked;
                        e.Handled = true;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Items are found in depth-first visual order. A target of index 0 becomes 1, so the first
        /// item is never focused this way: Up from index 1 stays at 1, and with focus on no listed
        /// item (IndexOf returns -1) Down goes to index 1 and Up does nothing.
        /// </summary>
        private void SetTreeViewItemFocus(KeyEventArgs e)
        {
            var selectedTreeViewItem = Keyboard.FocusedElement as TreeViewItem;
            var selectedTreeViewItemList = FindVisualChildren<TreeViewItem>(this).ToList();
            int currentIndex = selectedTreeViewItemList.IndexOf(selectedTreeViewItem);
            int nextIndex = e.Key == Key.Up ? currentIndex - 1 : currentIndex + 1;
            if (nextIndex == 0)
            {
                nextIndex = 1;  
            }
            if (nextIndex >= 0 && nextIndex < selectedTreeViewItemList.Count)
            {
                // move focus to the next treeviewitem node.
                selectedTreeViewItemList[nextIndex].Focus();
            }
        }

        /// <summary>
        /// Applies the same index rule to every visible TextBlock in the window, not only those
        /// inside the tree, and marks the key handled only when focus actually moves.
        /// </summary>
        private void SetTextBlockFocus(KeyEventArgs e)
        {
            var selectedTextBlock = Keyboard.FocusedElement as TextBlock;
            var selectedTextBlockList = FindVisualChildren<TextBlock>(this).ToList();
            int currentIndex = selectedTextBlockList.IndexOf(selectedTextBlock);
            int nextIndex = e.Key == Key.Up ? currentIndex - 1 : currentIndex + 1;
            if (nextIndex == 0)
            {
                nextIndex = 1;
            }
            if (nextIndex >= 0 && nextIndex < selectedTextBlockList.Count)
            {
                // move focus to the next textblock node.
                selectedTextBlockList[nextIndex].Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks depth-first in pre-order. The parent's direct children of type T are returned
        /// regardless of visibility, while deeper matches are returned only when IsVisible is true,
        /// which WPF reports as false for anything under a hidden or collapsed ancestor.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : UIElement
        {
            var childrenCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                //Retrieve child visual at specified index value.
                var child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                    yield return (T)child;
                foreach (var childOfChild in FindVisualChildren<T>(child))
                {
                    if(childOfChild.IsVisible)
                        yield return childOfChild;
                }
            }
        }
        #endregion        
    }
}
