namespace Ralnotec
{
    /// <summary>
    /// Visibility of a part of the header's user interface (the same members as WPF's, which is
    /// not on Mono).
    /// </summary>
    public enum Visibility
    {
        Visible = 0,
        Collapsed = 2,
    }
}
