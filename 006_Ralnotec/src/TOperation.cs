/*
 * Abstract base for expression nodes: a subclass must write itself to a BinaryWriter, emit code
 * into a compile context, and walk itself for a visitor.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ralnotec
{
    public abstract class TOperation
    {
        internal abstract void SaveToStream(BinaryWriter BW, TSaveContext SaveContext);

        internal abstract void GetCode(TCSCompileContext Context);

        public abstract void Visit(Func<Object, TStack<TOperation>, object[], bool> VisitorAction,
            TStack<TOperation> Parents, List<string> Visited, object[] ActionParams);
    }
}
