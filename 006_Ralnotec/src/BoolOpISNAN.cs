/*
 * Defines six one-argument test functions over numbers or strings, each a Function with a
 * FunctionName and a Params list. For every class, GetCode emits the matching static .NET call,
 * such as double.IsNaN or string.IsNullOrEmpty, around the first parameter's generated code.
 * SaveToStream writes the class's own integer tag and then the whole Params list. GetResult
 * evaluates the first parameter, applies the same .NET test and caches the outcome in Result.
 */
using System;
using System.IO;

namespace Ralnotec
{
    public class BoolOpISNAN : Function
    {
        public BoolOpISNAN(ExpressionList _Params)
        {
            // Only Params[0] is evaluated or emitted, so Params needs at least one entry; the
            // whole list is still saved by SaveToStream.
            FunctionName = "IsNaN";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("double.IsNaN(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(410);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            return Result = (Double.IsNaN(Convert.ToDouble(Params[0].GetResult(Context))));
        }
    }


    public class BoolOpISPositiveInfinity : Function
    {
        public BoolOpISPositiveInfinity(ExpressionList _Params)
        {
            FunctionName = "IsPositiveInfinity";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("double.IsPositiveInfinity(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(412);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Only positive infinity passes; a float infinity converted to double passes as
                // well, while a large finite value such as double.MaxValue does not.
                return Result = Double.IsPositiveInfinity(Convert.ToDouble(Params[0].GetResult(Context)));
            }
            catch
            {
                return Result = Double.NaN;
            }
        }
    }


    public class BoolOpIsNegativeInfinity : Function
    {
        public BoolOpIsNegativeInfinity(ExpressionList _Params)
        {
            FunctionName = "IsNegativeInfinity";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("double.IsNegativeInfinity(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(413);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // True only for negative infinity: 1.0/0 fails this test because it is positive,
                // while -1.0/0 passes.
                return Result = Double.IsNegativeInfinity(Convert.ToDouble(Params[0].GetResult(Context)));
            }
            catch
            {
                return Result = Double.NaN;
            }
        }
    }


    public class BoolOpIsInfinity : Function
    {
        public BoolOpIsInfinity(ExpressionList _Params)
        {
            FunctionName = "IsInfinity";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("double.IsInfinity(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(414);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Accepts either sign of infinity, so on the same value it matches
                // IsPositiveInfinity or IsNegativeInfinity; NaN gives false.
                return Result = Double.IsInfinity(Convert.ToDouble(Params[0].GetResult(Context)));
            }
            catch
            {
                return Result = Double.NaN;
            }
        }
    }


    public class BoolOpIsNullOrWhiteSpace : Function
    {
        public BoolOpIsNullOrWhiteSpace(ExpressionList _Params)
        {
            FunctionName = "IsNullOrWhiteSpace";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("string.IsNullOrWhiteSpace(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(415);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // The test runs on the ToString form of whatever the argument returns, so
                // non-strings work too: the number 0 gives "0" and false, and a string of only
                // spaces or tabs gives true.
                return Result = string.IsNullOrWhiteSpace(Params[0].GetResult(Context).ToString());
            }
            catch
            {
                return Result = Double.NaN;
            }
        }
    }


    public class BoolOpIsNullOrEmpty : Function
    {
        public BoolOpIsNullOrEmpty(ExpressionList _Params)
        {
            FunctionName = "IsNullOrEmpty";
            Params = _Params;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("string.IsNullOrEmpty(");
            Params[0].GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(416);
            Params.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            try
            {
                // Unlike the whitespace test, a string of spaces gives false here; only a ToString
                // result of length zero gives true.
                return Result = (string.IsNullOrEmpty(Params[0].GetResult(Context).ToString()));
            }
            catch
            {
                return Result = Double.NaN;
            }
        }
    }
}
