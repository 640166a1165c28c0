/*
 * Base class for generated calculation classes, whose fields hold the calculation's variables.
 * Callers reach those fields by string key or by dynamic member access, both resolved by
 * reflection over the runtime type and cached per instance. Every Calculate, Draw and DRAW
 * overload ends in Execute(bool), which pushes the instance onto the shared Context.CLCs stack,
 * records in IO whether the run is nested, optionally resets values and runs the derived
 * Execute(). Derived code ends a run early with Exit or starts it over with Restart; both throw
 * exceptions that Execute(bool) catches.
 */
using System;
using System.Linq.Expressions;
using System.Dynamic;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Reflection;
using System.Globalization;

namespace Ralnotec
{
    public abstract class TCompiledCLC : TCompiledClass
    {
        /// <summary>
        /// Used for both the field scan and the property scan, so generated non-public instance
        /// members are found as well as public ones.
        /// </summary>
        static BindingFlags BFs = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        internal TCalculation ParentCalc;
        Type MyType;
        Dictionary<string, FieldInfo> _FIs;
        Dictionary<string, PropertyInfo> _PIs;
        /// <summary>
        /// Exit reads this when it is called, so an early exit returns the values as they stand at
        /// that moment.
        /// </summary>
        public abstract object[] __ResultValues {get;}
        
        public TCompiledCLC(TCalculation _ParentCalc, TCompiledContext _Context)
        {
            ParentCalc = _ParentCalc;
            Context = _Context;
            // Runtime type of the generated subclass, so the reflection caches below see its
            // fields and not only those of this base class.
            MyType = this.GetType();
        }
        
        /// <summary>
        /// The key is passed through CompileHelper.ReplaceSpecChars before lookup, while the
        /// dynamic members use binder.Name unchanged. An unknown key throws KeyNotFoundException,
        /// and the setter converts nothing, so the value must already fit the field's type.
        /// </summary>
        public object this[string Key] 
        {
            get
            {
                return FIs[CompileHelper.ReplaceSpecChars(Key)].GetValue(this);
            }
            set
            {
                FIs[CompileHelper.ReplaceSpecChars(Key)].SetValue(this, value);
            }
        }

        /// <summary>
        /// Built on first use and kept for the life of the instance; if two returned fields share a
        /// name, the one enumerated last wins instead of throwing.
        /// </summary>
        Dictionary<string, FieldInfo> FIs
        {
            get
            {
                if (_FIs == null)
                {
                    _FIs = new Dictionary<string, FieldInfo>();
                    foreach(var M in MyType.GetFields(BFs))
                    {
                        _FIs[M.Name] = M;
                    }
                }
                return _FIs;
            }
        }

        Dictionary<string, PropertyInfo> PIs
        {
            get
            {
                if (_PIs == null)
                {
                    _PIs = new Dictionary<string, PropertyInfo>();
                    foreach(var M in MyType.GetProperties(BFs))
                    {
                        _PIs[M.Name] = M;
                    }
                }
                return _PIs;
            }
        }

        /// <summary>
        /// Fields take precedence over properties of the same name. Convert.ChangeType with the
        /// invariant culture turns a string "1.5" into 1.5 for a double field whatever the current
        /// culture, and a failed conversion throws rather than returning false. False is returned
        /// only when no field or property has the name.
        /// </summary>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            FieldInfo FI;
            if (FIs.TryGetValue(binder.Name, out FI))
            {
                FI.SetValue(this, Convert.ChangeType(value, FI.FieldType, CultureInfo.InvariantCulture));
                return true;
            }
            else
            {
                PropertyInfo PI;
                if (PIs.TryGetValue(binder.Name, out PI))
                {
                    PI.SetValue(this, Convert.ChangeType(value, PI.PropertyType, CultureInfo.InvariantCulture), null);
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Same lookup order as TrySetMember, fields first and then properties; result is null when
        /// neither exists.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            FieldInfo FI;
            if (FIs.TryGetValue(binder.Name, out FI))
            {
                result = FI.GetValue(this);
                return true;
            }
            else
            {
                PropertyInfo PI;
                if (PIs.TryGetValue(binder.Name, out PI))
                {
                    result = PI.GetValue(this, null);
                    return true;
                }
                else
                {
                    result = null;
                    return false;
                }
            }
        }
        
        /// <summary>
        /// Used by TMasterCLC.RunCompiled. IO becomes Context.IO for the whole run, and the
        /// returned array is either the derived Execute() result or the values passed on by Exit.
        /// </summary>
        public object[] Calculate(TStructure IO, bool ResetValues)
        {
            // Vorbereiten der Structure "IO" für die Berechnung
            IO["IsDrawing"] = false;
            IO["LayoutIndex"] = -1;
            
            // Rechnung durchführen alle Parameter enthält
            this.Context.IO = IO;
            return this.Execute(ResetValues);
        }
        
        public void Calculate()
        {
            Execute(false);
        }

        /// <summary>
        /// Fields that match by name and type are first copied in from the calculation on top of
        /// Context.CLCs, then copied back after the run. Execute(bool) pops itself in finally, so
        /// the top entry is the same instance both times.
        /// </summary>
        public void Calculate(bool TransferVariables)
        {
            if (TransferVariables == true)
            {
                TransferToExtern();
                Execute(false);
                TransferToMaster();
            }
            else
            {
                Execute(false);
            }
        }
        
        /// <summary>
        /// Executes only when ___ValidateInput accepts Input; otherwise nothing runs and Output is
        /// null. Output comes from an optional GetOutput method of the generated class.
        /// </summary>
        public void Calculate(object Input, out object Output)
        {
            if (___ValidateInput((object)Input) == true)
            {
                Execute(false);
                ___GetOutput(out Output);
            }
            else
            {
                Output = null;
            }
        }
        
        /// <summary>
        /// The Draw and DRAW overloads behave exactly like the Calculate overloads that take the
        /// same inputs.
        /// </summary>
        public void Draw()
        {
            Execute(false);
        }

        public void DRAW()
        {
            Execute(false);
        }
        
        public void Draw(object Input, out object Output)
        {
            Calculate(Input, out Output);
        }

        public void DRAW(object Input, out object Output)
        {
            Calculate(Input, out Output);
        }
        
        public void Draw(object Input, out object Output, double Layout)
        {
            Calculate(Input, out Output);
        }

        public void DRAW(object Input, out object Output, double Layout)
        {
            Calculate(Input, out Output);
        }

        public void Draw(bool TransferVariables)
        {
            Calculate(TransferVariables);
        }
            
        public void DRAW(bool TransferVariables)
        {
            Calculate(TransferVariables);
        }

        public void Draw(bool TransferVariables, double Layout)
        {
            Calculate(TransferVariables);
        }
            
        public void DRAW(bool TransferVariables, double Layout)
        {
            Calculate(TransferVariables);
        }
        
        /// <summary>
        /// Copies into this instance every field whose name and exact type match a field of the
        /// calculation on top of Context.CLCs. Fields of a different type, properties and unmatched
        /// names are left alone. Must run before Execute(bool) pushes this instance, or it would
        /// copy from itself.
        /// </summary>
        void TransferToExtern()
        {
            var ExternCLC = Context.CLCs.Peek();

            FieldInfo FI;

            foreach (var FI2 in ExternCLC.FIs.Values)
            {
                if (FIs.TryGetValue(FI2.Name, out FI))
                {
                    if (FI.FieldType == FI2.FieldType)
                    {
                        FI.SetValue(this, FI2.GetValue(ExternCLC));        
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of TransferToExtern: writes the values of this instance's matching fields back
        /// into the calculation on top of Context.CLCs.
        /// </summary>
        void TransferToMaster()
        {
            var ExternCLC = Context.CLCs.Peek();

            FieldInfo FI;

            foreach (var FI2 in ExternCLC.FIs.Values)
            {
                if (FIs.TryGetValue(FI2.Name, out FI))
                {
                    if (FI.FieldType == FI2.FieldType)
                    {
                        FI2.SetValue(ExternCLC, FI.GetValue(this));
                    }
                }
            }
        }
        
        /// <summary>
        /// A generated class may declare a public ValidateInput method; without one, any input is
        /// accepted. Any failure, including an exception inside ValidateInput or an overloaded name
        /// that GetMethod can't resolve, counts as rejection.
        /// </summary>
        bool ___ValidateInput(object Input)
        {
            try
            {
                var M = this.GetType().GetMethod("ValidateInput");
                if (M == null)
                {
                    return true;
                }
                else
                {
                    return Convert.ToBoolean(M.Invoke(this, new object[]{Input}));
                }
            }
            catch
            {
                return false;
            }
        }
        
        
        /// <summary>
        /// Invokes a public GetOutput method of the runtime type with no arguments. Unlike
        /// validation, exceptions here are not caught.
        /// </summary>
        void ___GetOutput(out object Output)
        {
            var M = this.GetType().GetMethod("GetOutput");
            if (M != null)
            {
                Output = M.Invoke(this, new object[0]);
            }
            else
            {
                Output = null;
            }
        }
        
        /// <summary>
        /// Each pass pushes this instance and the finally block pops it, so the stack stays
        /// balanced across restarts and failures. IsExternCLC is true only if another calculation
        /// was already on the stack: a top-level run sees a count of 1, and a run started from
        /// inside another sees 2 or more.
        /// </summary>
        protected object[] Execute(bool ResetVals)
        {
            while (true)
            {
                try
                {
                    Context.CLCs.Push(this);
                    ((dynamic)Context.IO)["IsExternCLC"] = Context.CLCs.Count > 1;
                    if (ResetVals)
                    {
                        ResetValues();
                    }
                    return Execute();
                } 
                catch (TExitException e)
                {
                    // Exit ends up here, carrying the results captured when it threw.
                    return e.Results;
                }
                catch (TRestartException)
                {
                    // Restart repeats the whole pass, including the reset when ResetVals is true;
                    // the number of restarts is not limited.
                    continue;
                }
                catch (TNotCompiledException e)
                {
                    // Passed on without the file-name prefix.
                    throw e;
                }
                catch (TCompiledException e)
                {
                    // Prefixes build up through nested runs: an error in Inner, called from Outer,
                    // reaches the caller as "Outer", a line break, "Inner", and then the inner
                    // text.
                    throw new TCompiledException(ParentCalc.Header.FileName + "\r\n" + e.Message);
                }
                catch (Exception e)
                {
                    // Any other error becomes a TCompiledException with the file name, message and
                    // stack trace, which enclosing calculations then prefix as above.
                    throw new TCompiledException(ParentCalc.Header.FileName + "\r\n\r\n" + e.Message + "\r\n\r\n" + e.StackTrace);
                }
                finally
                {
                    Context.CLCs.Pop();
                }
            }
        }
        
        protected abstract void ResetValues();
        protected abstract object[] Execute();
        
        /// <summary>
        /// Unwinds out of the derived Execute() to this instance's Execute(bool), which returns the
        /// captured __ResultValues as the result of the run.
        /// </summary>
        protected void Exit()
        {
            throw new TExitException(__ResultValues);
        }

        /// <summary>
        /// Makes the enclosing Execute(bool) start the run again from the beginning.
        /// </summary>
        protected void Restart()
        {
            throw new TRestartException();
        }
    }
}
