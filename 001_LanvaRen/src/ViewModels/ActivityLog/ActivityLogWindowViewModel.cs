using BriveDorModels.ActivityLog;
using LanvaRen.ViewModels.BaseViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace LanvaRen.ViewModels.ActivityLog
{
    /// <summary>
    /// View model of the activity log: loads the product's log file and orders its entries by date.
    /// </summary>
    public class ActivityLogWindowViewModel : BaseViewModel
    {
        #region Variable Declaration
        /// <summary>
        /// Name of the activity log file under the app data folder, written by the host.
        /// </summary>
        private const string ActivityLogFileName = "ActivityLog.xml";

        /// <summary>
        /// Entries shown in the grid.
        /// </summary>
        private ObservableCollection<ActivityLogWindowDetails> logItems = new ObservableCollection<ActivityLogWindowDetails>();

        /// <summary>
        /// Entry selected in the grid.
        /// </summary>
        private ActivityLogWindowDetails selectedLogItem;
        #endregion

        #region Events
        /// <summary>
        /// Raised after the entries are loaded.
        /// </summary>
        public event Action ActivityLogEvent;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the entries shown in the grid.
        /// </summary>
        public ObservableCollection<ActivityLogWindowDetails> LogItems
        {
            get { return logItems; }
            set
            {
                logItems = value;
                RaisePropertyChanged("LogItems");
            }
        }

        /// <summary>
        /// Gets or sets the entry selected in the grid, whose Summary and Details the tabs show.
        /// </summary>
        public ActivityLogWindowDetails SelectedLogItem
        {
            get { return selectedLogItem; }
            set
            {
                selectedLogItem = value;
                RaisePropertyChanged("SelectedLogItem");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reloads LogItems from the activity log file under the app data folder; an absent file
        /// gives an empty list. Raises ActivityLogEvent afterwards.
        /// </summary>
        public void Instance_LoadLogs()
        {
            try
            {
                List<ActivityLogWindowDetails> entries = new List<ActivityLogWindowDetails>();
                string logFile = AppPath + ActivityLogFileName;
                if (File.Exists(logFile))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(List<ActivityLogWindowDetails>));
                    using (FileStream stream = File.OpenRead(logFile))
                    {
                        entries = (List<ActivityLogWindowDetails>)serializer.Deserialize(stream);
                    }
                }
                LogItems = new ObservableCollection<ActivityLogWindowDetails>(entries);
                ActivityLogEvent?.Invoke();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in ActivityLogWindowViewModel.Instance_LoadLogs: " + ex.Message);
            }
        }

        /// <summary>
        /// Orders LogItems by date, newest first for "DescendingOrder", oldest first otherwise.
        /// Dates are read with the current culture's short date and long time patterns.
        /// </summary>
        public void SortLogItems(string sortOrder)
        {
            try
            {
                string currentDateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                               CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                Func<ActivityLogWindowDetails, DateTime> dateOf = item =>
                    DateTime.ParseExact(item.DateTime, currentDateTimeFormat, CultureInfo.CurrentCulture);
                List<ActivityLogWindowDetails> sorted = sortOrder == "DescendingOrder"
                    ? LogItems.OrderByDescending(dateOf).ToList()
                    : LogItems.OrderBy(dateOf).ToList();
                LogItems = new ObservableCollection<ActivityLogWindowDetails>(sorted);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in ActivityLogWindowViewModel.SortLogItems: " + ex.Message);
            }
        }
        #endregion
    }
}
