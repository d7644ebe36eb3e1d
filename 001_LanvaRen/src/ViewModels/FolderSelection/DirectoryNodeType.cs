namespace LanvaRen.ViewModels.FolderSelection
{
    /// <summary>
    /// What a node of the folder tree stands for.
    /// </summary>
    public enum DirectoryNodeType
    {
        Root,
        Drive,
        Folder,
        File,
        Network,
        NetworkDrive
    }
}
