namespace Ralnotec
{
    /// <summary>
    /// Object made by the script's "new InterpolationMatrix(x)" (OE_Calculation). Only that
    /// constructor is called in this tree and nothing reads the object, so it keeps nothing.
    /// </summary>
    public class TInterpolationMatrix
    {
        public TInterpolationMatrix(double _Value)
        {
        }
    }
}
