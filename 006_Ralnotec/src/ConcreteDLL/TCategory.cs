namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// Names of result structures: CoG is a centre of gravity.
    /// </summary>
    public enum TCategory
    {
        CoG
    }
}
