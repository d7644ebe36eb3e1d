namespace LanvaRen.Views.Converters
{
    /// <summary>
    /// The operation images that ImageIndexToOperationImageConverter chooses from.
    /// </summary>
    public enum BrivedorImageIndices
    {
        Backup,
        Restored,
        Downloaded,
        Deleted,
        Moved,
        Renamed,
        Synced,
        Purged,
        Upload,
        Canclled,
        Stale,
        ExprtLogs,
        Exported,
        LicenseChange
    }
}
