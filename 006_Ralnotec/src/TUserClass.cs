/*
 * Describes a user-defined class: its name, fields, properties, methods and an initialisation
 * program, with inheritance done by copying members from a base class. CreateInstance builds an
 * object by running the program to set field values and then calling the constructor that matches
 * the argument count. The class saves and loads its members in a fixed order, and GetCode writes
 * it out as C# source deriving from TCompiledUserClass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ralnotec {
    public class TUserClass : TClass {
        public string Name;
        /// <summary>
        /// Takes the code line from the first available source: the first program instruction, then
        /// the first method, then the first property getter, then the first setter. Returns 0 when
        /// none exist.
        /// </summary>
        public int Codeline { 
            get {
                if (Program.IL.Instructions.Length > 0) return Program.IL.Instructions[0].CodeLine;
                else if(UserFunctions.Count > 0) return UserFunctions.Values.First().CodeLine;
                else if(Properties.Count > 0) {
                    TProperty p = Properties.Values.FirstOrDefault(property => property.Getter != null);
                    if(p != null) return p.Getter.CodeLine;
                    p = Properties.Values.FirstOrDefault(property => property.Setter != null);
                    if(p != null) return p.Setter.CodeLine;
                }
                return 0;
            }
        }

        /// <summary>
        /// Base fields are cloned, while base methods and properties are copied into the new
        /// collections as the same objects. A derived class therefore starts with every base entry.
        /// </summary>
        public TUserClass(string _Name, TUserClass BaseClass) {
            Name = _Name;
            UserFunctions = new TFunctionCollection();
            Properties = new TPropertyCollection();
            if (BaseClass != null) {
                Variables = BaseClass.Variables.Clone(true);
                foreach (KeyValuePair<string, TFunction> KvP in BaseClass.UserFunctions)
                    UserFunctions[KvP.Key] = KvP.Value;
                foreach (KeyValuePair<string, TProperty> KvP in BaseClass.Properties)
                    Properties[KvP.Key] = KvP.Value;

            }
        }

        /// <summary>
        /// Reads in the order SaveToStream writes: name, variables, properties (only from format
        /// version 152003), methods, then the program (from 42003; older streams get an empty one).
        /// The class stays on VarScope during loading and is popped even if reading fails.
        /// </summary>
        public TUserClass(TLoadContext LoadContext) {
            Name = LoadContext.BR.ReadString();
            try {
                LoadContext.VarScope.Push(this);
                Variables.LoadFromStream(LoadContext);
                if (LoadContext.Version >= 152003) Properties.LoadFromStream(LoadContext);
                UserFunctions = new TFunctionCollection(LoadContext);
                if (LoadContext.Version >= 42003)
                    Program = new TProgram(Loader.LoadOp(LoadContext) as InstructionList);
                else Program = new TProgram();
            } finally { LoadContext.VarScope.Pop(); }
        }

        internal void GetCode(TCSCompileContext Context) {
            Context.SB.AppendLine("public class " + Name + " : TCompiledUserClass {");
            Properties.GetCode(Context);
            Variables.GetCode(Context, true, true, true);
            // Emits a default parameterless constructor only when no "Name|0" method exists.
            if (!UserFunctions.ContainsKey(Name + "|0")) Context.SB.AppendLine("public " + Name + "() { InitializeClassFields(); }");
            UserFunctions.GetCode(Context);
            Context.SB.AppendLine("private void InitializeClassFields() {");
            GetCode(Context, "", Variables.Values);
            Context.SB.AppendLine("}");
            Context.SB.AppendLine("}");
            Context.SB.AppendLine();
        }

        internal void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
            BW.Write(Name);
            Variables.SaveToStream(BW, SaveContext);
            Properties.SaveToStream(BW, SaveContext);
            UserFunctions.SaveToStream(BW, SaveContext);
            Program.IL.SaveToStream(BW, SaveContext);
        }

        /// <summary>
        /// Example: "new P(1,2)" looks up "P|2". If no constructor matches, a call with zero
        /// arguments is allowed and keeps only the program's initialisation; any other argument
        /// count throws.
        /// </summary>
        internal TClassInstance CreateInstance(TContext Context, TCalcInstance CalcInstance, ExpressionList Params) {
            TClassInstance Result = new TClassInstance(this, CalcInstance);
            Program.Calculate(Context, CalcInstance, Result, null);
            string Key = Name + "|" + Params.Count.ToString();
            TFunction Constructor;
            if (UserFunctions.TryGetValue(Key, out Constructor))
                Constructor.GetResult(Context, Params, CalcInstance, Result);
            else if (Params.Count != 0) throw new Exception("No constructor of class '" + Name + "' takes " + Params.Count.ToString() + " parameters.");
            return Result;
        }

        public override string ToString() { return Name; }
    }
}
