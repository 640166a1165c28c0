namespace CalcExe
{
    /// <summary>
    /// Position of a place or combination in its loop.
    /// </summary>
    public enum eOrder
    {
        First,
        Mid,
        Last,
    }
}
