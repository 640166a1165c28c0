/*
 * Function node that rounds the corners of a polyline from three parameters: a list of points, a
 * radius and a segment count. It returns what Polyline.Round produces. Interpreted and compiled
 * runs both go through the static GetResult, which converts the list with CF.ToPointD before
 * rounding. The node saves with tag 512 followed by its parameter list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Collections;

namespace Ralnotec
{
    public class OE_RoundPolyline : Function
    {
        public OE_RoundPolyline(ExpressionList _Params)
        {
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("OE_RoundPolyline.GetResult(");
            Params[0].GetCode(Context);
            Context.SB.Append(" as IList, System.Convert.ToDouble(");
            Params[1].GetCode(Context);
            Context.SB.Append("), System.Convert.ToInt32(");
            Params[2].GetCode(Context);
            Context.SB.Append("))");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(512);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // All parameters are evaluated first. Their stored Result fields are then read and
            // converted to a double radius and an int segment count.
            Params.GetResult(Context);
            Result = GetResult(Params[0].Result as IList, Convert.ToDouble(Params[1].Result), Convert.ToInt32(Params[2].Result));
            return Result;
        }

        public static object GetResult(IList Pts, double Radius, int Segments)
        {
            return Polyline.Round(CF.ToPointD(Pts).ToArray(), Radius, Segments);
        }
    }
}
