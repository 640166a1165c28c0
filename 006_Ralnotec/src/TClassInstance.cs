/*
 * Holds the field values of one object of a user-defined class and exposes them by name through
 * IReflection. Field definitions and indexes live in the shared TUserClass, so Values is a
 * per-instance array sized to the variable count and indexed by each TVariable.Index. Property and
 * method calls go to the class's TProperty and TFunction objects, together with the owning
 * calculation instance. TClassCollection stores classes by name, loads and saves them as a
 * count-prefixed sequence, and emits their code.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ralnotec {
    public class TClassInstance : IReflection, IInstance {
        public TUserClass ParentClass;
        private TCalcInstance CalcInstance;
        public TVariableCollection Variables { get { return ParentClass.Variables; } }
        public object[] Values { get; protected set; }

        public TClassInstance(TUserClass _ParentClass, TCalcInstance _CalcInstance) {
            ParentClass = _ParentClass;
            CalcInstance = _CalcInstance;
            // The array is sized once, from the variable count at the moment the instance is
            // created.
            Values = new object[ParentClass.Variables.Count];
        }

        /// <summary>
        /// A field takes precedence over a property of the same name. A value stored in a field
        /// first passes through that variable's ConvertValue.
        /// </summary>
        void IReflection.SetProperty(TContext Context, string PropName, object value) {
            TVariable Var; TProperty Prop;
            if (ParentClass.Variables.TryGetValue(PropName, out Var))
                Values[Var.Index] = Var.ConvertValue(value);
            else if(ParentClass.Properties.TryGetValue(PropName, out Prop))
                Prop.SetValue(Context, CalcInstance, this, value);
            else throw new Exception("UserClass doesn't contain any public field or property '" + PropName + "' !");
        }

        object IReflection.GetProperty(TContext Context, string PropName) {
            TVariable Var; TProperty Prop;
            if(ParentClass.Variables.TryGetValue(PropName, out Var))
                return Values[Var.Index];
            else if(ParentClass.Properties.TryGetValue(PropName, out Prop))
                return Prop.GetValue(Context, CalcInstance, this);
            else throw new Exception("UserClass doesn't contain any public field or property '" + PropName + "' !");
        }        

        /// <summary>
        /// Methods are keyed by name plus parameter count, so "Area|2" finds a two-argument Area;
        /// overloads therefore differ only by arity. Non-public or unmatched methods fall back to
        /// CF.CallMethod. When CallFromContainer is set, a CallFunction object is returned instead
        /// of the result.
        /// </summary>
        object IReflection.CallMethod(TContext Context, string MethodName, ExpressionList Params) {
            TFunction UserFunc;
            string Key = MethodName + "|" + Params.Count.ToString();
            if (ParentClass.UserFunctions.TryGetValue(Key, out UserFunc) && UserFunc.Modifier == eModifier.Public) {
                if (!Params.CallFromContainer) return UserFunc.GetResult(Context, Params, CalcInstance, this);
                else return new CallFunction(Key, Params, UserFunc, CalcInstance, this);
            } else return CF.CallMethod(Context, MethodName, this, Params);
        }
    }

    public class TClassCollection : Dictionary<string, TUserClass> {
        public TClassCollection() {}
        public TClassCollection(TLoadContext LoadContext) {
            int Count = LoadContext.BR.ReadInt32();
            for (int i = 0; i < Count; ++i) {
                TUserClass UserClass = new TUserClass(LoadContext);
                this[UserClass.Name] = UserClass;
            }
        }

        /// <summary>
        /// IsClassScope stays true while every class emits its code and is reset afterwards.
        /// </summary>
        internal void GetCode(TCSCompileContext Context) {
            Context.IsClassScope = true;
            foreach (TUserClass Class in Values) Class.GetCode(Context);
            Context.IsClassScope = false;
        }

        /// <summary>
        /// Writes the count, then each class. Keys are not written because each class saves its own
        /// name, which the loading constructor uses as the key.
        /// </summary>
        public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
            BW.Write(Count);
            foreach (KeyValuePair<string, TUserClass> KvP in this)
                KvP.Value.SaveToStream(BW, SaveContext);
        }
    }
}
