/*
 * Function node for a one-parameter lambda: a variable pointer names the parameter, and Ex is the
 * body. When interpreted, GetResult builds a Func<object, object> once and caches it in Result.
 * Each call of that delegate writes its argument into the variable through the pointer, then
 * evaluates the body in the same captured context. When compiled, it emits parameter => body, with
 * optional text placed before the body.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Reflection.Emit;

namespace Ralnotec
{
    public class OE_LambdaExpression : Function
    {
        internal VarPointer VarPtr;
        internal TSDFExpression Ex;
        /// <summary>
        /// Text written verbatim before the body in the emitted code, such as a cast; nothing is
        /// added when it is null or empty.
        /// </summary>
        internal string CS_Cast;

        public OE_LambdaExpression(VarPointer _VarPtr, TSDFExpression _Ex)
        {
            VarPtr = _VarPtr;
            Ex = _Ex;
            Result = null;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // The parameter variable is registered as hidden in the compile context before its
            // name is emitted.
            Context.HiddenVariables.Add(VarPtr.Variable);
            VarPtr.GetCode(Context);
            Context.SB.Append(" => ");

            if (!string.IsNullOrEmpty(CS_Cast))
                Context.SB.Append(CS_Cast);

            Ex.GetCode(Context);
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(514);
            VarPtr.SaveToStream(BW, SaveContext);
            Ex.SaveToStream(BW, SaveContext);
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            if (VisitorAction(this, Parents, ActionParams))
            {
                VarPtr.Visit(VisitorAction, Parents, Visited, ActionParams);
                Ex.Visit(VisitorAction, Parents, Visited, ActionParams);
            }
            Parents.Pop();
        }

        public override object GetResult(TContext Context)
        {
            // The constructor clears Result. A call with a null context builds nothing and returns
            // null, and the first later call with a context builds and caches the delegate.
            if (Result == null && Context != null)
                Result = GetFunc(Context);
            return Result;
        }

        private Func<object, object> GetFunc(TContext Context)
        {
            return (O) =>
            {
                VarPtr.SetValue(Context, O);
                return Ex.GetResult(Context);
            };
        }
    }
}
