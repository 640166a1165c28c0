namespace Ralnotec
{
    /// <summary>
    /// Object made by the script's "new InterpolationMatrix(x)" (OE_Calculation). Only that
    /// constructor is called in this tree, so only the number it is given is kept.
    /// </summary>
    public class TInterpolationMatrix
    {
        public double Value;

        public TInterpolationMatrix(double _Value)
        {
            Value = _Value;
        }
    }
}
