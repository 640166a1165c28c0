/*
 * Wraps an instance of another CLC file so a script can run it as a nested calculation or place it
 * in a layout as a visual component. Script calls arrive through IReflection.CallMethod. The Draw
 * overloads only store settings (variable transfer, forced layout, input/output expressions) and
 * return the object itself. IVisualComponent.Calculate or DrawBMP later runs the nested program.
 * Each run saves the shared IO flags IsDrawing, IsExternCLC and LayoutIndex, overrides them for
 * the nested program and restores them in a finally. Input goes through the CLC's ValidateInput
 * function and output comes from its GetOutput function. With TransferVariables, same-named
 * variables of compatible type are copied in before the run and back out after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// Encapsulates a CLC defined by another CLC file into extern CLC object that may be set in place defined in layout.
    /// </summary>
    public class TExternCLC : TCalcInstance, IVisualComponent, IReflection
    {
        /// <summary>
        /// -1 means use the layout the container passes in, and DrawBMP then stores that layout
        /// here. A value of 0 or more forces that layout and draws into a fresh container at the
        /// same position.
        /// </summary>
        public int ExternLayout;
        /// <summary>
        /// When true, same-named compatible variables are copied from the calling CLC before the
        /// run and copied back after it.
        /// </summary>
        public bool TransferVariables;

        /// <summary>
        /// Set on every CallMethod. Both Calculate overloads, ValidateInput and SetOutput
        /// dereference it, so a CallMethod must happen before any of them.
        /// </summary>
        private TContext LocalContext;
        /// <summary>
        /// Set by the Draw(input, output) overloads and cleared by the others.
        /// IVisualComponent.Calculate takes the input/output path only when both this and OutputEx
        /// are set.
        /// </summary>
        private TSDFExpression InputEx;
        private TSDFExpression OutputEx;
        /// <summary>
        /// Built on first use and then reused. On later validations only the literal operand of
        /// ValidateInputEx is replaced.
        /// </summary>
        private CallFunction ValidateInputEx, GetOutputEx;

        public TExternCLC(TCalculation ParentCalc) : base(ParentCalc) { }

        #region IReflection implementation
        /// <summary>
        /// Looks up variables first and then properties. A variable's value is converted by its
        /// ConvertValue before being stored in its Values slot; an unknown name throws.
        /// </summary>
        void IReflection.SetProperty(TContext Context, string PropName, object value)
        {
            TVariable V;
            if (this.ParentCalc.Variables.TryGetValue(PropName, out V)) { this.Values[V.Index] = V.ConvertValue(value); return; }

            TProperty P;
            if (this.ParentCalc.Properties.TryGetValue(PropName, out P)) { P.SetValue(Context, this, null, value); return; }

            throw new Exception("ExternCLC doesn't contain any field or property '" + PropName + "' !");
        }

        /// <summary>
        /// Same lookup order as SetProperty, but it can also return a user class definition by
        /// name, which SetProperty cannot set.
        /// </summary>
        object IReflection.GetProperty(TContext Context, string PropName)
        {
            TVariable V;
            if (this.ParentCalc.Variables.TryGetValue(PropName, out V)) { return this.Values[V.Index]; }

            TProperty P;
            if (this.ParentCalc.Properties.TryGetValue(PropName, out P)) { return P.GetValue(Context, this, null); }

            TUserClass UC;
            if (this.ParentCalc.UserClasses.TryGetValue(PropName, out UC)) { return UC; }

            throw new Exception("ExternCLC doesn't contain any field or property '" + PropName + "' !");
        }

        /// <summary>
        /// Built-in names are tried first by argument count. Counts with no matching case break out
        /// and fall through to user functions keyed "name|count". Note that "Calculate" matches
        /// only in that exact casing, while "Draw" accepts two spellings.
        /// </summary>
        object IReflection.CallMethod(TContext Context, string MethodName, ExpressionList Params)
        {
            this.LocalContext = Context;

            switch (MethodName)
            {
                case "Draw":
                case "DRAW":

                    switch (Params.Count)
                    {
                        case (0):
                            return this.Draw();
                        case (1):
                            return this.Draw(Convert.ToBoolean(Params[0].Result));
                        case (2):
                            // With two arguments, a bool first argument selects the
                            // transfer-plus-layout overload. Otherwise both arguments are kept as
                            // unevaluated expressions for input and output.
                            if (Params[0].Result is bool) return this.Draw(Convert.ToBoolean(Params[0].Result), Convert.ToDouble(Params[1].Result));
                            else return this.Draw(Params[0], Params[1]);
                        case (3):
                            // The third argument is converted to an int and becomes the forced
                            // layout.
                            return this.Draw(Params[0], Params[1], Convert.ToInt32(Params[2].Result));
                    }
                    break;

                case "Calculate":
                    switch (Params.Count)
                    {
                        case (0):
                            this.Calculate(false);
                            return null;
                        case (1):
                            this.Calculate(Convert.ToBoolean(Params[0].Result));
                            return null;
                        case (2):
                            // Here TransferVariables keeps whatever the last Draw or
                            // Calculate(bool) left in it.
                            this.Calculate(Params[0], Params[1]);
                            return null;
                    }
                    break;
            }

            // Example: a call MyFunc(a, b) looks up the key "MyFunc|2".
            string FKey = MethodName + "|" + Params.Count;

            TFunction F;
            if (this.ParentCalc.UserFunctions.TryGetValue(FKey, out F))
            {
                if (F.Modifier == eModifier.Public)
                {
                    // When called from a container, a CallFunction bound to this instance is
                    // returned so it can run later. Otherwise the function runs now.
                    if (!Params.CallFromContainer) return F.GetResult(Context, Params, this, null);
                    else return new CallFunction(FKey, Params, F, (TCalcInstance)this, (TClassInstance)null);
                }
            }

            // Reached by non-public user functions, unknown names, and built-in names with an
            // unsupported argument count.
            return CF.CallMethod(Context, MethodName, this, Params);
        }
        #endregion

        #region IVisualComponent implementation
        /// <summary>
        /// The Context argument is not used; the run goes through LocalContext from the last
        /// CallMethod.
        /// </summary>
        void IVisualComponent.Calculate(TContext Context)
        {
            if (this.InputEx != null && this.OutputEx != null)
            {
                this.Calculate(this.InputEx, this.OutputEx);
            }
            else this.Calculate(this.TransferVariables);
        }

        void IVisualComponent.DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent Container)
        {
            VisualComponent ExternContainer;

            // Example: ExternLayout 2 while the container passes 0 draws layout 2 in a new
            // container at the same X and Y. With -1 the container's layout is adopted and kept
            // here until a Draw call resets it.
            if (this.ExternLayout >= 0)
            {
                ExternContainer = new VisualComponent() { Settings = new TVCSetting() };
                ExternContainer.X = Container.X;
                ExternContainer.Y = Container.Y;
                ActiveSet = this.ExternLayout;
            }
            else
            {
                this.ExternLayout = ActiveSet;
                ExternContainer = Container;
            }

            // The casts need IO to already hold a bool and an int under these keys. The saved
            // values are restored in the outer finally, even when drawing throws.
            bool ParentIsExternCLC = (bool)Context.MasterCLC.IO["IsExternCLC"];
            Context.MasterCLC.IO["IsExternCLC"] = true;

            int ParentLayoutIndex = (int)Context.MasterCLC.IO["LayoutIndex"];
            Context.MasterCLC.IO["LayoutIndex"] = ActiveSet;
            
            try
            {
                // IO values load first, so transferred parent variables then overwrite IO-loaded
                // values of the same name.
                this.LoadValuesFromIO(Context, Context.MasterCLC.IO);

                if (this.TransferVariables) this.SyncValues(Context.CLCs.Peek(), this);

                // Only InputEx is checked here, and validation runs on LocalContext rather than
                // the Context passed in.
                if (this.InputEx != null) this.ValidateInput(this.InputEx.GetResult(Context), this.OutputEx);

                try
                {
                    // The pushed origin offsets the nested drawing by the container position. The
                    // pop sits in a finally so the origin stack stays balanced.
                    Context.ExternCLCOrigin.Push(new System.Drawing.PointF(ExternContainer.X, ExternContainer.Y));
                    this.ParentCalc.Program.DrawBMP(Context, ActiveSet, ExternContainer, this, null, null);
                }
                finally { Context.ExternCLCOrigin.Pop(); }

                // Output is set before copying variables back to the parent, mirroring the order
                // in Calculate(Input, Output).
                if (this.OutputEx != null) this.SetOutput(this.OutputEx);

                if (this.TransferVariables) this.SyncValues(this, Context.CLCs.Peek());
            }
            finally
            {
                Context.MasterCLC.IO["IsExternCLC"] = ParentIsExternCLC;
                Context.MasterCLC.IO["LayoutIndex"] = ParentLayoutIndex;
            }
        }

        void IVisualComponent.ExportToXML(TContext Context, int ActiveSet, int Language, XmlElement E)
        {
            E.SetAttribute("ContentType", "ExternCLC");
        }
        
        /// <summary>
        /// Visits this object first and descends into the wrapped calculation only when the visitor
        /// returns true.
        /// </summary>
        void IVisualComponent.Visit(Func<Object, TStack<TOperation>, Object[], bool> VisitorAction, 
                                    TStack<TOperation> Parents, List<string> Visited, Object[] ActionParams)
        { 
            if (VisitorAction(this, Parents, ActionParams)) //CalcData je kompilovany zdrojak calc souboru a neni to operace, visit se zavola pro vsechny FunctionCally a CalcCally (pokud funkce neni vestavena --> je v DesignForms nebo v Calc souboru)
                this.ParentCalc.Visit(VisitorAction, Parents, Visited, ActionParams);
        }

        void IVisualComponent.GetSchemaSize(Font F, TContainer Container)
        {
            string descr = "ExternCLC (" + this.ParentCalc.Header.FileName + ")";
            Container.InstInfo.SchemaSize = new TSchemaSize(descr, F);
        }

        void IVisualComponent.DrawSchema(System.Drawing.Graphics G, System.Drawing.Font F, float X, float Y, TContainer Container)
        {
            string descr = "ExternCLC (" + this.ParentCalc.Header.FileName + ")";
            Container.DrawSchema(G, F, X, Y, descr);
        }
        #endregion

        /// <summary>
        /// For the nested run, IsDrawing is set to false, IsExternCLC to true and LayoutIndex to
        /// -1. All three are restored in the finally, and Flag is reset there too.
        /// </summary>
        public void Calculate(bool _TransferVariables)
        {
            this.TransferVariables = _TransferVariables;

            bool ParentIsDrawing = (bool)this.LocalContext.MasterCLC.IO["IsDrawing"];
            this.LocalContext.MasterCLC.IO["IsDrawing"] = false;

            bool ParentIsExternCLC = (bool)this.LocalContext.MasterCLC.IO["IsExternCLC"];
            this.LocalContext.MasterCLC.IO["IsExternCLC"] = true;

            int ParentLayoutIndex = (int)this.LocalContext.MasterCLC.IO["LayoutIndex"];
            this.LocalContext.MasterCLC.IO["LayoutIndex"] = -1;
            try
            {
                this.LoadValuesFromIO(this.LocalContext, this.LocalContext.MasterCLC.IO);

                if (this.TransferVariables) this.SyncValues(this.LocalContext.CLCs.Peek(), this);

                this.ParentCalc.Program.Calculate(this.LocalContext, this, null, null);
                if (this.TransferVariables) this.SyncValues(this, this.LocalContext.CLCs.Peek());
            }
            finally
            {
                this.LocalContext.MasterCLC.IO["IsDrawing"] = ParentIsDrawing;
                this.LocalContext.MasterCLC.IO["IsExternCLC"] = ParentIsExternCLC;
                this.LocalContext.MasterCLC.IO["LayoutIndex"] = ParentLayoutIndex;
                this.LocalContext.Flag = eInstFlag.Proceed; //Jestli nebylo nastaveno Instruction.eInstFlag.IsCanceled kvuli vynuceni navratu z funkce Calculate, pak je treba to tady resetovat
            }
        }

        /// <summary>
        /// Unlike Calculate(bool), this does not change TransferVariables. Input is validated
        /// before the variables are copied in, and output is set after they are copied back. If
        /// validation throws, the program does not run, but the IO flags are still restored.
        /// </summary>
        public void Calculate(TSDFExpression Input, TSDFExpression Output)
        {
            bool ParentIsDrawing = (bool)this.LocalContext.MasterCLC.IO["IsDrawing"];
            this.LocalContext.MasterCLC.IO["IsDrawing"] = false;

            bool ParentIsExternCLC = (bool)this.LocalContext.MasterCLC.IO["IsExternCLC"];
            this.LocalContext.MasterCLC.IO["IsExternCLC"] = true;

            int ParentLayoutIndex = (int)this.LocalContext.MasterCLC.IO["LayoutIndex"];
            this.LocalContext.MasterCLC.IO["LayoutIndex"] = -1;
            try 
            {
                this.LoadValuesFromIO(this.LocalContext, this.LocalContext.MasterCLC.IO);

                this.ValidateInput(Input.GetResult(this.LocalContext), Output);

                if (this.TransferVariables) this.SyncValues(this.LocalContext.CLCs.Peek(), this);
                this.ParentCalc.Program.Calculate(this.LocalContext, this, null, null);
                if (this.TransferVariables) this.SyncValues(this, this.LocalContext.CLCs.Peek());

                this.SetOutput(Output);
            }
            finally
            {
                this.LocalContext.MasterCLC.IO["IsDrawing"] = ParentIsDrawing;
                this.LocalContext.MasterCLC.IO["IsExternCLC"] = ParentIsExternCLC;
                this.LocalContext.MasterCLC.IO["LayoutIndex"] = ParentLayoutIndex;
                this.LocalContext.Flag = eInstFlag.Proceed; //Jestli nebylo nastaveno Instruction.eInstFlag.IsCanceled kvuli vynuceni navratu z funkce Calculate, pak je treba to tady resetovat
            }
        }

        #region IVisualComponent metody
        /// <summary>
        /// This and the other Draw/DRAW overloads only record settings and return this instance.
        /// Nothing is calculated or drawn until the component's Calculate or DrawBMP runs.
        /// </summary>
        public IVisualComponent Draw()
        {
            this.TransferVariables = false;
            this.ExternLayout = -1;
            this.InputEx = null;
            this.OutputEx = null;
            return this;
        }

        public IVisualComponent DRAW()
        {
            this.TransferVariables = false;
            this.ExternLayout = -1;
            this.InputEx = null;
            this.OutputEx = null;
            return this;
        }

        public IVisualComponent Draw(TSDFExpression _Input, TSDFExpression _Output)
        {
            this.InputEx = _Input;
            this.OutputEx = _Output;
            this.TransferVariables = false;
            this.ExternLayout = -1;
            return this;
        }

        /// <summary>
        /// A Layout of 0 or more makes DrawBMP draw that layout in its own container.
        /// </summary>
        public IVisualComponent Draw(TSDFExpression _Input, TSDFExpression _Output, int Layout)
        {
            this.InputEx = _Input;
            this.OutputEx = _Output;
            this.TransferVariables = false;
            this.ExternLayout = Layout;
            return this;
        }

        public IVisualComponent Draw(bool _TransferVariables)
        {
            this.TransferVariables = _TransferVariables;
            this.ExternLayout = -1;
            this.InputEx = null;
            this.OutputEx = null;
            return this;
        }

        public IVisualComponent DRAW(bool _TransferVariables)
        {
            this.TransferVariables = _TransferVariables;
            this.ExternLayout = -1;
            this.InputEx = null;
            this.OutputEx = null;
            return this;
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer and sends halves to the even value, so 1.5
        /// gives 2 and 2.5 also gives 2.
        /// </summary>
        public IVisualComponent Draw(bool _TransferVariables, double Layout)
        {
            this.TransferVariables = _TransferVariables;
            this.ExternLayout = Convert.ToInt32(Layout);
            this.InputEx = null;
            this.OutputEx = null;
            return this;
        }

        public IVisualComponent DRAW(bool _TransferVariables, double Layout)
        {
            this.TransferVariables = _TransferVariables;
            this.ExternLayout = Convert.ToInt32(Layout);
            this.InputEx = null;
            this.OutputEx = null;
            return this;
        }
        #endregion

        /// <summary>
        /// A null input skips validation entirely. Any other input must be a TStructure, whose Key
        /// is then set to "Input" before it is passed to the CLC's ValidateInput function.
        /// </summary>
        private void ValidateInput(object Input, TSDFExpression Output)
        {
            if (Input == null) return;
            if (!(Input is TStructure)) throw new Exception("Input variable is not of type 'Structure' !");
            (Input as TStructure).Key = "Input";

            if (this.ValidateInputEx == null)
            {
                ExpressionList Operands = new ExpressionList();
                Operands.AddExpression(new ObjectLiteral(Input));
                // Requires the wrapped CLC to define ValidateInput with one parameter.
                this.ValidateInputEx = new CallFunction("ValidateInput|1", Operands, this.ParentCalc.UserFunctions["ValidateInput|1"], (TCalcInstance)this, (TClassInstance)null);
            }
            else (this.ValidateInputEx.Params[0] as ObjectLiteral).Result = Input;

            object Result = null;
            // Counts are taken before the call, so only entries added by this validation are
            // reported. Example: with 3 runtime errors before and 5 after, messages 3 and 4 are
            // joined.
            int PreviousEWNCount = this.LocalContext.EWN.EWN.Count; 
            int PrevRuntimeErrorsCount = this.LocalContext.Trace.ErrorCount;
            
            try
            {
                Result = this.ValidateInputEx.GetResult(this.LocalContext);
            }
            finally 
            {
                // Because this runs in a finally, a new runtime error produces this exception even
                // when GetResult itself threw, and this one then replaces the original.
                if (this.LocalContext.Trace.ErrorCount > PrevRuntimeErrorsCount)
                {
                    // At this point only a TOutParam output is cleared, while the later failure
                    // branches clear any Assignable output.
                    if (Output is TOutParam) (Output as TOutParam).SetValue(this.LocalContext, null); //Protoze pokud by to selhalo, pak by se DesignForms zbytečně pokoušel nastavit outputsvale natvrdo null.

                    string errs = "An error occured in function 'ValidateInput' of '" + this.ParentCalc.Header.FileName + "':";
                    for (int i = PrevRuntimeErrorsCount; i < this.LocalContext.Trace.RuntimeErrors.Count; i++)
                    {
                        errs += "\n  " + this.LocalContext.Trace.RuntimeErrors[i].Message;
                    }
                    throw new Exception(errs);
                }
            }

            // A non-bool result counts as a failure: the output is cleared and an exception is
            // thrown.
            if (!(Result is bool))
            {
                if (Output is Assignable) (Output as Assignable).SetValue(this.LocalContext, null);
                throw new Exception("Function 'ValidateInput' of '" + this.ParentCalc.Header.FileName + "' doesn't return boolean result.");
            }

            // On false, the message lists each EWN entry added during the call, described in the
            // context's current language.
            if ((bool)Result == false)
            {
                if (Output is Assignable) (Output as Assignable).SetValue(this.LocalContext, null);

                string E = "ExternCLC '" + this.ParentCalc.Header.FileName + "' refused to accept input:";
                for (int i = PreviousEWNCount; i < this.LocalContext.EWN.EWN.Count; i++)
                {
                    E += "\n  " + this.LocalContext.EWN.EWN[i].GetDescription(this.LocalContext.LangCode);
                }

                throw new Exception(E);
            }
        }

        private void SetOutput(TSDFExpression Output)
        {
            // A literal null output means no output is wanted, so GetOutput is never called.
            if (Output is StaticObject && (Output as StaticObject).Type == "null") return;

            // Requires the wrapped CLC to define GetOutput with no parameters; its result is
            // written to the output expression.
            if (this.GetOutputEx == null) this.GetOutputEx = new CallFunction("GetOutput|0", new ExpressionList(), this.ParentCalc.UserFunctions["GetOutput|0"], (TCalcInstance)this, (TClassInstance)null);
            if (Output is TOutParam) (Output as TOutParam).SetValue(this.LocalContext, this.GetOutputEx.GetResult(this.LocalContext));
            else (Output as Assignable).SetValue(this.LocalContext, this.GetOutputEx.GetResult(this.LocalContext));
        }

        /// <summary>
        /// Copies values by variable name from Source slots into Dest slots. Names missing in Dest,
        /// and pairs with incompatible types, are skipped. Callers swap the arguments to copy in
        /// one direction before the run and back after it.
        /// </summary>
        private void SyncValues(TCalcInstance Source, TCalcInstance Dest)
        {
            TVariable DestV;
            foreach (TVariable SourceV in Source.ParentCalc.Variables.Values)
            {
                if (Dest.ParentCalc.Variables.TryGetValue(SourceV.Name, out DestV))
                {
                    if (this.IsCompatibleType(SourceV.VariableType, DestV.VariableType)) Dest.Values[DestV.Index] = Source.Values[SourceV.Index];
                }
            }
        }

        /// <summary>
        /// Not symmetric for every pair. Struct accepts Struct or Object, and Object accepts Array,
        /// Struct or Object, but Array does not accept Struct. Scalars must match exactly, so Bool
        /// to Numeric is false. Undefined never matches, and any other enum value throws.
        /// </summary>
        private bool IsCompatibleType(eOpType T1, eOpType T2)
        {
            switch (T1)
            {
                case eOpType.Array:     return (T2 == eOpType.Array || T2 == eOpType.Object);
                case eOpType.Bool:      return (T2 == eOpType.Bool);
                case eOpType.Numeric:   return (T2 == eOpType.Numeric);
                case eOpType.Object:    return (T2 == eOpType.Array || T2 == eOpType.Struct || T2 == eOpType.Object);
                case eOpType.String:    return (T2 == eOpType.String);
                case eOpType.Struct:    return (T2 == eOpType.Struct || T2 == eOpType.Object);
                case eOpType.Undefined: return false;
                default: throw new Exception("Inner exception in TExternCLC.IsCompatibleType");
            }
        } 
    }
}
