/*
 * Declares a variable. At run time it registers a new typed variable in the variable set of the
 * calculation on top of the context's calculation stack, named after the VarPointer target. The
 * same node also emits C# text and saves itself as an instruction tag, the target and the type
 * string. It draws nothing, so layout continues from the previous component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Ralnotec
{
    // Initiliser of variable
    public class Initializer_Old : Instruction
    {
        /// <summary>
        /// Must be a VarPointer at run time, because Execute casts it to get the variable name from
        /// TargetName.
        /// </summary>
        Assignable Left;
        /// <summary>
        /// Compared case-sensitively against upper-case names in Execute, while GetCode writes it
        /// lower-cased, so DOUBLE is emitted as " = double".
        /// </summary>
        string Type;

        public Initializer_Old(Assignable _Left, string _Type)
        {
            Left = _Left;
            Type = _Type;
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            Left.GetCode(Context);
            Context.SB.Append(" = " + Type.ToLower());
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // The order is tag, then target, then type string, and reading it back must consume
            // the same order.
            BW.Write((Int32)eInstType.iInitializer);
            Left.SaveToStream(BW, SaveContext);
            BW.Write(Type);
        }
        public override void Calculate(TContext Context)
        {
            Execute(Context);
        }
        public override VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC)
        {
            // Nothing is drawn, and the previous component is passed through so the next one is
            // placed after it.
            Execute(Context);
            return PrevVC;
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            Left.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }

        private void Execute(TContext Context)
        {
            // The target is evaluated before the variable is registered, and its result is
            // discarded.
            Left.GetResult(Context);
            var Variables = Context.CLCs.Peek().ParentCalc.Variables;
            var Name = (Left as VarPointer).TargetName;
            switch (Type)
            {
                case "DOUBLE":
                    Variables.AddVariable(new TDouble(Name));
                    break;
                case "STRING":
                    Variables.AddVariable(new TString(Name));
                    break;
                case "BOOL":
                    Variables.AddVariable(new TBoolean(Name));
                    break;
                case "OBJECT":
                    Variables.AddVariable(new TObject(Name));
                    break;
                // All four array forms are registered as generic TObject variables rather than
                // typed ones.
                case "DOUBLE[]":
                    Variables.AddVariable(new TObject(Name));
                    break;
                case "STRING[]":
                    Variables.AddVariable(new TObject(Name));
                    break;
                case "BOOL[]":
                    Variables.AddVariable(new TObject(Name));
                    break;
                case "OBJECT[]":
                    Variables.AddVariable(new TObject(Name));
                    break;
                // Any other spelling ends here, including lower-case forms, and the message shows
                // the type upper-cased.
                default:
                    throw new Exception("Unknown variable type \"" + Type.ToUpper() + "\" !");
            }
        }
    }
}
