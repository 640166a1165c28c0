/*
 * Holds the variable scope types and the state shared while C# text is generated.
 * TVarScope.GetCode writes hidden and declared variables, then PreCode, then the program's IL
 * text. TClass.Visit walks a class's program, its properties and its functions.
 */
using System.Text;
using System.Collections.Generic;

namespace Ralnotec
{
    public abstract class TVarScope
    {
        public TProgram Program;
        public TVariableCollection Variables = new TVariableCollection();
        internal void GetCode(TCSCompileContext Context, string PreCode, IEnumerable<TVariable> HiddenVariables)
        {
            // IL output is captured in a separate buffer and the caller's buffer restored, so that
            // text lands after the variables and PreCode rather than before them.
            StringBuilder _NewSB = new StringBuilder();
            StringBuilder _OldSB = Context.SB;
            Context.SB = _NewSB;
            
            Program.IL.GetCode(Context);
            string _Imports = Context.SB.ToString();
            
            Context.SB = _OldSB;

            // Hidden variables are added before Variables.GetCode runs and are not removed here,
            // so they stay in the context.
            if (HiddenVariables != null)
                Context.HiddenVariables.AddRange(HiddenVariables);

            Variables.GetCode(Context, false, true, true);

            Context.SB.AppendLine(PreCode);
            Context.SB.AppendLine(_Imports);
        }

    }
    
    public abstract class TClass : TVarScope
    {
        public TFunctionCollection UserFunctions;
        public TPropertyCollection Properties = new TPropertyCollection();

        public void Visit(System.Func<object, TStack<TOperation>, object[], bool> VisitorAction, params object[] ActionParams)
        {
            // Starts a fresh parent stack and visited list, which the overload below shares across
            // the program, properties and functions.
            Visit(VisitorAction, new TStack<TOperation>(), new List<string>(), ActionParams);
        }
        public virtual void Visit(System.Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            if (Program != null)
                Program.IL.Visit(VisitorAction, Parents, Visited, ActionParams);

            foreach (TProperty _Property in Properties.Values)
                _Property.Visit(VisitorAction, Parents, Visited, ActionParams);

            foreach (TFunction _Function in UserFunctions.Values)
                _Function.Program.IL.Visit(VisitorAction, Parents, Visited, ActionParams);
        }
    }


    internal class TCSCompileContext
    {
        public List<TVariable> HiddenVariables = new List<TVariable>();
        public TCalculation Calculation;
        /// <summary>
        /// The buffer every GetCode step appends to; callers may swap it out temporarily.
        /// </summary>
        public StringBuilder SB = new StringBuilder();

        public bool IsClassScope = false;
        public TCSCompileContext(TCalculation _Calculation)
        {
            Calculation = _Calculation;
        }
    }
}
