using IDComponent.Constants;
using LanvaRen.ViewModels.BaseViewModels;
using LanvaRen.ViewModels.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace LanvaRen.ViewModels.FolderSelection
{
    /// <summary>
    /// A node of the folder tree: the root (the machine's drives and, in network modes, the
    /// Network node), a drive, a folder, a file or a network path. Children load when the node is
    /// first expanded; a child takes the root's settings.
    /// </summary>
    public class DirectoryNodeViewModel : BaseViewModel
    {
        #region Private Variables
        private readonly DirectoryNodeViewModel root;
        private readonly DirectoryNodeViewModel parent;
        private readonly DirectoryNodeType nodeType;
        private readonly bool showCheckBoxes;
        private readonly bool showFiles;
        private readonly bool areExclusionsRequired;
        private readonly bool showHiddenItems;
        private readonly bool isContextMenuDisabled;
        private readonly List<string> selectedList;
        private bool isLoaded;
        private bool isExpanded;
        private bool isSelected;
        private bool isChecked;
        private CheckedState nodeCheckedState;
        #endregion

        #region Events
        /// <summary>
        /// Raised by the root with true before any node loads its children and with false after.
        /// </summary>
        public event Action<bool> TreeLoadingStatusChangedEvent;

        /// <summary>
        /// Raised by the root when a node is selected: true for a network path or the Network node.
        /// </summary>
        public event Action<bool> NetworkNodeSelectedEvent;
        #endregion

        #region Constructors
        /// <summary>
        /// Makes the root, whose children are the machine's drives when loadDrives is set.
        /// </summary>
        /// <param name="areExclusionsRequired">whether a child of a checked node may be unchecked</param>
        /// <param name="loadDrives">whether the root lists the drives at once</param>
        /// <param name="showHiddenItems">whether hidden folders and files are listed</param>
        /// <param name="selectedList">paths that start checked</param>
        public DirectoryNodeViewModel(bool showCheckBoxes, bool showFiles, bool areExclusionsRequired, bool loadDrives,
                                      bool showHiddenItems, FolderSelectionType folderSelectionType, bool isContextMenuDisabled,
                                      List<string> selectedList, FileSelectionType fileSelectionType)
        {
            root = this;
            nodeType = DirectoryNodeType.Root;
            Name = "Computer";
            FullPath = string.Empty;
            this.showCheckBoxes = showCheckBoxes;
            this.showFiles = showFiles;
            this.areExclusionsRequired = areExclusionsRequired;
            this.showHiddenItems = showHiddenItems;
            this.isContextMenuDisabled = isContextMenuDisabled;
            this.selectedList = selectedList ?? new List<string>();
            FolderSelectionType = folderSelectionType;
            fileSelection = fileSelectionType;
            Children = new ObservableCollection<DirectoryNodeViewModel>();
            RefreshCommand = new RelayCommand(o => Refresh());
            if (loadDrives)
            {
                IsExpanded = true;
            }
        }

        /// <summary>
        /// Makes a child node; it is added to the tree with AddChildNode.
        /// </summary>
        public DirectoryNodeViewModel(string name, string fullPath, DirectoryNodeType nodeType, DirectoryNodeViewModel parent)
        {
            this.parent = parent;
            root = parent.root;
            this.nodeType = nodeType;
            Name = name;
            FullPath = fullPath;
            Level = parent.Level + 1;
            FolderSelectionType = root.FolderSelectionType;
            fileSelection = root.fileSelection;
            Children = new ObservableCollection<DirectoryNodeViewModel>();
            RefreshCommand = new RelayCommand(o => Refresh());
            // A node under a checked node starts checked; a preselected path starts checked and
            // its ancestors start Indeterminate.
            if (parent.isChecked || root.selectedList.Any(path => IsSamePath(path, FullPath)))
            {
                isChecked = true;
                nodeCheckedState = CheckedState.Checked;
            }
            else if (root.selectedList.Any(path => IsUnder(path, FullPath)))
            {
                nodeCheckedState = CheckedState.Indeterminate;
            }
            // A placeholder child lets the tree show an expander before the children load.
            if (IsExpandable && nodeType != DirectoryNodeType.Network)
            {
                Children.Add(null);
            }
        }
        #endregion

        #region Public Properties
        public string Name { get; private set; }

        public string FullPath { get; private set; }

        /// <summary>
        /// Gets the depth of the node: 0 for the root.
        /// </summary>
        public int Level { get; private set; }

        public ObservableCollection<DirectoryNodeViewModel> Children { get; private set; }

        public FolderSelectionType FolderSelectionType { get; private set; }

        public FileSelectionType fileSelection { get; private set; }

        /// <summary>
        /// Gets or sets the network location view model of this node.
        /// </summary>
        public NetworkWindowViewModel NetworkWindowVM { get; set; }

        public bool ShowCheckBoxes
        {
            get { return root.showCheckBoxes; }
        }

        public bool IsContextMenuEnabled
        {
            get { return !root.isContextMenuDisabled; }
        }

        /// <summary>
        /// Reloads the node's children, from the context menu.
        /// </summary>
        public RelayCommand RefreshCommand { get; private set; }

        /// <summary>
        /// Gets whether the node can have children: false for a file.
        /// </summary>
        public bool IsExpandable
        {
            get { return nodeType != DirectoryNodeType.File; }
        }

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                if (isExpanded && !isLoaded)
                {
                    LoadChildren();
                }
                RaisePropertyChanged("IsExpanded");
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                RaisePropertyChanged("IsSelected");
                if (isSelected)
                {
                    root.NetworkNodeSelectedEvent?.Invoke(FullPath.StartsWith("\\\\") || nodeType == DirectoryNodeType.Network);
                }
            }
        }

        /// <summary>
        /// Checking a node checks its children, those loaded and those that load later, and
        /// updates its ancestors.
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // Without exclusions a child of a checked node stays checked.
                if (!value && !root.areExclusionsRequired && parent != null && parent.isChecked)
                {
                    return;
                }
                SetChecked(value);
                parent?.UpdateCheckedState();
            }
        }

        public CheckedState NodeCheckedState
        {
            get { return nodeCheckedState; }
            private set
            {
                nodeCheckedState = value;
                RaisePropertyChanged("NodeCheckedState");
            }
        }
        #endregion

        #region Public Methods
        public void AddChildNode(DirectoryNodeViewModel node)
        {
            Children.Add(node);
        }

        /// <summary>
        /// With check boxes, the paths of the checked nodes whose parent isn't checked, and the
        /// preselected paths under nodes that never loaded; without, the path of the selected node.
        /// </summary>
        public IList<string> GetAllSelectedItems()
        {
            var selectedItems = new List<string>();
            if (root.showCheckBoxes)
            {
                AddCheckedItems(selectedItems);
            }
            else
            {
                AddSelectedItem(selectedItems);
            }
            return selectedItems;
        }
        #endregion

        #region Private Methods
        private IEnumerable<DirectoryNodeViewModel> LoadedChildren
        {
            get { return Children.Where(child => child != null); }
        }

        private void LoadChildren()
        {
            root.TreeLoadingStatusChangedEvent?.Invoke(true);
            isLoaded = true;
            Children.Clear();
            if (nodeType == DirectoryNodeType.Root)
            {
                foreach (string drive in Directory.GetLogicalDrives())
                {
                    AddChildNode(new DirectoryNodeViewModel(drive, drive, DirectoryNodeType.Drive, this));
                }
                if (FolderSelectionType == FolderSelectionType.NetworkComputer ||
                    FolderSelectionType == FolderSelectionType.ServerBackupRestoreBrowse)
                {
                    AddChildNode(new DirectoryNodeViewModel("Network", string.Empty, DirectoryNodeType.Network, this));
                }
            }
            else if (nodeType != DirectoryNodeType.Network)
            {
                try
                {
                    var directory = new DirectoryInfo(FullPath);
                    foreach (DirectoryInfo folder in directory.GetDirectories().Where(IsListed))
                    {
                        AddChildNode(new DirectoryNodeViewModel(folder.Name, folder.FullName, DirectoryNodeType.Folder, this));
                    }
                    if (root.showFiles)
                    {
                        string pattern = fileSelection == FileSelectionType.Pst ? "*.pst" :
                                         fileSelection == FileSelectionType.Image ? "*.img" : "*";
                        foreach (FileInfo file in directory.GetFiles(pattern).Where(IsListed))
                        {
                            AddChildNode(new DirectoryNodeViewModel(file.Name, file.FullName, DirectoryNodeType.File, this));
                        }
                    }
                }
                catch (Exception ex)
                {
                    ObjUtil.Write_UITrace("Error in DirectoryNodeViewModel.LoadChildren: " + ex.Message);
                }
            }
            if (LoadedChildren.Any(child => child.nodeCheckedState != CheckedState.Unchecked) && !isChecked)
            {
                UpdateCheckedState();
            }
            root.TreeLoadingStatusChangedEvent?.Invoke(false);
        }

        private void Refresh()
        {
            isLoaded = false;
            IsExpanded = true;
        }

        private bool IsListed(FileSystemInfo item)
        {
            return root.showHiddenItems || (item.Attributes & FileAttributes.Hidden) == 0;
        }

        private void SetChecked(bool value)
        {
            isChecked = value;
            NodeCheckedState = value ? CheckedState.Checked : CheckedState.Unchecked;
            RaisePropertyChanged("IsChecked");
            foreach (DirectoryNodeViewModel child in LoadedChildren)
            {
                child.SetChecked(value);
            }
        }

        /// <summary>
        /// Checked when all children are, Unchecked when none is, else Indeterminate; then the
        /// parent follows.
        /// </summary>
        private void UpdateCheckedState()
        {
            List<CheckedState> states = LoadedChildren.Select(child => child.nodeCheckedState).ToList();
            isChecked = states.All(state => state == CheckedState.Checked);
            NodeCheckedState = isChecked ? CheckedState.Checked :
                               states.All(state => state == CheckedState.Unchecked) ? CheckedState.Unchecked : CheckedState.Indeterminate;
            RaisePropertyChanged("IsChecked");
            parent?.UpdateCheckedState();
        }

        private void AddCheckedItems(List<string> selectedItems)
        {
            foreach (DirectoryNodeViewModel child in LoadedChildren)
            {
                if (child.nodeCheckedState == CheckedState.Checked)
                {
                    selectedItems.Add(child.FullPath);
                }
                else if (child.nodeCheckedState == CheckedState.Indeterminate && child.isLoaded)
                {
                    child.AddCheckedItems(selectedItems);
                }
                else if (child.nodeCheckedState == CheckedState.Indeterminate)
                {
                    selectedItems.AddRange(root.selectedList.Where(path => IsUnder(path, child.FullPath)));
                }
            }
        }

        private void AddSelectedItem(List<string> selectedItems)
        {
            if (isSelected)
            {
                selectedItems.Add(FullPath);
            }
            foreach (DirectoryNodeViewModel child in LoadedChildren)
            {
                child.AddSelectedItem(selectedItems);
            }
        }

        private static bool IsSamePath(string path, string other)
        {
            return path.TrimEnd('\\', '/') == other.TrimEnd('\\', '/');
        }

        /// <summary>
        /// True when path lies below folder.
        /// </summary>
        private static bool IsUnder(string path, string folder)
        {
            string trimmed = folder.TrimEnd('\\', '/');
            return trimmed.Length > 0 && path.Length > trimmed.Length + 1 && path.StartsWith(trimmed) &&
                   (path[trimmed.Length] == '\\' || path[trimmed.Length] == '/');
        }
        #endregion
    }
}
