/*
 * Function node that loads an assembly from a file path given by its child expression. It uses
 * Assembly.LoadFrom both when interpreted and in the emitted C# code, and the loaded Assembly
 * becomes the result. The node saves with tag 511 followed by the path expression.
 */
using System.IO;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace Ralnotec
{
    public class OE_DLL : Function
    {
        TSDFExpression DLLPath;

        public OE_DLL(TSDFExpression _DLLPath)
        {
            DLLPath = _DLLPath;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("Assembly.LoadFrom(");
            DLLPath.GetCode(Context);
            Context.SB.Append(")");
        }

        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(511);
            DLLPath.SaveToStream(BW, SaveContext);
        }

        public override object GetResult(TContext Context)
        {
            Result = Assembly.LoadFrom(DLLPath.GetResult(Context).ToString());
            return Result;
        }
    }
}
