/*
 * Turns a TCalculation into C# source, compiles it with the CodeDOM C# provider into a library on
 * disk, and wraps the outcome in a TCompileResult that reads the assembly and symbol bytes back.
 * GetCode writes one class deriving from TCompiledCLC into the StringBuilder of a
 * TCSCompileContext. The class gets using directives, a result property, the calculation's own
 * members, a constructor, Execute and ResetValues, and the text then passes through
 * ReplaceSpecChars, FixIncompatibility and Reformat. GetEntArchitectCode reuses the same member
 * generators for a plain class. ReadIO emits code that fills variables from Context.IO by path,
 * and that code is handed to the calculation's own generator.
 */
using Microsoft.CSharp;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Ralnotec
{
    static class CompileHelper
    {

        /// <summary>
        /// Compiles the source from GetCode and returns it with the compiler results; compile
        /// errors do not throw here but are reported through TCompileResult.Errors.
        /// </summary>
        public static TCompileResult Compile(TCalculation Calculation)
        {
            // With DebugCompile set, the source is written as a .cs file next to the calculation
            // file and compiled from that file, and the resulting .dll and .pdb are copied beside
            // it, so the debug symbols point at a source file that stays on disk.
            bool DebugCompile = false;

            string _FileName = "";
            string Code = GetCode(Calculation);
            if (DebugCompile)
            {
                _FileName = Path.ChangeExtension(Calculation.Header.FileName, ".cs");
                File.WriteAllText(_FileName, Code, Encoding.Unicode);
            }

            // Selects the v4.0 compiler through the provider's option dictionary.
            CSharpCodeProvider Compiler = new CSharpCodeProvider(
                   new Dictionary<string, string>() { { "CompilerVersion", "v4.0" } });
            CompilerParameters CP = new CompilerParameters();
            CP.GenerateExecutable = false;
            // The assembly goes to disk rather than only into memory because TCompileResult reads
            // its bytes from PathToAssembly, and debug information is requested so there is a
            // symbol file to read as well.
            CP.GenerateInMemory = false;
            CP.IncludeDebugInformation = true;
            CP.CompilerOptions = "/optimize";
            // Passing true keeps the temporary files after compilation, so the .dll and .pdb still
            // exist when TCompileResult reads them back. GetTempPath also answers when TEMP is unset.
            CP.TempFiles = new TempFileCollection(Path.GetTempPath(), true);
            CP.ReferencedAssemblies.Add("System.dll");
            CP.ReferencedAssemblies.Add("System.Core.dll");
            CP.ReferencedAssemblies.Add("System.Data.dll");
            CP.ReferencedAssemblies.Add("System.Drawing.dll");
            CP.ReferencedAssemblies.Add("System.Numerics.dll");
            CP.ReferencedAssemblies.Add("System.Xml.dll");
            CP.ReferencedAssemblies.Add("Microsoft.CSharp.dll");
            // The engine and the toolbox interop by the full paths they were loaded from, not only
            // from the working directory.
            CP.ReferencedAssemblies.Add(typeof(CompileHelper).Assembly.Location);
            CP.ReferencedAssemblies.Add(Assembly.Load("Interop.EP_ConcreteToolboxLib").Location);

            CompilerResults Results;
            if (DebugCompile)
                Results = Compiler.CompileAssemblyFromFile(CP, new string[] { _FileName });
            else
                Results = Compiler.CompileAssemblyFromSource(CP, new string[] { Code });

            if (DebugCompile)
            {
                string p1 = Results.PathToAssembly;
                string p2 = Path.ChangeExtension(p1, ".pdb");
                string p1b = Path.ChangeExtension(_FileName, ".dll");
                string p2b = Path.ChangeExtension(_FileName, ".pdb");
                File.Copy(p1, p1b, true);
                File.Copy(p2, p2b, true);
            }

            return new TCompileResult(Code, Results);
        }

        /// <summary>
        /// Builds the full source of one compiled calculation class. The class is named
        /// TCompiledCLC_ plus a fresh GUID in "N" form (32 hex digits, no hyphens), so each call
        /// yields a distinct type name, even for the same calculation.
        /// </summary>
        public static string GetCode(TCalculation Calculation)
        {
            string ClassName = "TCompiledCLC_" + Guid.NewGuid().ToString("N");

            // Every generator below appends to the context's StringBuilder, so the order of these
            // calls is the order of members in the output.
            TCSCompileContext Context = new TCSCompileContext(Calculation);
            Context.SB.AppendLine("using System;");
            Context.SB.AppendLine("using System.Collections;");
            Context.SB.AppendLine("using System.Collections.Generic;");

            Context.SB.AppendLine("using System.Drawing;");
            Context.SB.AppendLine("using System.Drawing.Drawing2D;");
            Context.SB.AppendLine("using System.Globalization;");
            Context.SB.AppendLine("using System.Linq;");
            Context.SB.AppendLine("using System.Reflection;");
            Context.SB.AppendLine("using System.Text;");
            Context.SB.AppendLine("using System.Xml;");

            Context.SB.AppendLine("using System.Numerics;");
            Context.SB.AppendLine("using Ralnotec;");
            Context.SB.AppendLine("using Ralnotec.ConcreteDLL;");
            Context.SB.AppendLine("using Ralnotec.ConcreteDLL.Utils;");
            Context.SB.AppendLine("using Ralnotec.DynamicGraphics;");
            Context.SB.AppendLine("using Ralnotec.Graph;");
            Context.SB.AppendLine("using Ralnotec.Table;");
            Context.SB.AppendLine("using System.Runtime.CompilerServices;");
            Context.SB.AppendLine("using Microsoft.CSharp;");


            Context.SB.AppendLine();
            Context.SB.AppendLine("namespace CompiledCLCs {");
            // The calculation's file name appears only inside a line comment, so the generated
            // source can be traced back to its file.
            Context.SB.AppendLine("//" + Calculation.Header.FileName);
            Context.SB.AppendLine("public class " + ClassName + ": TCompiledCLC {");

            // The result property refers to result variables by name, so those names must be
            // declared as members by the generators that follow for the source to compile.
            ResultValues(Context.SB, Calculation);

            Calculation.Properties.GetCode(Context);
            Calculation.Variables.GetCode(Context, variables: true, exportEntArchitect: true, resetToDefault: true);
            Calculation.UserFunctions.GetCode(Context);
            Calculation.UserClasses.GetCode(Context);
            Context.SB.AppendLine();
            Context.SB.AppendLine("public " + ClassName + "(TCalculation ParentCalc, TCompiledContext Context): base(ParentCalc, Context) { }");
            Context.SB.AppendLine();

            Context.SB.AppendLine("protected override object[] Execute() {");
            // Execute's body comes from the calculation itself, which receives the input-reading
            // block from ReadIO (empty when no variable has ESA IDs) and the variable values;
            // Execute then returns the result array.
            Calculation.GetCode(Context, ReadIO(Calculation.ESAIDsVariables), Calculation.Variables.Values);
            Context.SB.AppendLine("return __ResultValues;");
            Context.SB.AppendLine("}");
            ResetValues(Context, Calculation);

            Context.SB.AppendLine("}");
            Context.SB.AppendLine("}");

            // Lower-index markers are rewritten first, then the textual replacements run, and
            // indentation is applied last to the finished text.
            return Reformat(FixIncompatibility(ReplaceSpecChars(Context.SB.ToString())));
        }

        /// <summary>
        /// Emits only class members, with no using directives, base class, constructor, Execute or
        /// ResetValues and no FixIncompatibility pass; variables are included only when ExportVars
        /// is true.
        /// </summary>
        public static string GetEntArchitectCode(TCalculation Calculation, string ClassName, string Namespace, bool ExportVars)
        {
            var Context = new TCSCompileContext(Calculation);

            Context.SB.AppendLine("namespace " + Namespace + " {");
            Context.SB.AppendLine("public class " + ClassName + " {");

            Calculation.Properties.GetCode(Context);
            if (ExportVars)
            {
                Calculation.Variables.GetCode(Context, variables: true, exportEntArchitect: true, resetToDefault: true);
            }
            Calculation.UserFunctions.GetCode(Context);
            Calculation.UserClasses.GetCode(Context);

            Context.SB.AppendLine("}");
            Context.SB.AppendLine("}");

            return Reformat(ReplaceSpecChars(Context.SB.ToString()));
        }


        // ↓ID←
        static Regex Regex_LowerIndex = new Regex("↓.+?←", RegexOptions.Compiled);
        /// <summary>
        /// Rewrites every ↓…← lower-index marker into characters allowed in a C# identifier, so an
        /// indexed name stays one identifier. Example: a↓i+1← becomes aʳiʷ1ʴ, and ∞ inside a marker
        /// is dropped. The lazy pattern makes a↓1←b↓2← two matches rather than one. Replace
        /// rewrites all copies of a marker at once, so later duplicate matches find nothing left to
        /// change.
        /// </summary>
        public static string ReplaceSpecChars(string Code)
        {
            foreach (Match M in Regex_LowerIndex.Matches(Code))
            {
                string IdxStr = M.Value.Replace("↓", "ʳ")
                                       .Replace("←", "ʴ")
                                       .Replace("+", "ʷ")
                                       .Replace("-", "ʰ")
                                       .Replace("*", "ʲ")
                                       .Replace("/", "ʸ")
                                       .Replace(",", "ʵ")
                                       .Replace(".", "ʶ")
                                       .Replace("(", "ʿ")
                                       .Replace(")", "ʾ")
                                       .Replace("∞", "");
                Code = Code.Replace(M.Value, IdxStr);
            }
            return Code;
        }

        /// <summary>
        /// The getter builds a new array from the current values of the result variables in
        /// ResultVariables order. Example: results A and B give get { return new object[] {A, B};
        /// }, and with no results the array is empty.
        /// </summary>
        static void ResultValues(StringBuilder SB, TCalculation Calculation)
        {
            SB.AppendLine("public override object[] __ResultValues");
            SB.AppendLine("{");
            SB.AppendLine("get { return new object[] {" + string.Join(", ", Calculation.Results.ResultVariables.Select(V => V.Name)) + "}; }");
            SB.AppendLine("}");
        }

        /// <summary>
        /// Uses the same Variables.GetCode generator as the field declarations, with variables off
        /// and resetToDefault on, so the reset statements follow the same variable list.
        /// </summary>
        static void ResetValues(TCSCompileContext Context, TCalculation Calculation)
        {
            Context.SB.AppendLine("protected override void ResetValues() {");
            Calculation.Variables.GetCode(Context, variables: false, exportEntArchitect: false, resetToDefault: true);
            Context.SB.AppendLine("}");
        }

        /// <summary>
        /// Builds a braced block, which scopes the ___ESAID_ValueHelper local, and in it assigns
        /// each variable from Context.IO whenever its path is found.
        /// </summary>
        static string ReadIO(IEnumerable<TVariable> ESAIDsVariables)
        {
            if (ESAIDsVariables.Count() == 0) { return ""; }

            var SB = new StringBuilder();
            SB.AppendLine("{");
            SB.AppendLine("object ___ESAID_ValueHelper;");
            foreach (TVariable V in ESAIDsVariables)
            {
                // IDs are emitted in reverse, and each hit overwrites the variable, so the first
                // listed ID that exists wins. Example: ESA_ID "A;B" emits the test for B, then A;
                // if both exist, A's value is kept, the same choice TCalcInstance.LoadValuesFromIO
                // makes.
                foreach (string ESA_ID in V.ESA_ID.Split(';').Reverse())
                {
                    SB.Append("if (Context.IO.TryGetValueFromPath(\"" + ESA_ID + "\", out  ___ESAID_ValueHelper)) ");
                    switch (V.VariableType)
                    {
                        case eOpType.Numeric:
                            // The invariant culture makes a string such as "1.5" convert the same
                            // way under any regional setting.
                            SB.AppendLine(V.Name + " = Convert.ToDouble(___ESAID_ValueHelper, CultureInfo.InvariantCulture);");
                            break;
                        case eOpType.String:
                            SB.AppendLine(V.Name + " = ___ESAID_ValueHelper.ToString();");
                            break;
                        case eOpType.Bool:
                            SB.AppendLine(V.Name + " = Convert.ToBoolean(___ESAID_ValueHelper);");
                            break;
                        case eOpType.Object:
                            SB.AppendLine(V.Name + " = ___ESAID_ValueHelper;");
                            break;
                    }
                }
            }
            SB.AppendLine("}");

            return SB.ToString();
        }

        /// <summary>
        /// Plain text rewrites on the generated source: @"" followed by a dot becomes string., so
        /// @"".Format( turns into string.Format(, and three enum names reached through
        /// Context.CONCRETE are redirected to ConcreteDLL.
        /// </summary>
        static string FixIncompatibility(string Code)
        {

            Code = Code.Replace("@\"\".", "string.");
            Code = Code.Replace("Context.CONCRETE.CharType", "ConcreteDLL.CharType");
            Code = Code.Replace("Context.CONCRETE.StiffnessType", "ConcreteDLL.StiffnessType");
            Code = Code.Replace("Context.CONCRETE.CoverReinfIndex", "ConcreteDLL.CoverReinfIndex");
            return Code;
        }

        /// <summary>
        /// Re-indents by brace depth at four spaces per level, inserting the current indentation
        /// after each newline. Whitespace already at the start of a line is kept in addition.
        /// </summary>
        static string Reformat(string Code)
        {
            string Indentation = "";
            var SB = new StringBuilder();
            // The loop stops one character early so that Code[i + 1] is always in range, and the
            // last character is appended afterwards unchanged; Code must therefore be non-empty.
            for (int i = 0; i < Code.Length - 1; i++)
            {
                switch (Code[i])
                {
                    case '{':
                        SB.Append('{');
                        Indentation = Indentation + "    ";
                        continue;
                    case '}':
                        SB.Append('}');
                        // Unbalanced braces, including braces inside string literals, leave the
                        // indentation at no less than zero.
                        Indentation = Indentation.Length >= 4 ? Indentation.Substring(4) : "";
                        continue;
                    case '\n':
                        {
                            // A line that starts with } is outdented one level ahead of time,
                            // because the depth only drops when the brace itself is read. Example:
                            // at depth 2 (eight spaces), a newline followed by } gets four spaces.
                            if (Code[i + 1] == '}')
                            {
                                SB.Append("\n" + Indentation.Substring(Math.Min(4, Indentation.Length)));
                            }
                            else
                            {
                                SB.Append("\n" + Indentation);
                            }
                            continue;
                        }
                    default:
                        {
                            SB.Append(Code[i]);
                            continue;
                        }
                }
            }
            SB.Append(Code[Code.Length - 1]);
            return SB.ToString();
        }
    }

    /// <summary>
    /// Holds the generated source and the compiler results; on success it also holds the assembly
    /// and symbol bytes read from disk (csc's .pdb, mcs's .dll.mdb, or none).
    /// </summary>
    public class TCompileResult
    {
        /// <summary>
        /// HasErrors ignores warnings, so a build that has only warnings counts as a success.
        /// </summary>
        public bool Succeded { get { return !Errors.HasErrors; } }
        public CompilerErrorCollection Errors { get { return CompilerResults.Errors; } }
        public Assembly CompiledAssembly { get { return CompilerResults.CompiledAssembly; } }

        public byte[] CompiledAssemblyStream;
        public byte[] PDBStream;

        public string Code;
        CompilerResults CompilerResults;

        public TCompileResult(string _Code, CompilerResults _CompilerResults)
        {
            Code = _Code;
            CompilerResults = _CompilerResults;
            // On failure only Code and the compiler results are kept, and both byte arrays stay
            // null.
            if (Succeded)
            {
                CompiledAssemblyStream = File.ReadAllBytes(CompilerResults.PathToAssembly);
                string PDB = CompilerResults.TempFiles.BasePath + ".pdb";
                if (!File.Exists(PDB)) PDB = CompilerResults.PathToAssembly + ".mdb";
                PDBStream = File.Exists(PDB) ? File.ReadAllBytes(PDB) : new byte[0];
            }
        }
    }
}
