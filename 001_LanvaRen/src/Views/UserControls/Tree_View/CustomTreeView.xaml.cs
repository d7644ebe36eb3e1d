/*
 * Wraps a tree view that takes keyboard focus once loaded, and on each left mouse button release
 * walks its visual tree to find the focused item and stores that item's data as the selected
 * directory node, or null when no item has focus.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using LanvaRen.ViewModels.FolderSelection;
namespace LanvaRen.Views.UserControls.Tree_View
{
    /// <summary>
    /// Interaction logic for CustomTreeView.xaml
    /// </summary>
    public partial class CustomTreeView : UserControl
    {
        #region PROP
        /// <summary>
        /// Written only by the mouse-up handler, and null when nothing has focus or the focused
        /// item's data is not a DirectoryNodeViewModel.
        /// </summary>
        public DirectoryNodeViewModel SelectedTreeItem { get; set; }
        #endregion
        public CustomTreeView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Walks depth-first in visual order; a direct child of parent is returned even when
        /// hidden, but deeper matches only when visible.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : UIElement
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T descendant = child as T;

                if (descendant != null)
                    yield return descendant;

                foreach (T deeperDescendant in FindVisualChildren<T>(child))
                {
                    if (deeperDescendant.IsVisible)
                    {
                        yield return deeperDescendant;
                    }
                }
            }
        }
        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            Custom_TreeView.Focus();
        }
        private void Custom_TreeView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            List<TreeViewItem> items = FindVisualChildren<TreeViewItem>(this).ToList();

            int i = -1;
            int j = -1;
            List<bool> isFocus = items.Select(a => a.IsFocused).ToList();
            // Leaves i at -1 when no item has focus, otherwise sets it to the first focused index.
            foreach (var item in isFocus)
            {
                j++;
                if (item)
                {
                    i = j;
                    break;
                }
            }

            if (i != -1)
            {
                SelectedTreeItem = items[i].DataContext as DirectoryNodeViewModel;
            }
            else
            {
                SelectedTreeItem = null;
            }
        }
    }
}
