/*
 * Backs a tree-based file and folder picker window that passes itself in and subscribes to
 * FileSelectionChangedEvent, CloseWindowEvent and updateMapDrivePath, while this model reads that
 * window's TreeNodes and CustomTree back directly. The close command's can-execute predicate
 * always returns true and does its real work as side effects: on every query it recomputes OK
 * enablement, the two restore error texts and the network restore and backup link flags from the
 * current selection. Executing the same command with "true" publishes the checked paths, validates
 * the selected node and raises CloseWindowEvent(true), while any other argument raises
 * CloseWindowEvent(false). IsRootSelected carries state between the two: confirming on the root
 * node sets it, and selecting any other node clears it. HandleKeyDown lets the window route keys
 * into the same execute path.
 */
using GarviNix.Utility;
using IDComponent.AppResource;
using IDComponent.Constants;
using IDComponent.ServerCall.UserManagementService;
using LanvaRen;
using LanvaRen.ViewModels.BaseViewModels;
using LanvaRen.ViewModels.Commands;
using LanvaRen.ViewModels.FolderSelection;
using LanvaRen.ViewModels.Folder_Selection;
using LanvaRen.ViewModels.MessageBoxServices;
using LanvaRen.ViewModels.Utility;
using LanvaRen.Views.Windows.MessageBox;
using LanvaRen.Views.Windows.NetworkPathBox;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;

namespace BriveDor.ViewModels.FolderSelection
{
    public class FileFolderSelectionViewModel : BaseViewModel
    {
        // Declaration var
        private string _title;
        private string _description;
        private bool _isTreeLoading;
        public event EventHandler<string> updateMapDrivePath;
        /// <summary>
        /// Static, so it is shared by every instance; each constructor refills it from the
        /// "ELMERAIDRIVE" resource, and GetAppDataPath appends it as a folder name.
        /// </summary>
        private static string BriveDorElmeRa = string.Empty;
        private Util objUtil;

        //public property
        public RelayCommand VerifyNetworkAccessCommand { get; set; }
        /// <summary>
        /// Set by CloseWindowCommandExecute when OK is pressed with the root (empty FullPath)
        /// selected; CanCloseWindowCommandExecute clears it once a non-root node is selected, and
        /// while it is set that method keeps the general restore error showing instead of the
        /// root-node warning.
        /// </summary>
        private bool IsRootSelected { get; set; }
        public string Title
        {
            get { return _title; }
            set
            {
                // Raises the notification only on a real change, so assigning the same title twice
                // notifies once.
                if (value != _title)
                {
                    _title = value;
                    RaisePropertyChanged("Title");
                }
            }
        }

        public FolderSelectionType FolderSelectionType { get; set; }
        public FileSelectionType FileSelectionType { get; set; }

        public string Description
        {
            get { return _description; }
            set
            {
                if (value != _description)
                {
                    _description = value;
                    RaisePropertyChanged("Description");
                }
            }
        }

        #region File Preview
        /// <summary>
        /// Unlike Title and Description, this raises the notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public string SelectedPstFileName
        {
            get { return selectedPstFileName; }
            set { selectedPstFileName = value; RaisePropertyChanged("SelectedPstFileName"); }
        }
        #endregion

        /// <summary>
        /// Receives the paths collected from the root node by GetAllSelectedItems when OK is
        /// executed; the window stores them in its SelectedItems.
        /// </summary>
        public delegate void FileSelectionChanged(IList<string> selectedFiles);

        public event FileSelectionChanged FileSelectionChangedEvent;

        /// <summary>
        /// True means confirm and false means cancel; the window copies the value into its
        /// DialogResult.
        /// </summary>
        public delegate void OnWindowClosed(bool value);

        public event OnWindowClosed CloseWindowEvent;

        public bool IsTreeLoading
        {
            get { return _isTreeLoading; }
            set
            {
                _isTreeLoading = value;
                RaisePropertyChanged("IsTreeLoading");
            }
        }

        private string selectedPstFileName;
        private bool isOkButtonEnabled;

        public bool IsOkButtonEnabled
        {
            get { return isOkButtonEnabled; }
            set
            {
                isOkButtonEnabled = value;
                RaisePropertyChanged("IsOkButtonEnabled");
            }
        }

        /// <summary>
        /// When true the write-access check on OK is skipped; the window sets it to false only for
        /// the Browse and Restore selection types.
        /// </summary>
        public bool IsServerBackupRestore { get; set; }

        public RelayCommand CloseWindowCommand { get; private set; }

        public RelayCommand OkButtonCommand { get; private set; }

        /// <summary>
        /// Gets the Window to which the view model is bound to.
        /// </summary>
        public Window BoundWindow { get; private set; }

        private bool isRestoreNowButtonVisible;
        /// <summary>
        /// Gets or sets Restore Now Button visibility
        /// </summary>
        public bool IsRestoreNowButtonVisible
        {
            get
            {
                return isRestoreNowButtonVisible;
            }
            set
            {
                isRestoreNowButtonVisible = value;
                RaisePropertyChanged("IsRestoreNowButtonVisible");
            }
        }

        private bool isNetworkRestoreOption;
        /// <summary>
        /// Gets or sets NetworkRestoreOption
        /// </summary>
        public bool IsNetworkRestoreOption
        {
            get
            {
                return isNetworkRestoreOption;
            }
            set
            {
                isNetworkRestoreOption = value;
                RaisePropertyChanged("IsNetworkRestoreOption");
            }
        }

        private bool isNetworkBackupOption;
        /// <summary>
        /// Gets or sets NetworkBackupOption
        /// </summary>
        public bool IsNetworkBackupOption
        {
            get
            {
                return isNetworkBackupOption;
            }
            set
            {
                isNetworkBackupOption = value;
                RaisePropertyChanged("IsNetworkBackupOption");
            }
        }
        private bool isRestoreErrorTextVisible;
        /// <summary>
        /// Gets or sets Restore Error Text visibility
        /// </summary>
        public bool IsRestoreErrorTextVisible
        {
            get
            {
                return isRestoreErrorTextVisible;
            }
            set
            {
                isRestoreErrorTextVisible = value;
                RaisePropertyChanged("IsRestoreErrorTextVisible");
            }
        }
        private bool isRestoreRootNodeErrorTextVisible;
        /// <summary>
        /// Gets or sets Restore Root Node Error Text visibility
        /// </summary>
        public bool IsRestoreRootNodeErrorTextVisible
        {
            get
            {
                return isRestoreRootNodeErrorTextVisible;
            }
            set
            {
                isRestoreRootNodeErrorTextVisible = value;
                RaisePropertyChanged("IsRestoreRootNodeErrorTextVisible");
            }
        }

        private bool isDoNotPromptChecked;
        /// <summary>
        /// Every assignment, even of the unchanged value, writes RESTORELOC to the user profile
        /// before notifying: "0" when checked and "1" when unchecked. Checking it also hides both
        /// restore error texts.
        /// </summary>
        public bool IsDoNotPromptChecked
        {
            get
            {
                return isDoNotPromptChecked;
            }
            set
            {
                isDoNotPromptChecked = value;
                if (isDoNotPromptChecked)
                {
                    IsRestoreRootNodeErrorTextVisible = false;
                    IsRestoreErrorTextVisible = false;
                }

                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE,
                                        "RESTORELOC", value ? "0" : "1");
                RaisePropertyChanged("IsDoNotPromptChecked");
            }
        }

        /// <summary>
        /// The bound window is expected to be a TreeViewWindow, because both commands cast
        /// BoundWindow to that type and index its TreeNodes; the verify command can always execute.
        /// </summary>
        public FileFolderSelectionViewModel(Window boundWindow)
        {
            this.BoundWindow = boundWindow;
            this.IsRestoreNowButtonVisible = false;
            this.VerifyNetworkAccessCommand = new RelayCommand(o => this.VerifyNetworkAccessCommandExecute(o),
                                                      o => true);
            this.CloseWindowCommand = new RelayCommand(o => this.CloseWindowCommandExecute(o),
                                                       o => CanCloseWindowCommandExecute(o));
            BriveDorElmeRa = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        }



        /// <summary>
        /// Shows the verify dialog modally, and only if it reports success, raises
        /// updateMapDrivePath with the static strNewUNC and adds a NetworkDrive node for the
        /// dialog's UNCPath under the root. If the root has no children yet, no node is added and
        /// nothing is selected. Any exception is logged and swallowed.
        /// </summary>
        private void VerifyNetworkAccessCommandExecute(object o)
        {
            try
            {
         
                LanvaRen.Views.Windows.NetworkPathBox.VerifyNetworkPathWindow netWindow = new VerifyNetworkPathWindow();
                netWindow.Topmost = true;
                netWindow.ShowDialog();
                if (netWindow.status == true)
                {
                    updateMapDrivePath(this, VerifyNetworkPathWindowViewModel.strNewUNC);
                    TreeViewWindow win = this.BoundWindow as TreeViewWindow;
                    if (win.TreeNodes[0].Children.Count > 0)
                    {
                        // The new node's parent is the root's last child as it was before the add;
                        // after AddChildNode the selection moves to whatever is then last in
                        // Children.
                        DirectoryNodeViewModel parent = win.TreeNodes[0].Children[(win.TreeNodes[0].Children.Count) - 1];
                        string networkPath = netWindow.VerifyNetworkPathWindowVM.UNCPath;
                        DirectoryNodeViewModel network = new DirectoryNodeViewModel(networkPath, networkPath, DirectoryNodeType.NetworkDrive, parent);

                        win.TreeNodes[0].AddChildNode(network);
                        win.CustomTree.SelectedTreeItem = win.TreeNodes[0].Children[(win.TreeNodes[0].Children.Count) - 1];
                    }

                }

            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in FileFolderSelectionViewModel.VerifyNetworkAccessCommandExecute: " + ex.Message);
            }
        }

        /// <summary>
        /// The argument is compared case-insensitively with "true", so "True" confirms and anything
        /// else cancels; a null argument throws inside the try and is only logged, leaving the
        /// window open.
        /// </summary>
        private void CloseWindowCommandExecute(object o)
        {
            try
            {
                bool doClose = "true".Equals(o.ToString(), StringComparison.InvariantCultureIgnoreCase);
                if (doClose)
                {

                    var win = this.BoundWindow as TreeViewWindow;
                    // CustomTree's DataContext is the window's one-element TreeNodes list, so
                    // element 0 is the root. The checked paths are published before any
                    // validation, so the window's SelectedItems is updated even when a check below
                    // returns early and the window stays open.
                    IList<string> selectedItems = (win.CustomTree.DataContext as List<DirectoryNodeViewModel>)[0].GetAllSelectedItems();
                    if (FileSelectionChangedEvent != null)
                        FileSelectionChangedEvent(selectedItems);

                    if (win.CustomTree.SelectedTreeItem != null)
                    {
                        var selectedItem = win.CustomTree.SelectedTreeItem.FullPath;
                        // An empty FullPath identifies the root node: the general restore error is
                        // shown instead of the root-node text, and IsRootSelected is set so later
                        // can-execute queries keep that state until another node is chosen.
                        if (string.IsNullOrEmpty(selectedItem))
                        {
                            this.IsRestoreRootNodeErrorTextVisible = false;
                            this.IsRestoreErrorTextVisible = true;
                            IsRootSelected = true;
                            return;
                        }
                        // Only for Browse and Restore (IsServerBackupRestore false) the chosen
                        // folder must be writable; on failure a message naming the path is shown
                        // and the window stays open.
                        if (IsServerBackupRestore != true &&
                            !string.IsNullOrWhiteSpace(selectedItem) &&
                            !ObjUtil.ChkforWriteAccess_Folder(selectedItem))
                        {
                            BriveDorMessageBoxForm.Show(Util.GetMsg(LanvaRen.ViewModels.Utility.LocalizationUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"),
                                selectedItem), PopupType.PopUpWithOkButton, WindowType.Shell);
                            return;
                        }
                        #region Folder Selection Webview
                        // For a network computer, a node that is not an image selection gets a
                        // fresh NetworkWindowViewModel and runs its select command on the path
                        // before the window closes.
                        if (FolderSelectionType == FolderSelectionType.NetworkComputer &&
                            win.CustomTree.SelectedTreeItem.fileSelection != FileSelectionType.Image)
                        {
                            win.CustomTree.SelectedTreeItem.NetworkWindowVM = new NetworkWindowViewModel();
                            win.CustomTree.SelectedTreeItem.NetworkWindowVM.SelectCommandExecute(selectedItem);
                        }
                        #endregion

                        if (CloseWindowEvent != null)
                            CloseWindowEvent(true);
                    }
                    else if (this.IsRestoreNowButtonVisible)
                    {
                        this.IsRestoreErrorTextVisible = true;
                    }
                    else if (this.IsDoNotPromptChecked)
                    {
                        if (CloseWindowEvent != null)
                            CloseWindowEvent(true);
                    }
                    else
                    {
                        if (CloseWindowEvent != null)
                            CloseWindowEvent(true);
                    }


                }
                else
                {
                    if (CloseWindowEvent != null)
                        CloseWindowEvent(false);
                }
            }
            catch (Exception ex)
            {
                string strLog = "Error Location: " + this.GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    ". Error: " + ex.ToString();
                ObjUtil.Write_UITrace(strLog);
            }
        }

        /// <summary>
        /// Always returns true, so the close command is never disabled; it is called for its side
        /// effects. Trace: with type Default and the root in Indeterminate state, OK becomes
        /// enabled and the method returns early, and the network flags keep the false they were
        /// just reset to.
        /// </summary>
        private bool CanCloseWindowCommandExecute(object o)
        {
            try
            {

                TreeViewWindow treeViewWindow = this.BoundWindow as TreeViewWindow;

                // Reset on every query so the network restore and backup links only show while
                // a matching node stays selected.
                IsNetworkRestoreOption = false;
                IsNetworkBackupOption = false;


                // For these types OK follows whether anything is checked, and the checks below
                // are skipped.
                if (FolderSelectionType == FolderSelectionType.Default || FolderSelectionType == FolderSelectionType.Online ||
                    FolderSelectionType == FolderSelectionType.Mapped)
                {
                    if (treeViewWindow.TreeNodes[0].NodeCheckedState == CheckedState.Checked
                        || treeViewWindow.TreeNodes[0].NodeCheckedState == CheckedState.Indeterminate)
                    {
                        IsOkButtonEnabled = true;
                    }
                    else
                    {
                        IsOkButtonEnabled = false;
                    }
                    return true;
                }

                // A substring test on the path from the tree view's SelectedItem: "C:\mail\a.pst"
                // enables OK, and so does "D:\a.pst.bak"; with no selection OK is disabled.
                if (FileSelectionType == FileSelectionType.Pst)
                {
                    var directoryNodeViewmodel = treeViewWindow.CustomTree.treeView.SelectedItem as DirectoryNodeViewModel;
                    if (directoryNodeViewmodel != null && directoryNodeViewmodel.FullPath.Contains(".pst"))
                    {
                        IsOkButtonEnabled = true;
                    }
                    else
                    {
                        IsOkButtonEnabled = false;
                    }

                }
                else if (FolderSelectionType == FolderSelectionType.NetworkComputer && FileSelectionType == FileSelectionType.Image)
                {
                    var directoryNodeViewmodel = treeViewWindow.CustomTree.treeView.SelectedItem as DirectoryNodeViewModel;
                    if (directoryNodeViewmodel != null && directoryNodeViewmodel.FullPath.Contains(".img"))
                    {
                        IsOkButtonEnabled = true;
                    }
                    else
                    {
                        IsOkButtonEnabled = false;
                    }
                }
                else
                {
                    // Every other combination leaves OK enabled regardless of the selection.
                    IsOkButtonEnabled = true;
                }

                // The root-node warning is hidden first and shown again below only when its
                // conditions still hold.
                IsRestoreRootNodeErrorTextVisible = false;
                if (this.IsRestoreNowButtonVisible && treeViewWindow.CustomTree.SelectedTreeItem != null)
                {
                    this.IsRestoreErrorTextVisible = false;
                }

                // A selection other than the root clears the flag that OK set on the root.
                if (treeViewWindow.CustomTree.SelectedTreeItem != null && treeViewWindow.CustomTree.SelectedTreeItem.FullPath != "")
                {
                    IsRootSelected = false;
                }
                // The root-node warning appears when the root is selected in a Restore tree, the
                // do-not-prompt box is unchecked and OK has not yet been pressed on the root.
                if (!IsRootSelected)
                {
                    if (treeViewWindow.CustomTree.SelectedTreeItem != null && treeViewWindow.CustomTree.SelectedTreeItem.FullPath == ""
                   && !this.IsDoNotPromptChecked && treeViewWindow.CustomTree.SelectedTreeItem.FolderSelectionType == FolderSelectionType.Restore)
                    {
                        this.IsRestoreErrorTextVisible = false;
                        this.IsRestoreRootNodeErrorTextVisible = true;
                    }
                }
                else if (IsRootSelected)
                {
                    this.IsRestoreErrorTextVisible = true;
                    this.IsRestoreRootNodeErrorTextVisible = false;
                }

                // A node counts as a network location when its path starts with two backslashes (a
                // UNC path such as "\\srv\share") or its name is "Network". Image selections get
                // the restore link, and other selections get the backup link.
                if (FolderSelectionType == FolderSelectionType.NetworkComputer)
                {
                    var selectedPath = treeViewWindow.CustomTree.SelectedTreeItem;
                    if (selectedPath != null && (selectedPath.FullPath.StartsWith("\\\\")
                        || selectedPath.Name.Equals("Network")))
                    {
                        if (selectedPath.fileSelection == FileSelectionType.Image)
                            IsNetworkRestoreOption = true;
                        else
                            IsNetworkBackupOption = true;
                    }

                }
                else if (FolderSelectionType == FolderSelectionType.ServerBackupRestoreBrowse)
                {
                    var selectedPath = treeViewWindow.CustomTree.SelectedTreeItem;
                    if (selectedPath != null && (selectedPath.FullPath.StartsWith("\\\\")
                        || selectedPath.Name.Equals("Network")))
                    {
                        IsNetworkRestoreOption = true;
                    }
                }
                else
                {
                    IsNetworkRestoreOption = false;
                    IsNetworkBackupOption = false;
                }
            }
            catch (Exception ex)
            {
                string strLog = "Error Location: " + this.GetType().Name + "." +
                    System.Reflection.MethodBase.GetCurrentMethod().Name +
                    ". Error: " + ex.ToString();
                ObjUtil.Write_UITrace(strLog);
            }
            return true;
        }

        /// <summary>
        /// On an OS major version above 5 (Windows Vista and later) this builds the common
        /// application data folder plus the static resource folder name and a trailing backslash;
        /// otherwise it uses the application base directory with a backslash appended. Any
        /// exception yields "".
        /// </summary>
        private static string GetAppDataPath()
        {
            string appdata = "";
            try
            {
                if (Environment.OSVersion.Version.Major > 5)
                {
                    appdata = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + BriveDorElmeRa + "\\";
                }
                else
                {
                    appdata = AppDomain.CurrentDomain.BaseDirectory + @"\";
                }

                return appdata;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Return and R both confirm through the same path as the OK command, and Escape cancels;
        /// every other key is ignored. The window passes only these three keys.
        /// </summary>
        internal void HandleKeyDown(object sender, Key key)
        {
            if (key == Key.Return || key == Key.R)
            {
                CloseWindowCommandExecute("true");
            }
            if (key == Key.Escape)
            {
                CloseWindowCommandExecute("false");
            }
        }
    }
}
