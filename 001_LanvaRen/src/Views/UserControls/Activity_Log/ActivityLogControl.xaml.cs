using BriveDorModels.ActivityLog;
using LanvaRen.ViewModels.ActivityLog;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace LanvaRen.Views.UserControls.Activity_Log
{
    /// <summary>
    /// Interaction logic for ActivityLogControl.xaml
    /// </summary>
    public partial class ActivityLogControl : UserControl
    {
        #region Variable Declaration
        /// <summary>
        /// viewModel of the Activity Log Window
        /// </summary>
        private ActivityLogWindowViewModel viewModel;

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of the Activity Log Window
        /// </summary>
        public ActivityLogControl()
        {
            InitializeComponent();
            viewModel = new ActivityLogWindowViewModel();
            viewModel.ActivityLogEvent += ActivityLogEvent_Function;
            this.DataContext = viewModel;
        }
        #endregion

        #region Events
        /// <summary>
        /// Default Sorting Column
        /// </summary>
        private void ActivityLogEvent_Function()
        {
            // Only the sort arrow of the fourth column is set here; the items are ordered by
            // SortLogItems. Fewer than four columns throws.
            logDataGrid.Columns[3].SortDirection = ListSortDirection.Descending;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Datagrid Mouse Down Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the grid brings back the Summary tab and resets the Details scroll, so a
            // newly selected row starts at the top.
            summaryTabItem.Focus();
            detailsScrollViewer.ScrollToTop();
        }


        /// <summary>
        /// Datagrid Mouse Right-Button Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var originalSource = (DependencyObject)e.OriginalSource;
            
            // Walks up from the clicked element to the header or row that contains it; reaching
            // the root gives null.
            while (originalSource != null && !(originalSource is System.Windows.Controls.Primitives.DataGridColumnHeader) && !(originalSource is DataGridRow))
            {
                originalSource = VisualTreeHelper.GetParent(originalSource);
            }

            if (originalSource is null)
            {
                return;
            }
            
        }

        /// <summary>
        /// Preview Mouse Left Button up
        /// to copy the text selected
        /// to Clipboard
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try {
                // Copies the whole text on every left-button release, not just the selection. A
                // non-TextBox sender throws, and the catch discards it.
                TextBox textBox = sender as TextBox;
                if (!string.IsNullOrEmpty(textBox.Text)) {
                    Clipboard.SetText(textBox.Text);
                }
            }
            catch (Exception) {            
            }
        }

        /// <summary>
        /// Reload all Logs When Click on Activity Log Sidebar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try {
                if (IsVisible) {
                    // Deferred through the dispatcher so the reload runs after the visibility
                    // change, once the grid is shown.
                    this.Dispatcher.BeginInvoke(new Action(() => {
                        try {
                            viewModel.Instance_LoadLogs();
                            // The items are sorted newest first before the arrow is set to match, so
                            // the grid arrow and the data agree.
                            viewModel.SortLogItems("DescendingOrder");
                            ActivityLogEvent_Function();
                            if (IsLastUpdateSelected) {
                                string shortDatePattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
                                string longTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                                // Dates are parsed with the current culture's short date and long time
                                // pattern. A date in any other format throws, the catch ends the whole
                                // action, and the grid does not get focus.
                                string currentDateTimeFormat = shortDatePattern + " " + longTimePattern;
                                // Picks the latest entry whose operation contains "backup" in any
                                // case; null if there is none.
                                viewModel.SelectedLogItem = viewModel.LogItems
                                    .Where(item => item.Operation.ToLower()
                                        .Contains("backup"))
                                        .OrderByDescending(item =>
                                    {
                                        return DateTime.ParseExact(item.DateTime, currentDateTimeFormat,
                                            CultureInfo.CurrentCulture);
                                    })
                                    .FirstOrDefault();
                            }

                            // Called directly to set the columns back to equal star widths after the
                            // reload.
                            logDataGrid_Loaded(null, null);
                            logDataGrid.Focus();
                        }
                        catch (Exception) { }
                    }));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Shared by both text boxes, so a click in Summary followed by one in Details within 300
        /// ms counts as a double click.
        /// </summary>
        private DateTime lastClickTime = DateTime.MinValue;

        /// <summary>
        /// Time of the press before the latest one, kept by the preview handler.
        /// </summary>
        private DateTime previousClickTime = DateTime.MinValue;

        /// <summary>
        /// Mouse Left Button Down event
        /// Marks the event handled on a double click
        /// so the whole line selection is kept
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Runs after the preview handler has updated lastClickTime, so the gap between two
            // clicks is taken from the press before it.
            if ((lastClickTime - previousClickTime).TotalMilliseconds < 300) {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Preview Mouse Left Button Down event
        /// Double Click Event to select the whole Line as text
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            DateTime currentTime = DateTime.Now;

            // Double-click check
            if ((currentTime - lastClickTime).TotalMilliseconds < 300) {
                // Double-click
                int currentLineIndex = textBox.GetLineIndexFromCharacterIndex(textBox.SelectionStart);
                int lineStart = textBox.GetCharacterIndexFromLineIndex(currentLineIndex);
                int lineLength = textBox.GetLineLength(currentLineIndex);

                // Selects the line holding the caret. The line length includes any line break.
                textBox.Select(lineStart, lineLength);
            }

            // Updated on every press, so a third quick press also selects the line.
            previousClickTime = lastClickTime;
            lastClickTime = currentTime;
        }

        /// <summary>
        /// Datagrid Default Sorting Column
        /// while runnning sorting the column to do ASC & DSC order
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void logDataGrid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            try {
                DataGrid dataGrid = sender as DataGrid;
                // Only the DateTime column gets custom sorting. Other columns keep the DataGrid's
                // default sort.
                if (dataGrid != null && e.Column.SortMemberPath == "DateTime") {
                    if (e.Column.SortDirection == ListSortDirection.Ascending) {
                        viewModel.SortLogItems("DescendingOrder");
                        // Toggle sorting direction if currently ascending
                        e.Column.SortDirection = ListSortDirection.Descending;
                        // The selection is cleared because the view model reorders LogItems, and
                        // the old index would point at a different entry.
                        dataGrid.SelectedIndex = -1;
                        // Marked handled so the DataGrid does not sort again over the order
                        // SortLogItems has set.
                        e.Handled = true;
                    }
                    else {
                        // A null sort direction also lands here, so the first click sorts
                        // ascending.
                        viewModel.SortLogItems("AscendingOrder");
                        e.Column.SortDirection = ListSortDirection.Ascending;
                        dataGrid.SelectedIndex = -1;
                        e.Handled = true;
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Command Button Focus Event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            logDataGrid.Focus();
        }

        public bool IsLastUpdateSelected
        {
            get { return (bool)GetValue(IsLastUpdateSelectedProperty); }
            set { SetValue(IsLastUpdateSelectedProperty, value); }
        }

        /// <summary>
        /// Used to set a default size while the DataGrid loads.
        /// Keeps consistent column width even if no columns were manually resized.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void logDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Star widths are applied only once at least eight columns exist, so a grid still
            // building its columns is not touched.
            if (logDataGrid != null && logDataGrid.Columns != null && logDataGrid.Columns.Count >= 8) {
                foreach (var column in logDataGrid.Columns) {
                    // Set all columns to Star width
                    column.Width = new System.Windows.Controls.DataGridLength(1, System.Windows.Controls.DataGridLengthUnitType.Star);
                }
            }
        }

        /// <summary>
        /// Resets the Right Most Column to have Width as Star behavior
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PART_RightHeaderGripper_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            if (logDataGrid != null && logDataGrid.Columns != null && logDataGrid.Columns.Count >= 8) {
                foreach (var column in logDataGrid.Columns) {
                    // When a resize starts, star columns switch to Auto so dragging one edge does
                    // not share the width change across all the other columns.
                    if (column.Width.IsStar) {
                        column.Width = new System.Windows.Controls.DataGridLength(1, System.Windows.Controls.DataGridLengthUnitType.Auto); // Reset the column to automatic width
                    }
                }
            }
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Defaults to false, so nothing is preselected unless a parent sets it.
        /// </summary>
        public static readonly DependencyProperty IsLastUpdateSelectedProperty =
            DependencyProperty.Register("IsLastUpdateSelected", typeof(bool), typeof(ActivityLogControl), new PropertyMetadata(false));
        #endregion
    }
}
