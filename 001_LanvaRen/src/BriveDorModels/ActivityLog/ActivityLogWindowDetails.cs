namespace BriveDorModels.ActivityLog
{
    /// <summary>
    /// One entry of the activity log: the eight grid columns, then the Summary and Details texts.
    /// </summary>
    public class ActivityLogWindowDetails
    {
        /// <summary>
        /// Gets or sets the operation, such as Backup or Restore.
        /// </summary>
        public string Operation { get; set; }

        /// <summary>
        /// Gets or sets how the operation ended.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets what the operation read from.
        /// </summary>
        public string Source { get; set; }

        /// <summary>
        /// Gets or sets when the operation ran, in the current culture's short date and long time
        /// patterns.
        /// </summary>
        public string DateTime { get; set; }

        /// <summary>
        /// Gets or sets where the operation wrote to.
        /// </summary>
        public string Destination { get; set; }

        /// <summary>
        /// Gets or sets the number of files handled.
        /// </summary>
        public string Files { get; set; }

        /// <summary>
        /// Gets or sets the size of the data handled.
        /// </summary>
        public string Size { get; set; }

        /// <summary>
        /// Gets or sets how long the operation took.
        /// </summary>
        public string Duration { get; set; }

        /// <summary>
        /// Gets or sets the text shown in the Summary tab.
        /// </summary>
        public string Summary { get; set; }

        /// <summary>
        /// Gets or sets the text shown in the Details tab.
        /// </summary>
        public string Details { get; set; }
    }
}
