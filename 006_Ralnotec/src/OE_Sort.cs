/*
 * Two list helpers exposed as function nodes. Sort orders a list by a named member and returns a
 * new List. TStructure elements are keyed by entry; other objects are keyed by a public property
 * or, failing that, a public field, found by reflection on the first element's type. GetBounds
 * returns the axis-aligned rectangle that encloses a list of points. Both have a static GetResult
 * that the emitted C# calls, and they save with tags 506 and 507.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Reflection;

namespace Ralnotec
{
    public class OE_Sort : Function
    {
        public OE_Sort(ExpressionList Params)
        {
            FunctionName = "Sort";
            this.Params = Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("OE_Sort.GetResult(");
            Params[0].GetCode(Context);
            Context.SB.Append(" as IList, ");
            Params[1].GetCode(Context);
            Context.SB.Append(".ToString()");
            // The descending flag is optional and defaults to false, both in the emitted code and
            // in GetResult.
            if (Params.Count > 2)
            {
                Context.SB.Append(", Convert.ToBoolean(");
                Params[2].GetCode(Context);
                Context.SB.Append("))");
            }
            else
                Context.SB.Append(", false)");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(506);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            Params.GetResult(Context);
            Result = GetResult(Params[0].Result as IList, Params[1].Result.ToString(), Params.Count > 2 && Convert.ToBoolean(Params[2].Result));
            return Result;
        }

        public static Object GetResult(IList List, string PropName, bool Desc)
        {
            // Only the first element decides the path, so the list must be non-empty, and Cast
            // throws if a later element is not of that kind.
            if (List[0] is TStructure)
            {
                if (CF.IsNumber((List[0] as TStructure)[PropName]))
                {
                    if (Desc)
                        return List.Cast<TStructure>().OrderByDescending(S => Convert.ToDouble(S[PropName])).ToList();
                    else
                        return List.Cast<TStructure>().OrderBy(S => Convert.ToDouble(S[PropName])).ToList();
                }
                else
                {
                    if (Desc)
                        return List.Cast<TStructure>().OrderByDescending(S => S[PropName]).ToList();
                    else
                        return List.Cast<TStructure>().OrderBy(S => S[PropName]).ToList();
                }
            }
            else
            {
                var ListType = List[0].GetType();
                // A property wins over a field of the same name, and each element's key is read
                // through reflection.
                var PI = ListType.GetProperty(PropName);

                if (PI != null)
                {
                    if (Desc)
                        return List.Cast<Object>().OrderByDescending(O => PI.GetValue(O, null)).ToList();
                    else
                        return List.Cast<Object>().OrderBy(O => PI.GetValue(O, null)).ToList();
                }

                var FI = ListType.GetField(PropName);

                if (FI != null)
                {
                    if (Desc)
                        return List.Cast<Object>().OrderByDescending(O => FI.GetValue(O)).ToList();
                    else
                        return List.Cast<Object>().OrderBy(O => FI.GetValue(O)).ToList();
                }
            }

            // Reached when the name matches neither a property nor a field of a non-TStructure
            // element.
            throw new Exception("Unable to sort given list");
        }
    }

    public class OE_GetBounds : Function
    {
        public OE_GetBounds(ExpressionList Params)
        {
            FunctionName = "GetBounds";
            this.Params = Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("OE_GetBounds.GetResult(CF.ToPointF(");
            Params[0].GetCode(Context);
            Context.SB.Append(" as IList))");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(507);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            Result = GetResult(CF.ToPointF(Params[0].GetResult(Context) as IList));
            return Result;
        }

        public static RectangleF GetResult(List<PointF> Pts)
        {
            // An empty list gives an empty rectangle at the origin instead of one built from the
            // min/max starting values.
            if (Pts.Count == 0) return new RectangleF();

            float Max_X = float.MinValue, Max_Y = float.MinValue,
                      Min_X = float.MaxValue, Min_Y = float.MaxValue;

            foreach (var Pt in Pts)
            {
                Max_X = Math.Max(Max_X, Pt.X); Min_X = Math.Min(Min_X, Pt.X);
                Max_Y = Math.Max(Max_Y, Pt.Y); Min_Y = Math.Min(Min_Y, Pt.Y);
            }

            // For example, points (1,5) and (4,2) give X 1, Y 2, width 3 and height 3.
            return new RectangleF(Min_X, Min_Y, Max_X - Min_X, Max_Y - Min_Y);
        }
    }
}
