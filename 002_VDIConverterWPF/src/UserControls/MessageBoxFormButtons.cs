namespace UserControls
{
    /// <summary>
    /// The buttons MessageBoxForm shows.
    /// </summary>
    public enum MessageBoxFormButtons
    {
        OK,
        YesNo
    }
}
