/*
 * Function node that changes the DrawName of the variable a pointer refers to, using the text of
 * its second child expression. It saves with tag 513 and emits no C# code, so it only acts when
 * interpreted.
 */
using System;
using System.IO;
using System.Drawing.Drawing2D;

namespace Ralnotec
{
    public class OE_RenameVariable : Function
    {
        private VarPointer VarPtr;
        private TSDFExpression DrawName;

        public OE_RenameVariable(VarPointer _VarPtr, TSDFExpression _DrawName)
        {
            VarPtr = _VarPtr;
            DrawName = _DrawName;
        }

        internal override void GetCode(TCSCompileContext Context) { }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(513);
            VarPtr.SaveToStream(BW, SaveContext);
            DrawName.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            // A pointer that resolves to no variable cannot be renamed and throws.
            if (VarPtr.Variable == null)
                throw new Exception("Unable to rename property!");

            Result = VarPtr.Variable.DrawName = DrawName.GetResult(Context).ToString();
            return Result;
        }
    }
}
