namespace CalcExe
{
    /// <summary>
    /// Stored as one byte in the member swap file; unknown means not yet read from the key prefix.
    /// </summary>
    public enum eMemberType : byte
    {
        unknown = 0,
        Member0D = 1,
        Member1D = 2,
        Member2D = 3,
    }
}
