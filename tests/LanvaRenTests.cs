/*
 * Tests for shared utilities and view models: write-access checks, an INI-style settings writer,
 * resource and message lookup, the checkable folder tree, and connecting to and remembering
 * network shares. Each test works in fresh temporary folders from MakeFolder, which are not
 * removed afterwards. Folder tree tests build a root node, attach one folder node to it and expand
 * nodes to load their children. Network tests put the stubs folder first on PATH, so programs
 * looked up through PATH are found there first.
 */
using GarviNix.Utility;
using IDComponent.AppResource;
using IDComponent.Constants;
using LanvaRen.ViewModels.FolderSelection;
using LanvaRen.ViewModels.Folder_Selection;
using LanvaRen.ViewModels.Utility;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class LanvaRenTests
    {
        private static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "lanvaren_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        #region Util and resources
        [Fact]
        public void WriteAccessIsTrueOnlyForAWritableFolder()
        {
            var util = new Util(MakeFolder(), "");
            Assert.True(util.ChkforWriteAccess_Folder(util.APPDATA_PATH));
            // The check must leave no probe file behind in the folder it tests.
            Assert.Empty(Directory.GetFiles(util.APPDATA_PATH));
            // A folder that does not exist gives false rather than an exception.
            Assert.False(util.ChkforWriteAccess_Folder(Path.Combine(util.APPDATA_PATH, "missing")));
        }

        [Fact]
        public void WriteUserProfileAddsReplacesAndKeepsSections()
        {
            // The settings folder does not exist before the first write.
            string folder = Path.Combine(MakeFolder(), "settings");
            var util = new Util(folder, "");
            util.WriteUserProfile(folder, "app.ini", "ONE", "A", "1");
            util.WriteUserProfile(folder, "app.ini", "TWO", "A", "2");
            util.WriteUserProfile(folder, "app.ini", "ONE", "B", "3");
            util.WriteUserProfile(folder, "app.ini", "ONE", "A", "4");
            // The four writes lead to this file. ONE gets A, TWO is added after it, and B joins
            // ONE below A. Writing A in ONE again replaces 1 with 4 in place, so sections and keys
            // keep the order in which they were first written.
            Assert.Equal(new[] { "[ONE]", "A=4", "B=3", "[TWO]", "A=2" }, File.ReadAllLines(Path.Combine(folder, "app.ini")));
        }

        [Fact]
        public void ShippedResourceAndMessageAreReadByKey()
        {
            Assert.Equal("ElmeraDrive", ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"));
            Assert.False(Util.IsCoBrandProduct);
            // GetMsg fills the localized message with the path, so both the wording and the path
            // must appear in the result.
            string message = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_PERMISSONDENIED"), "D:\\data");
            Assert.Contains("permission", message);
            Assert.Contains("D:\\data", message);
        }
        #endregion

        #region Folder tree
        private static DirectoryNodeViewModel MakeFolderNode(string folder, bool showFiles, List<string> selectedList = null)
        {
            return MakeFolderNode(folder, showFiles, selectedList, out _);
        }

        private static DirectoryNodeViewModel MakeFolderNode(string folder, bool showFiles, List<string> selectedList,
                                                             out DirectoryNodeViewModel root)
        {
            // Image is the file type filter used when showFiles is true. The node is added to root
            // so that root's GetAllSelectedItems covers it.
            root = new DirectoryNodeViewModel(true, showFiles, true, false, false, FolderSelectionType.Default,
                                                  false, selectedList, FileSelectionType.Image);
            var node = new DirectoryNodeViewModel("folder", folder, DirectoryNodeType.Folder, root);
            root.AddChildNode(node);
            return node;
        }

        private static string MakeTree()
        {
            string folder = MakeFolder();
            Directory.CreateDirectory(Path.Combine(folder, "a", "a1"));
            Directory.CreateDirectory(Path.Combine(folder, "b"));
            // Only disk.img should appear under the Image filter; notes.txt is there to be left
            // out.
            File.WriteAllText(Path.Combine(folder, "disk.img"), "");
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
            return folder;
        }

        [Fact]
        public void FolderNodeListsSubfoldersAndFilesOfTheChosenTypeWhenShown()
        {
            string folder = MakeTree();
            var node = MakeFolderNode(folder, false);
            // The test expands the node to load its children.
            node.IsExpanded = true;
            Assert.Equal(new[] { "a", "b" }, node.Children.Select(child => child.Name).OrderBy(name => name));

            node = MakeFolderNode(folder, true);
            node.IsExpanded = true;
            Assert.Equal(new[] { "a", "b", "disk.img" }, node.Children.Select(child => child.Name).OrderBy(name => name));
            Assert.False(node.Children.Single(child => child.Name == "disk.img").IsExpandable);
        }

        [Fact]
        public void CheckingPropagatesDownAndUpAndSelectsTheTopCheckedPaths()
        {
            string folder = MakeTree();
            var node = MakeFolderNode(folder, false, null, out DirectoryNodeViewModel root);
            node.IsExpanded = true;
            var a = node.Children.Single(child => child.Name == "a");
            a.IsChecked = true;
            // a is checked before it is expanded, so a1 is created after the check and must still
            // start checked.
            a.IsExpanded = true;
            Assert.True(a.Children.Single().IsChecked);
            Assert.Equal(CheckedState.Indeterminate, node.NodeCheckedState);
            // Only the topmost checked path is reported: a, not both a and a1.
            Assert.Equal(new[] { Path.Combine(folder, "a") }, root.GetAllSelectedItems());

            node.Children.Single(child => child.Name == "b").IsChecked = true;
            Assert.Equal(CheckedState.Checked, node.NodeCheckedState);
            // With both children checked, the parent becomes checked and the selection collapses
            // to the parent path alone.
            Assert.Equal(new[] { folder }, root.GetAllSelectedItems());

            a.Children.Single().IsChecked = false;
            // a has a single child, so unchecking it unchecks a, while the checked b keeps the
            // parent indeterminate.
            Assert.Equal(CheckedState.Unchecked, a.NodeCheckedState);
            Assert.Equal(CheckedState.Indeterminate, node.NodeCheckedState);
        }

        [Fact]
        public void PreselectedPathStartsCheckedWithItsAncestorsIndeterminate()
        {
            string folder = MakeTree();
            // a2 gives a a second child that is not selected, so a ends indeterminate rather than
            // checked.
            Directory.CreateDirectory(Path.Combine(folder, "a", "a2"));
            string preselected = Path.Combine(folder, "a", "a1");
            var node = MakeFolderNode(folder, false, new List<string> { preselected }, out DirectoryNodeViewModel root);
            // Before any expansion, the preselected path already makes its ancestor indeterminate
            // and is reported as selected.
            Assert.Equal(CheckedState.Indeterminate, node.NodeCheckedState);
            Assert.Equal(new[] { preselected }, root.GetAllSelectedItems());

            node.IsExpanded = true;
            var a = node.Children.Single(child => child.Name == "a");
            a.IsExpanded = true;
            Assert.Equal(CheckedState.Indeterminate, a.NodeCheckedState);
            Assert.True(a.Children.Single(child => child.Name == "a1").IsChecked);
            Assert.Equal(new[] { preselected }, root.GetAllSelectedItems());
        }
        #endregion

        #region Network paths
        private static string StubsFolder()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the output folder until a parent holds a stubs folder. If none does,
            // GetDirectoryName ends at null and Path.Combine throws ArgumentNullException.
            while (!Directory.Exists(Path.Combine(folder, "stubs")))
            {
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return Path.Combine(folder, "stubs");
        }

        [Fact]
        public void CheckNetUseCommandConnectsOnlyWithTheSharesAccount()
        {
            string root = MakeFolder();
            Directory.CreateDirectory(Path.Combine(root, "host", "share"));
            // The account file holds the user and password lines the test treats as correct: bob
            // with secret connects, bob with wrong does not.
            File.WriteAllText(Path.Combine(root, "host", "share.account"), "bob\nsecret\n");
            // These variables stay set for the rest of the process.
            Environment.SetEnvironmentVariable("NET_STUB_ROOT", root);
            Environment.SetEnvironmentVariable("PATH", StubsFolder() + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            var util = new Util(root, "");

            var errors = new List<string>();
            string newUncPath = string.Empty;
            Assert.True(util.CheckNetUseCommand("\\\\host\\share", "bob", "secret", ref errors, ref newUncPath, ""));
            Assert.Equal("\\\\host\\share", newUncPath);

            newUncPath = string.Empty;
            // A failed check adds the error text to errors and leaves newUncPath empty.
            Assert.False(util.CheckNetUseCommand("\\\\host\\share", "bob", "wrong", ref errors, ref newUncPath, ""));
            Assert.Contains("The specified network password is not correct.", errors);
            Assert.Equal(string.Empty, newUncPath);
        }

        [Fact]
        public void SavedNetworkLocationIsOfferedAgainWithItsDetails()
        {
            string appPath = MakeFolder() + Path.DirectorySeparatorChar;
            var saved = new NetworkWindowViewModel { AppPath = appPath };
            // The details are saved under appPath and read back by a separate view model given the
            // same AppPath.
            saved.SaveMapDetails("\\\\host\\share", "bob", "secret", "Network");

            var vm = new VerifyNetworkPathWindowViewModel { AppPath = appPath, ObjUtil = new Util(appPath, "") };
            string password = null;
            // The password comes back through OnVerifyPasswordChanged rather than through a
            // property.
            vm.OnVerifyPasswordChanged += (sender, value) => password = value;
            vm.NetworkPath_Load();
            Assert.Equal(new[] { "\\\\host\\share" }, vm.UNCPathList);

            vm.UncPathSelected = "\\\\host\\share";
            vm.SelectedIndexChanged();
            Assert.Equal("\\\\host\\share", vm.UNCPath);
            Assert.Equal("bob", vm.UserName);
            Assert.Equal("secret", password);
            Assert.True(vm.IsValidateBtnEnabled);
        }
        #endregion
    }
}
