/*
 * Defines two expression nodes that resolve names at run time: VarPointer reads and writes either
 * a variable slot or a property, and ThisPointer yields the current scope instance. A VarPointer
 * is bound to one of three static peek delegates, either at construction or later through
 * SetVariable or SetProperty. Each delegate takes the top of the context's global, class-instance
 * or function-run stack, and reads and writes then index that instance's Values by the variable's
 * Index. The bound delegate is compared by reference to choose the save tag, the Scope and whether
 * compiled code needs a ParentCLC prefix. Both nodes cache their last value in Result, which
 * sizing, drawing and ToString read.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using System.Drawing;
using S = System.Linq.Enumerable;
using System.Linq.Expressions;
using System.Resources;

namespace Ralnotec
{
    public class VarPointer : Assignable
    {
        /// <summary>
        /// Every constructor and setter recomputes this as Variable != null, so when it is false
        /// the pointer works through Property instead.
        /// </summary>
        internal bool IsVarPtr = true;
        internal TVariable Variable;
        internal TProperty Property;
        /// <summary>
        /// Null until a scope is bound. Scope throws unless this holds one of the three static
        /// delegates below, and SaveToStream writes tag 9 for anything it does not recognise.
        /// </summary>
        Func<TContext, IInstance> GetVarScope;

        public override Type ReturnType
        {
            get
            {
                // Only variable targets of these three kinds report a concrete type; properties
                // and other variable kinds fall back to object.
                if (IsVarPtr)
                {
                    if (Variable is TDouble)
                        return typeof(double);
                    else if (Variable is TString)
                        return typeof(string);
                    else if (Variable is TBoolean)
                        return typeof(bool);
                }

                return typeof(object);  // Parametrick
            }
        }

        public VarPointer(TVariable _Variable, TProperty _Property, TVarScope VarScope)
        {
            Variable = _Variable;
            Property = _Property;
            IsVarPtr = Variable != null;
            // A null VarScope leaves GetVarScope unset without throwing.
            SetVarScope(VarScope);
        }

        public VarPointer(eScope PointerType, string VarName, TLoadContext LoadContext)
        {
            switch (PointerType)
            {
                case eScope.Global:
                    {
                        // Variables are searched first, and the calculation's properties only when
                        // the name is not a global variable, so a name present in both resolves to
                        // the variable.
                        if (!LoadContext.Calculation.Variables.TryGetValue(VarName, out Variable))
                            Property = LoadContext.Calculation.Properties[VarName];

                        GetVarScope = CLC_Peek;
                        break;
                    }

                case eScope.Class:
                    {
                        // Uses the innermost TClass on the load-time scope stack; Last throws
                        // InvalidOperationException when none is present.
                        TClass SelfScope = (TClass)LoadContext.VarScope.Last(VS => VS is TClass);
                        if (!SelfScope.Variables.TryGetValue(VarName, out Variable))
                            Property = SelfScope.Properties[VarName];

                        GetVarScope = ClassInstance_Peek;
                        break;
                    }

                case eScope.Function:
                    {
                        // Function scope looks only among variables, so Property stays null here.
                        Variable = LoadContext.VarScope.Last(VS => VS is TFunction).Variables[VarName];
                        GetVarScope = FunctionRun_Peek;
                        break;
                    }
            }

            IsVarPtr = Variable != null;
        }

        /// <summary>
        /// Writes an Int32 tag for the scope (7 global, 8 function, 9 for anything else, which is
        /// class) followed by the target name.
        /// </summary>
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // ClassInstance_Peek and a still-unset delegate both fall through to tag 9.
            if (GetVarScope == CLC_Peek)
                BW.Write(7);
            else if (GetVarScope == FunctionRun_Peek)
                BW.Write(8);
            else
                BW.Write(9);
            // TargetName dereferences Property when Variable is null, so this needs a target to be
            // set (IsEmpty false).
            BW.Write(TargetName);
        }


        /// <summary>
        /// Each delegate returns null for a null context; otherwise it returns the top of the
        /// matching stack without popping it.
        /// </summary>
        private static Func<TContext, IInstance> CLC_Peek = (Context) => { return Context == null ? null : Context.CLCs.Peek(); };
        private static Func<TContext, IInstance> ClassInstance_Peek = (Context) => { return Context == null ? null : Context.ClassInstances.Peek(); }; 
        private static Func<TContext, IInstance> FunctionRun_Peek = (Context) => { return Context == null ? null : Context.FunctionRuns.Peek(); };

        internal override void GetCode(TCSCompileContext Context)
        {
            // Global targets referenced from class-scope code are reached through ParentCLC; class
            // and function targets are written by bare name.
            if (Context.IsClassScope && GetVarScope == CLC_Peek)
                Context.SB.Append("ParentCLC.");

            Context.SB.Append(TargetName);
        }


        internal string TargetName
        {
            get
            {
                return IsVarPtr ? Variable.Name : Property.Name;
            }
        }

        internal bool IsEmpty
        {
            get
            {
                return Variable == null && Property == null;
            }
        }

        eScope Scope
        {
            get
            {
                // Maps the bound delegate back to its scope and throws when GetVarScope is null or
                // any other delegate.
                if (GetVarScope == CLC_Peek)
                    return eScope.Global;
                else if (GetVarScope == ClassInstance_Peek)
                    return eScope.Class;
                else if (GetVarScope == FunctionRun_Peek)
                    return eScope.Function;

                throw new System.Exception("Inner ecception in VarPointer.Scope");
            }
        }

        public override string LeftSideString
        {
            get { return TargetName; }
        }

        public override void SetValue(TContext Context, object NewValue)
        {
            if (IsVarPtr)
            {
                // The value is converted through the variable first, stored in the current
                // instance's slot at Variable.Index, and the same converted value is cached in
                // Result. IsInput is cleared on every write through this pointer.
                Result = GetVarScope(Context).Values[Variable.Index] = Variable.ConvertValue(NewValue);
                Variable.IsInput = false;
            }
            else
            {
                // Property writes pass the raw value with two null arguments, and Result keeps the
                // unconverted NewValue.
                Property.SetValue(Context, null, null, NewValue);
                Result = NewValue;
            }
        }

        public override void SetErrorValue(TContext Context)
        {
            // Variables receive the error value for their VariableType; properties are set to null
            // instead.
            if (IsVarPtr)
                Result = GetVarScope(Context).Values[Variable.Index] = CF.ErrorValue(Variable.VariableType);
            else
            {
                Property.SetValue(Context, null, null, null);
                Result = null;
            }
        }

        public override object GetResult(TContext Context)
        {
            // Both branches refresh Result, so GetSize, DrawBMP and ToString show the value from
            // the most recent read or write.
            return IsVarPtr ? Result = GetVarScope(Context).Values[Variable.Index] : Result = Property.GetValue(Context, null, null);
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            // With Dosadit set, the size describes the current value and goes to Subs; otherwise
            // it describes the name and goes to Form. Variables size themselves and expose the
            // result through Variable.Size.
            if (IsVarPtr)
            {
                Variable.GetSize(Result, F, Dosadit, DrawStyle);
                if (Dosadit) Subs = Variable.Size; else Form = Variable.Size;
            }
            else
            {
                if (Dosadit)
                    Subs = CF.GetTextSize(F, CF.ObjectToCompString(Result, eOpType.Undefined));
                else
                    Form = CF.GetTextSize(F, Property.Name);
            }
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            if (IsVarPtr)
                Variable.DrawBMP(Result, G, F, Dosadit, X, Y, DrawStyle);
            else
                CF.DrawText(G, F, Dosadit ? CF.ObjectToCompString(Result, eOpType.Undefined) : Property.Name, X, Y, CF.BlackBrush.Value);
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);

            // Descends into Property only when the visitor returns true; variable targets have no
            // children to visit.
            if (VisitorAction(this, Parents, ActionParams))
                if (Property != null)
                    Property.Visit(VisitorAction, Parents, Visited, ActionParams);

            Parents.Pop();
        }

        public override string ToString()
        {
            return CF.ObjectToString(Result, eOpType.Undefined);
        }

        /// <summary>
        /// Replaces the target and rebinds the scope; a null VarScope keeps the previous
        /// GetVarScope.
        /// </summary>
        public void SetVariable(TVariable _Variable, TVarScope VarScope)
        {
            Variable = _Variable;
            IsVarPtr = Variable != null;
            SetVarScope(VarScope);
        }

        public void SetProperty(TProperty _Property, TVarScope VarScope)
        {
            Property = _Property;
            IsVarPtr = Variable != null;
            SetVarScope(VarScope);
        }

        void SetVarScope(TVarScope VarScope)
        {
            // Type patterns pick the delegate from the scope's runtime type. A null VarScope falls
            // to default and changes nothing, and any other type throws.
            switch (VarScope)
            {
                case TCalculation _C:
                    GetVarScope = CLC_Peek;
                    break;

                case TUserClass C:
                    GetVarScope = ClassInstance_Peek;
                    break;
                
                case TFunction F:
                    GetVarScope = FunctionRun_Peek;
                    break;
                default:
                    if (VarScope != null)
                        throw new System.Exception("Inner exception in SetVarScope");
                    break;
            }
        }
    }

    /// <summary>
    /// Expression node for the current scope instance; Scope picks which context stack GetResult
    /// peeks.
    /// </summary>
    public class ThisPointer : TSDFExpression
    {
        eScope Scope;
        public override int Priority { get { return 0; } }

        public override Type ReturnType
        {
            get { return typeof(object); }  // Parametrick
        }

        public ThisPointer(eScope _Scope)
        {
            Scope = _Scope;
        }
        internal override void GetCode(TCSCompileContext Context)
        {
            Context.SB.Append("this");
        }
        
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // Tag 5 followed by the scope, which is cast to and written as a single byte.
            BW.Write(5);
            BW.Write((byte)Scope);
        }

        public override object GetResult(TContext Context)
        {
            switch (Scope)
            {
                case eScope.Global:   Result = Context.CLCs.Peek(); break;
                case eScope.Class:    Result = Context.ClassInstances.Peek(); break;
                // Function scope has no instance to return, so it throws ArgumentException.
                case eScope.Function: throw new ArgumentException();
                default: throw new System.Exception("Inner exception in ThisPointer - unknow scope.");
            }

            return Result;
        }

        internal override void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            Form = Subs = CF.GetTextSize(F, "this");
        }

        internal override void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            CF.DrawText(G, F, "this", X, Y, CF.BlackBrush.Value);
        }

        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            Parents.Pop();
        }

        public override string ToString()
        {
            return "this";
        }
    }
}
