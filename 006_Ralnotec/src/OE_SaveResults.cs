/*
 * Function node that stores a value under a key in the member, section or combination result
 * store, falling back to paths under Results.Member, Results.Section or Results.Combi in the
 * master IO when the context has no current object. When no value parameter is given, it saves a
 * TStructure named by the key, filled with the current calculation's result variables. Compiled
 * code calls the same static GetResult, plus the GetResultStructure overload that takes a compiled
 * context.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing.Drawing2D;

namespace Ralnotec
{
    public class OE_SaveResults : Function
    {
        public OE_SaveResults(ExpressionList Params)
        {
            FunctionName = "SaveResults";
            this.Params = Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("OE_SaveResults.GetResult(Context, ");
            Context.SB.Append("(eResultType)(");
            Params[0].GetCode(Context);
            Context.SB.Append("), ");
            Params[1].GetCode(Context);
            Context.SB.Append(".ToString(), ");
            // With only two parameters, the value becomes a call to GetResultStructure with the
            // same key, so the key's code is emitted twice.
            if (Params.Count > 2)
                Params[2].GetCode(Context);
            else
            {
                Context.SB.Append("OE_SaveResults.GetResultStructure(Context, ");
                Params[1].GetCode(Context);
                Context.SB.Append(".ToString())");
            }
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(509);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            eResultType ResultType = (eResultType)Params[0].GetResult(Context);
            string Key = Params[1].GetResult(Context).ToString();
            object Value = Params.Count > 2 ? Params[2].GetResult(Context) : GetResultStructure(Context, Key);
            return Result = GetResult(Context, ResultType, Key, Value);
        }

        /// <summary>
        /// Writes use the [Key, true] indexer. In the fallback, the key is appended to the store
        /// path, so Key "M" with Section writes IO["Results.Section.M"]. An unlisted result type
        /// writes nothing, and Value is returned unchanged in every case.
        /// </summary>
        public static object GetResult(IContext Context, eResultType ResultType, string Key, object Value)
        {
            switch (ResultType)
            {
                case eResultType.Member:
                    if (Context.Member != null)
                        Context.Member.Results[Key, true] = Value;
                    else
                        Context.MasterCLC.IO["Results.Member." + Key, true] = Value;
                    break;
                case eResultType.Section:
                    if (Context.Place != null)
                        Context.Place.Results[Key, true] = Value;
                    else
                        Context.MasterCLC.IO["Results.Section." + Key, true] = Value;
                    break;
                case eResultType.Combi:
                    if (Context.Combi != null)
                        Context.Combi.Results[Key, true] = Value;
                    else
                        Context.MasterCLC.IO["Results.Combi." + Key, true] = Value;
                    break;
            }

            return Value;
        }

        private TStructure GetResultStructure(TContext Context, string Key)
        {
            TStructure Result = new TStructure(Key);
            // Uses the calculation instance on top of the context's stack, pairing each result
            // variable with the value at its Index in C.Values.
            TCalcInstance C = Context.CLCs.Peek();

            foreach (TVariable mResult in C.ParentCalc.Results.ResultVariables)
                Result[mResult.Name] = C.Values[mResult.Index];

            return Result;
        }

        /// <summary>
        /// The compiled form: the values come from the running compiled calculation's result
        /// array, which lists the result variables in the same order.
        /// </summary>
        public static TStructure GetResultStructure(TCompiledContext Context, string Key)
        {
            TStructure Result = new TStructure(Key);
            TCompiledCLC C = Context.CLCs.Peek();
            object[] Values = C.__ResultValues;

            for (int i = 0; i < Values.Length; i++)
                Result[C.ParentCalc.Results.ResultVariables[i].Name] = Values[i];

            return Result;
        }
    }
}
