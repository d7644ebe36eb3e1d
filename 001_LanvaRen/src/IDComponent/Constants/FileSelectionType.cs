namespace IDComponent.Constants
{
    /// <summary>
    /// Which files the picker shows: all, .pst files or .img files.
    /// </summary>
    public enum FileSelectionType
    {
        Default,
        Pst,
        Image
    }
}
