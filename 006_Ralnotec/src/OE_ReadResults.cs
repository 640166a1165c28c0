/*
 * Two function nodes that read from the result stores: the member, section or combination results
 * of the current context, falling back to Results.Member, Results.Section or Results.Combi in the
 * master calculation's IO. ReadResults returns either the whole store or one entry when a key is
 * given. TryReadResults looks up a key without failing when it is absent and reports the value
 * through an out parameter. Each node has an instance GetResult for interpreted runs and a static
 * GetResult that the emitted C# calls with the same arguments.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing.Drawing2D;

namespace Ralnotec
{
    public class OE_ReadResults : Function
    {
        /// <summary>
        /// Params[0] gives the result type, and the optional Params[1] gives the key.
        /// </summary>
        public OE_ReadResults(ExpressionList Params)
        {
            FunctionName = "ReadResults";
            this.Params = Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("OE_ReadResults.GetResult(Context, ");
            Context.SB.Append("(eResultType)(");
            Params[0].GetCode(Context);
            Context.SB.Append("), ");
            // Without a key, the emitted call passes null, which the static method treats as no
            // key and answers with the whole store.
            if (Params.Count > 1)
            {
                Params[1].GetCode(Context);
                Context.SB.Append(".ToString())");
            }
            else
                Context.SB.Append("null)");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(508);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // The interpreted form passes an empty string when there is no key; like null, it
            // selects the whole store.
            return Result = GetResult(Context, (eResultType)Params[0].GetResult(Context), Params.Count > 1 ? Params[1].GetResult(Context).ToString() : "");
        }

        public static object GetResult(IContext Context, eResultType ResultType, string Key)
        {
            object Result;

            switch (ResultType)
            {
                case eResultType.Member:
                    if (Context.Member != null)
                        Result = Context.Member.Results;
                    else
                        Result = Context.MasterCLC.IO["Results.Member", true];
                    break;
                case eResultType.Section:
                    if (Context.Place != null)
                        Result = Context.Place.Results;
                    else
                        Result = Context.MasterCLC.IO["Results.Section", true];
                    break;
                case eResultType.Combi:
                    if (Context.Combi != null)
                        Result = Context.Combi.Results;
                    else
                        Result = Context.MasterCLC.IO["Results.Combi", true];
                    break;
                default:
                    throw new Exception("Inner exception in OE_ReadResults. Unknown eResultType.");
            }

            // A key lookup needs the store to be a TStructure. A whitespace-only key counts as no
            // key, so a key of " " returns the full structure.
            if (!string.IsNullOrWhiteSpace(Key))
                Result = (Result as TStructure)[Key];

            return Result;
        }
    }

    /// <summary>
    /// Params[0] is the result type, Params[1] the key, and Params[2] must be a TOutParam that
    /// receives the found value.
    /// </summary>
    public class OE_TryReadResults : Function
    {
        public OE_TryReadResults(ExpressionList Params)
        {
            FunctionName = "TryReadResults";
            this.Params = Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("OE_TryReadResults.GetResult(Context, ");
            Context.SB.Append("(eResultType)(");
            Params[0].GetCode(Context);
            Context.SB.Append("), ");
            Params[1].GetCode(Context);
            Context.SB.Append(".ToString(), ");
            Params[2].GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(516);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            object Value;

            Result = GetResult(Context, (eResultType)Params[0].GetResult(Context), Params[1].GetResult(Context).ToString(), out Value);
            (Params[2] as TOutParam).SetValue(Context, (bool)Result ? Value : null);
            return Result;
        }

        public static bool GetResult(IContext Context, eResultType ResultType, string Key, out object Value)
        {
            TStructure Result;

            switch (ResultType)
            {
                case eResultType.Member:
                    Result = Context.Member != null ? Context.Member.Results : Context.MasterCLC.IO["Results.Member", true] as TStructure;
                    break;
                case eResultType.Section:
                    Result = Context.Place != null ? Context.Place.Results : Context.MasterCLC.IO["Results.Section", true] as TStructure;
                    break;
                case eResultType.Combi:
                    Result = Context.Combi != null ? Context.Combi.Results : Context.MasterCLC.IO["Results.Combi", true] as TStructure;
                    break;
                default:
                    throw new Exception("Inner exception in OE_ReadResults. Unknown eResultType.");
            }

            // TryGetValue reports a missing key as false instead of throwing.
            return Result.TryGetValue(Key, out Value);
        }
    }
}
