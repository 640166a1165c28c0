using System;
using System.Collections.Generic;
using System.Linq;

namespace Ralnotec
{
    /// <summary>
    /// Signatures of the built-in formula functions. The bodies return placeholder values, so these
    /// members describe names, overloads and parameter types and are not meant to be used for their
    /// results.
    /// </summary>
    public class SystemFunctions
    {
        /// <summary>Calculates the base raised to the specified power.</summary>
        public double POWER(double Base, double Exponent)
        {
            return 0;
        }
        /// <summary>Values define angle in radians.</summary>
        public double SIN(double Angle)
        {
            return 0;
        }
        /// <summary>Values define angle in radians.</summary>
        public double SINH(double Angle)
        {
            return 0;
        }
        /// <summary>Values define angle in radians.</summary>
        public double COS(double Angle)
        {
            return 0;
        }
        /// <summary>Values define angle in radians.</summary>
        public double COSH(double Angle)
        {
            return 0;
        }
        /// <summary>Values define angle in radians.</summary>
        public double TG(double Angle)
        {
            return 0;
        }
        /// <summary>Values define angle in radians.</summary>
        public double TGH(double Angle)
        {
            return 0;
        }
        /// <summary>Values define angle in radians.</summary>
        public double COTH(double Angle)
        {
            return 0;
        }
        /// <summary>Returns the absolute value of a specified number. </summary>
        public double ABS(double Value)
        {
            return 0;
        }
        /// <summary>Returns the square root of a specified number.</summary>
        public double SQRT(double Value)
        {
            return 0;
        }
        /// <summary>Returns the natural logarithm of a specified number (base e).</summary>
        public double LN(double Value)
        {
            return 0;
        }
        /// <summary>Returns the base 10 logarithm of a specified number.</summary>
        public double LOG(double Value)
        {
            return 0;
        }
        /// <summary>Returns the logarithm of a specified Base.</summary>
        public double LOG(double Value, double Base)
        {
            return 0;
        }
        /// <summary>Returns the sum of specific numbers. You can add single numbers or ranges as array.</summary>
        public double SUM(params double[] Values)
        {
            return 0;
        }
        /// <summary>Returns the average of specific numbers. You can add single numbers or ranges as array.</summary>
        public double AVERAGE(params double[] Values)
        {
            return 0;
        }
        /// <summary>Returns the smallest numbers. You can add single numbers or ranges as array.</summary>
        public double MIN(params double[] Values)
        {
            return 0;
        }
        /// <summary>Returns the largest numbers. You can add single numbers or ranges as array.</summary>
        public double MAX(params double[] Values)
        {
            return 0;
        }
        /// <summary>Returns the smallest number. You can add only single numbers.</summary>
        public double PARMIN(params double[] Values)
        {
            return 0;
        }
        /// <summary>Returns the largest number. You can add only single numbers.</summary>
        public double PARMAX(params double[] Values)
        {
            return 0;
        }
        /// <summary>Rounds a number up, to the nearest integer.</summary>
        public double CEILING(double Value)
        {
            return 0;
        }
        /// <summary>Rounds a number up to the nearest integer or to the nearest multiple of given Significance.</summary>
        public double CEILING(double Value, double Significance)
        {
            return 0;
        }
        /// <summary>Rounds a number down, to the nearest integer.</summary>
        public double FLOOR(double Value)
        {
            return 0;
        }
        /// <summary>Rounds a number down to the nearest integer or to the nearest multiple of given Significance.</summary>
        public double FLOOR(double Value, double Significance)
        {
            return 0;
        }
        /// <summary>Rounds a number to the nearest integer.</summary>
        public double ROUND(double Value)
        {
            return 0;
        }
        /// <summary>Rounds a number to a specified number of Decimals.</summary>
        public double ROUND(double Value, int Decimals)
        {
            return 0;
        }
        /// <summary>Rounds a number to a specified number of Decimals.</summary>
        public double ROUND(double Value, int Decimals, string Unit)
        {
            return 0;
        }
        /// <summary>Rounds a number up, away from zero, to a specified number of Decimals.</summary>
        public double ROUNDUP(double Value)
        {
            return 0;
        }
        /// <summary>Rounds a number up, away from zero, to a specified number of Decimals.</summary>
        public double ROUNDUP(double Value, int Decimals)
        {
            return 0;
        }
        /// <summary>Rounds a number up, away from zero, to a specified number of Decimals.</summary>
        public double ROUNDUP(double Value, int Decimals, string Unit)
        {
            return 0;
        }
        /// <summary>Rounds a number down, toward zero, to a specified number of Decimals.</summary>
        public double ROUNDDOWN(double Value)
        {
            return 0;
        }
        /// <summary>Rounds a number down, toward zero, to a specified number of Decimals.</summary>
        public double ROUNDDOWN(double Value, int Decimals)
        {
            return 0;
        }
        /// <summary>Rounds a number down, toward zero, to a specified number of Decimals.</summary>
        public double ROUNDDOWN(double Value, int Decimals, string Unit)
        {
            return 0;
        }
        /// <summary>Integer division.</summary>
        public double DIV(double I1, double I2)
        {
            return 0;
        }
        /// <summary>Returns the remainder from division.</summary>
        public double MOD(double I1, double I2)
        {
            return 0;
        }
        /// <summary>Inverse trigonometric function for sine operation.</summary>
        public double ARCSIN(double Value)
        {
            return 0;
        }
        /// <summary>Inverse trigonometric function for cosine operation.</summary>
        public double ARCCOS(double Value)
        {
            return 0;
        }
        /// <summary>Inverse trigonometric function for tangent operation.</summary>
        public double ARCTG(double Value)
        {
            return 0;
        }
        /// <summary>Returns the polar coordinate angle. </summary>
        public double ARCTG(double X, double Y)
        {
            return 0;
        }
        public double COMPARE(object O1, object O2)
        {
            return 0;
        }
        public double COMPARE(object O1, object O2, double Precision)
        {
            return 0;
        }
        public double LinInterp(double X, params System.Drawing.Point[] Points)
        {
            return 0;
        }
        public double LinExtrap(double X, PointD Point1, PointD Point2)
        {
            return 0;
        }
        public double PointFromLine(object Point, object L1, object L2)
        {
            return 0;
        }
        public double CUnit(double Value, string TargetUnit)
        {
            return 0;
        }
        public double CUnit(double Value, string TargetUnit, string SourceUnit)
        {
            return 0;
        }
        public double GetLength(object IList)
        {
            return 0;
        }
        public bool IsNaN(double Value)
        {
            return true;
        }
        public bool IsInfinity(double Value)
        {
            return true;
        }
        public bool IsNegativeInfinity(double Value)
        {
            return true;
        }
        public bool IsPositiveInfinity(double Value)
        {
            return true;
        }
        public bool IsNullOrWhiteSpace(double Value)
        {
            return true;
        }
        public bool IsNullOrEmpty(double Value)
        {
            return true;
        }
        public string Description(string VariableName)
        {
            return "";
        }
        public string Val(double D, int Precision)
        {
            return "";
        }
        public string LowIndex(string Value)
        {
            return "";
        }
        public string UpIndex(string Value)
        {
            return "";
        }

        public string RenameVar(object Variable, string NewDrawName)
        {
            return "";
        }
        public string TR(string Message)
        {
            return "";
        }
        public void Text(object Param)
        { }
        public void Img(string ImageID)
        { }
        public void Block()
        { }
        public void Block(string Caption)
        { }
        public void PageBreak()
        { }
        public void Break()
        { }
        public void Exit()
        { }
        public void Continue()
        { }
        public object LoadExternCLC(string Path)
        { return null; }


        public List<Object> Sort(object List, string PropertyName)
        {
            return null;
        }

        public List<Object> Sort(object List, string PropertyName, bool Descendant)
        {
            return null;
        }

        public System.Drawing.RectangleF GetBounds(object Points)
        {
            return new System.Drawing.RectangleF();
        }
        
        #region Result functions


        /// <summary>
        /// Overloads for storing and reading result values under an eResultType and a key.
        /// </summary>
        public TStructure SaveResults(eResultType ResultType, string Key)
        {
            return null;
        }

        public object SaveResults(eResultType ResultType, string Key, object Value)
        {
            return null;
        }

        public object ReadResults(eResultType ResultType)
        {
            return null;
        }

        public object ReadResults(eResultType ResultType, string Key)
        {
            return null;
        }

        /// <summary>
        /// Follows the TryGet pattern: Value is always assigned, and the method returns false here.
        /// </summary>
        public bool TryReadResults(eResultType ResultType, string Key, out object Value)
        {
            Value = null;
            return false;
        }

        public PointD[] RoundPolyline(System.Collections.IList Points, double Radius, int Segments)
        {
            return null;
        }

        #endregion
    }
}
