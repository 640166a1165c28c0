/*
 * Wraps an arbitrary runtime object so it can take part in evaluation: GetResult hands back the
 * stored object and ReturnType reports only object. Every other member, including Priority, throws
 * NotSupportedException, so such a node cannot be saved, compiled to code, drawn or visited.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Ralnotec
{
    //Literal object
    internal class ObjectLiteral : TSDFExpression
    {
        public override Type ReturnType => typeof(object);

        /// <summary>
        /// Even reading Priority throws, so code that compares priorities must not reach this node.
        /// </summary>
        public override int Priority => throw new NotSupportedException();

        public ObjectLiteral(Object _Result)
        {
            Result = _Result;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            throw new NotSupportedException();
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            throw new NotSupportedException();
        }

        public override Object GetResult(TContext Context)
        {
            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            throw new NotSupportedException();
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            throw new NotSupportedException();
        }

        public override void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction,
            TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            throw new NotSupportedException();
        }
    }
}
