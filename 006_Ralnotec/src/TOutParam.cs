/*
 * Wraps an assignable expression so it can be passed to a function as an out argument. Evaluation,
 * layout, drawing and visiting are forwarded to the wrapped Ptr. Generated C# gets an "out "
 * prefix, and SetValue lets the called function write its result back through Ptr.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.IO;

namespace Ralnotec {
    /// <summary>
    ///  Represents prefix out for calling function, where function must take TOutParam as parameter.
    /// </summary>
    public class TOutParam : PrimaryExpression {
         public Assignable Ptr = null; 
       
        public override System.Type ReturnType {
                get { return Ptr.ReturnType; }
            }

        public TOutParam(Assignable _Ptr) {
            Ptr = _Ptr;
        }

        internal override void GetCode(TCSCompileContext Context) {
            Context.SB.Append("out ");
            Ptr.GetCode(Context);
        }      

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
            // Writes the node's type tag first, followed by the wrapped expression.
            BW.Write(43);
            Ptr.SaveToStream(BW, SaveContext);
        }

        internal void SetValue(TContext Context, object NewValue) {
            Ptr.SetValue(Context, NewValue);
        }

        /// <summary>
        /// Stores the value in Result as well as returning it.
        /// </summary>
        public override object GetResult(TContext Context) {
            return Result = Ptr.GetResult(Context);
        }

        /// <summary>
        /// Copies the wrapped expression's measurements, so the out prefix adds no drawn size.
        /// Which member is copied depends on Dosadit.
        /// </summary>
        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle) {
            Ptr.GetSize(F, Dosadit, DrawStyle);
            if(Dosadit) Subs = Ptr.Subs;
            else Form = Ptr.Form;
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle) {
            Ptr.DrawBMP(G, F, Dosadit, X, Y, DrawStyle);
        }

        /// <summary>
        /// Keeps itself on Parents while its child is visited, so the visitor sees the full chain.
        /// The wrapped expression is visited only if the action returns true for this node, and
        /// Visited is only passed on.
        /// </summary>
        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams) {
            Parents.Push(this);
            if(VisitorAction(this, Parents, ActionParams))
                Ptr.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }
        public override string ToString() {
            return "out " + Ptr.ToString();
        }
    }
}
