namespace IDComponent.Constants
{
    /// <summary>
    /// What the folder and file picker is opened for.
    /// </summary>
    public enum FolderSelectionType
    {
        Default,
        Online,
        Mapped,
        Browse,
        Restore,
        ExchangeBrick,
        NetworkComputer,
        ServerBackupRestoreBrowse
    }
}
