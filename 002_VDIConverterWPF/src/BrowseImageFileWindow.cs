using IDComponent.Constants;
using LanvaRen;
using System.Linq;

namespace VDIConverter_WPF
{
    /// <summary>
    /// Lets the user pick the disk image (.img) file, through the product's folder and file picker.
    /// </summary>
    public class BrowseImageFileWindow
    {
        /// <summary>
        /// The picker in its image mode: no check boxes, files shown, OK enabled on an .img file.
        /// </summary>
        private readonly TreeViewWindow treeViewWindow;

        /// <summary>
        /// Gets the chosen image file, after ShowDialog returned true.
        /// </summary>
        public string SelectedImagePath { get; private set; }

        public BrowseImageFileWindow()
        {
            treeViewWindow = new TreeViewWindow("Select Image File", "Select the disk image (.img) file to convert.", false, true, false,
                null, FolderSelectionType.NetworkComputer, false, null, FileSelectionType.Image);
        }

        /// <summary>
        /// Opens the picker; on OK the first selected path becomes SelectedImagePath.
        /// </summary>
        public bool? ShowDialog()
        {
            bool? result = treeViewWindow.ShowDialog();
            if (result == true)
            {
                SelectedImagePath = treeViewWindow.SelectedItems?.FirstOrDefault();
            }
            return result;
        }
    }
}
