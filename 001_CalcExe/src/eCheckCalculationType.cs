namespace CalcExe
{
    /// <summary>
    /// How a calculation loaded by LOADCLC walks the combinations; sent as the int after CALCTYPE.
    /// </summary>
    public enum eCheckCalculationType
    {
        eStandart = 0,
        eOptimized = 1,
        eMultidesign = 2,
    }
}
