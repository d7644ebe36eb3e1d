namespace LanvaRen.ViewModels.FolderSelection
{
    /// <summary>
    /// The check state of a tree node: Indeterminate when only some of its children are checked.
    /// </summary>
    public enum CheckedState
    {
        Unchecked,
        Checked,
        Indeterminate
    }
}
