/*
 * Expression node that empties one of three result stores (member, section or combination), chosen
 * by an eResultType value that its single child computes. It can run two ways: GetResult evaluates
 * the child and calls the static Execute directly, while GetCode emits C# source that calls the
 * same Execute, so interpreted and compiled runs share one lookup. SaveToStream writes tag 515
 * before the child, and drawing shows ClearResults(...) built from the child's stored Result
 * field.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralnotec
{
    public class OE_ClearResults : TSDFExpression
    {
        private TSDFExpression Location;

        public override int Priority => 0;

        /// <summary>
        /// Evaluation returns null, so the node is used for its effect on the results rather than
        /// for a value.
        /// </summary>
        public override Type ReturnType => typeof(object);

        public OE_ClearResults(TSDFExpression _Location)
        {
            Location = _Location;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // The outer parentheses make the cast apply to the whole child expression, not just
            // its first operand.
            Context.SB.Append("OE_ClearResults.Execute(Context, (eResultType)(");
            Location.GetCode(Context);
            Context.SB.Append("))");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // Tag 515 identifies this node in the stream, and the child's own record follows
            // immediately.
            BW.Write(515);
            Location.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            Execute(Context, (eResultType)Location.GetResult(Context));
            return null;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // Dosadit selects which size field is filled: Subs when true, Form when false. The
            // child's Result must already be set, or ToString throws.
            if (Dosadit)
                Subs = CF.GetTextSize(F, "ClearResults(" + Location.Result.ToString() + ")");
            else
                Form = CF.GetTextSize(F, "ClearResults(" + Location.Result.ToString() + ")");
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            CF.DrawText(G, F, "ClearResults(" + Location.Result.ToString() + ")", X, Y, CF.BlackBrush.Value);
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            // The node stays on the Parents stack while its child is visited, and a false return
            // from the visitor skips the child.
            Parents.Push(this);
            if (VisitorAction(this, Parents, ActionParams))
                Location.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }

        /// <summary>
        /// Each case prefers the results held by the context's current member, place or
        /// combination. When that is null, it falls back to the structure named Results.Member,
        /// Results.Section or Results.Combi in the master calculation's IO. For example, Section
        /// with Context.Place null clears IO["Results.Section"]. Any other enum value throws.
        /// </summary>
        public static void Execute(IContext Context, eResultType ResultType)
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
                    throw new Exception("Inner exception in OE_ClearResults. Unknown eResultType.");
            }

            Result.Clear();
        }
    }
}
