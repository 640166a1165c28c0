/*
 * Turns parsed call names and argument lists into operation nodes, and turns lexer tokens back
 * into formatted source text. GetFunction switches on the upper-cased name and checks the argument
 * count through CheckParams, which is gated by the shared static CheckParamCount flag. It then
 * builds a built-in node, or, for any unmatched name, a CallFunction keyed by name and argument
 * count, a key that GetInitializer later splits apart again. Unit arguments go through
 * GetUnitFromParam, which requires a string literal. GetReformatedCode rebuilds indented text from
 * tokens, and ProcessBrackets walks a calculation to decide which brackets are drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Ralnotec;

namespace Parser
{
    public static class ParserFunctions
    {
        /// <summary>
        /// Read by CheckParams on every call. When it is false, GetFunction builds nodes with no
        /// argument-count check at all. Being static, the setting applies to every caller in the
        /// process at once.
        /// </summary>
        public static bool CheckParamCount = true;
        
        /// <summary>
        /// Maps a declared type name, compared case-insensitively, to a return kind. "object" and
        /// "object[]" both map to Object. An unlisted name throws.
        /// </summary>
        public static eFunctionReturnType GetFunctionReturnType(TUserClass Class, string Type, string ID)
        {
            switch (Type.ToUpper())
            {
                case "DOUBLE":
                    return eFunctionReturnType.Double;
                case "STRING":
                    return eFunctionReturnType.String;
                case "BOOL":
                    return eFunctionReturnType.Bool;
                case "OBJECT":
                    return eFunctionReturnType.Object;
                case "OBJECT[]":
                    return eFunctionReturnType.Object;                    
                case "VOID":
                    // A void method whose name equals its class name counts as a constructor. With
                    // a null Class, every void declaration is Void. The name comparison is ordinal
                    // and case-sensitive, unlike the type match. So in class Beam, "void Beam"
                    // gives Constructor, while "void beam" and "void Calc" give Void.
                    if (Class != null && ID == Class.Name)
                        return eFunctionReturnType.Constructor;
                    else 
                        return eFunctionReturnType.Void;
            }

            // Reached only for names outside the switch, including null-free inputs such as "int".
            // The message shows the upper-cased form of the name.
            throw new Exception("Unknown eFunctionReturnType \"" + Type.ToUpper() + "\" !");
        }
                                
        /// <summary>
        /// Builds the operation node for a call named ID whose arguments are already parsed. Each
        /// built-in case first checks the arity with CheckParams, then may insist on constant
        /// arguments or append defaults, and finally constructs its node. CodeLine is used only by
        /// the bookmark and flag nodes, and MasterCLC only by LOADEXTERNCLC and DESCRIPTION.
        /// </summary>
        public static TOperation GetFunction(int CodeLine, TMasterCLC MasterCLC, string ID, ExpressionList Params)
        {
            // Matching uses the upper-cased ID, so script calls are case-insensitive: "sin", "Sin"
            // and "SIN" all reach the same case.
            switch (ID.ToUpper())
            {
                case "BOOKMARK":
                    CheckParams(ID, Params, 1, 1);
                    // The bookmark text is fixed while parsing, by evaluating the single argument
                    // with GetResult(null), rather than being read when the script runs.
                    return new BookMark(CodeLine, Params[0].GetResult(null).ToString());
                case "BREAK":
                    CheckParams(ID, Params, 0, 0);
                    // The four flow words take no arguments and only set a flag on a SetFlag node:
                    // BREAK gives Break, EXIT gives Exit, CONTINUE gives Next and RESTART gives
                    // Restart.
                    return new SetFlag(CodeLine, eInstFlag.Break);
                case "EXIT":
                    CheckParams(ID, Params, 0, 0);
                    return new SetFlag(CodeLine, eInstFlag.Exit);
                case "CONTINUE":
                    CheckParams(ID, Params, 0, 0);
                    return new SetFlag(CodeLine, eInstFlag.Next);
                case "RESTART":
                    CheckParams(ID, Params, 0, 0);
                    return new SetFlag(CodeLine, eInstFlag.Restart);
                case "LOADEXTERNCLC":
                    CheckParams(ID, Params, 1, 2);
                    // The path must be known while parsing, so only a string literal or a
                    // StrOp_Join node passes. A variable or a function call as the path throws
                    // here. The optional second argument must likewise be a BoolLiteral.
                    if (Params[0] is StringLiteral == false && Params[0] is StrOp_Join == false)
                        throw new Exception("Path to the ExternCLC must be constant!");
                    if (Params.Count > 1 && Params[1] is BoolLiteral == false)
                        throw new Exception("Synchronize styles parameter must be constant!");
                    return new OE_Calculation(Params, MasterCLC, MasterCLC.ParentCalc);
                case "LOADDLL":
                    CheckParams(ID, Params, 1, 1);
                    // Same constant-path rule as LOADEXTERNCLC, but exactly one argument is
                    // allowed.
                    if (Params[0] is StringLiteral == false && Params[0] is StrOp_Join == false)
                        throw new Exception("Path to the ExternCLC must be constant!");
                    return new OE_DLL(Params[0]);
                case "SORT":
                    CheckParams(ID, Params, 2, 3);
                    return new OE_Sort(Params);
                case "GETBOUNDS":
                    CheckParams(ID, Params, 1, 1);
                    return new OE_GetBounds(Params);
                case "ROUNDPOLYLINE":
                    CheckParams(ID, Params, 3, 3);
                    return new OE_RoundPolyline(Params);
                case "TRYREADRESULTS":
                    CheckParams(ID, Params, 3, 3);
                    return new OE_TryReadResults(Params);
                case "READRESULTS":
                    CheckParams(ID, Params, 1, 2);
                    return new OE_ReadResults(Params);
                case "SAVERESULTS":
                    CheckParams(ID, Params, 2, 3);
                    return new OE_SaveResults(Params);
                case "CLEARRESULTS":
                    CheckParams(ID, Params, 1, 1);
                    return new OE_ClearResults(Params[0]);
                case "RENAMEVAR":
                    CheckParams(ID, Params, 1, 2);
                    // The target must be a plain variable reference; a VarPointer that names a
                    // property is rejected. With no second argument, the new name defaults to a
                    // string literal of the variable's current name, so RenameVar(x) is built as
                    // RenameVar(x, "x").
                    if (Params[0] is VarPointer == false)
                        throw new Exception("First parameter must be variable pointer!");
                    if ((Params[0] as VarPointer).Property != null)
                        throw new Exception("Unable to rename property!");
                    return new OE_RenameVariable(Params[0] as VarPointer, Params.Count > 1 ? Params[1] : new StringLiteral((Params[0] as VarPointer).Variable.Name));
                case "VAL":
                    CheckParams(ID, Params, 2, 2);
                    return new StrOp_VAL(Params[0], Params[1]);
                case "DESCRIPTION":
                    CheckParams(ID, Params, 1, 1);
                    return new StrOp_VarDescription(Params[0], MasterCLC.ParentCalc);
                case "TR":
                    // 999999 works as an open upper bound. TR, MIN, PARMIN, MAX, PARMAX, SUM and
                    // AVERAGE accept one argument or more, and LININTERP accepts two or more.
                    CheckParams(ID, Params, 1, 999999);
                    return new StrOp_Translated(Params);
                case "LOWINDEX":
                    CheckParams(ID, Params, 1, 1);
                    return new StrOp_LowIndex(Params[0]);
                case "UPINDEX":
                    CheckParams(ID, Params, 1, 1);
                    return new StrOp_UpIndex(Params[0]);
                case "POWER":
                    CheckParams(ID, Params, 2, 2);
                    return new NumOpPOWER(Params);
                case "SIN":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpSIN(Params);
                case "SINH":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpSINH(Params);
                case "COS":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpCOS(Params);
                case "COSH":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpCOSH(Params);
                case "TG":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpTG(Params);
                case "TGH":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpTGH(Params);
                case "COTG":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpCOTG(Params);
                case "ABS":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpABS(Params);
                case "SQRT":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpSQRT(Params);
                // ODM builds the same NumOpSQRT node as SQRT.
                case "ODM":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpSQRT(Params);
                case "LN":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpLN(Params);
                case "LOG":
                    CheckParams(ID, Params, 1, 2);
                    // With one argument, the base defaults to 10 by appending a NumericLiteral to
                    // the caller's own Params list, so that list is changed in place. Log(100)
                    // becomes Log(100, 10).
                    if (Params.Count == 1)
                        Params.AddExpression(new NumericLiteral(10));
                    return new NumOpLOG(Params);
                case "MIN":
                    CheckParams(ID, Params, 1, 999999);
                    return new NumOpMIN(Params);
                case "PARMIN":
                    CheckParams(ID, Params, 1, 999999);
                    return new NumOpPARMIN(Params);
                case "MAX":
                    CheckParams(ID, Params, 1, 999999);
                    return new NumOpMAX(Params);
                case "PARMAX":
                    CheckParams(ID, Params, 1, 999999);
                    return new NumOpPARMAX(Params);
                case "SUM":
                    CheckParams(ID, Params, 1, 999999);
                    return new NumOpSUM(Params);
                case "AVERAGE":
                    CheckParams(ID, Params, 1, 999999);
                    return new NumOpAVERAGE(Params);
                case "ROUND":
                    CheckParams(ID, Params, 1, 3);
                    // Only the three-argument form involves units. The third argument must be a
                    // unit string, and its parsed coefficient is handed to the node. Round(x) and
                    // Round(x, 2) use coefficient 1.
                    if (Params.Count == 3)
                    {
                        TUnit Unit = GetUnitFromParam(Params[2]);
                        return new NumOpROUND(Params, Unit.Coef);
                    }
                    else
                        return new NumOpROUND(Params, 1);
                case "ROUNDUP":
                    CheckParams(ID, Params, 1, 3);
                    // Same unit handling as ROUND: a third argument supplies a unit coefficient,
                    // otherwise the coefficient is 1.
                    if (Params.Count == 3)
                    {
                        TUnit Unit = GetUnitFromParam(Params[2]);
                        return new NumOpROUNDUP(Params, Unit.Coef);
                    }
                    else
                        return new NumOpROUNDUP(Params, 1);
                case "ROUNDDOWN":
                    CheckParams(ID, Params, 1, 3);
                    // Same unit handling as ROUND and ROUNDUP.
                    if (Params.Count == 3)
                    {
                        TUnit Unit = GetUnitFromParam(Params[2]);
                        return new NumOpROUNDDOWN(Params, Unit.Coef);
                    }
                    else
                        return new NumOpROUNDDOWN(Params, 1);
                case "PHYSCONST":
                    CheckParams(ID, Params, 2, 2);
                    // The second argument is a required unit string. It is parsed now, so a bad
                    // unit fails at parse time rather than when the script runs; its coefficient
                    // goes to the node.
                    TUnit pc_tu = GetUnitFromParam(Params[1]);
                    return new NumOpPHYSICCONSTANT(Params, pc_tu.Coef);
                case "DIV":
                    CheckParams(ID, Params, 2, 2);
                    return new NumOpDIV(Params);
                case "MOD":
                    CheckParams(ID, Params, 2, 2);
                    return new NumOpMOD(Params);
                case "ARCCOS":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpARCCOS(Params);
                case "ARCSIN":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpARCSIN(Params);
                case "ARCTG":
                    CheckParams(ID, Params, 1, 2);
                    return new NumOpARCTAN(Params);
                case "COMPARE":
                    CheckParams(ID, Params, 2, 3);
                    return new NumOpCOMPARE(Params);                    
                case "LININTERP":
                    CheckParams(ID, Params, 2, 999999);
                    return new NumOpINTERP(Params);                    
                case "LINEXTRAP":
                    CheckParams(ID, Params, 3, 3);
                    return new NumOpEXTRAP(Params);
                case "POINTFROMLINE":
                    CheckParams(ID, Params, 3, 3);                    
                    return new NumOpPointFromLine(Params);
                case "CUNIT":
                    CheckParams(ID, Params, 2, 3);
                    TUnit CU2;
                    // The unit in Params[1] is always required, and Params[2] is optional. Both
                    // are parsed here, so each must be a string literal.
                    TUnit CU1 = GetUnitFromParam(Params[1]);                    
                        if (Params.Count == 3)
                            CU2 = GetUnitFromParam(Params[2]); 
                        else
                            CU2 = new TUnit(SIUnit.Empty, 1, "");

                    // The node receives CU2's dimension, then CU1's, and the ratio CU2.Coef /
                    // CU1.Coef. For example, coefficients 1000 for Params[1] and 1 for Params[2]
                    // give 1 / 1000 = 0.001.
                    return new NumOpConvertUnits(Params[0], CU2.Dim, CU1.Dim, CU2.Coef / CU1.Coef);
                    
                case "GETLENGTH":
                    CheckParams(ID, Params, 1, 1);
                    return new NumOpGETLENGTH(Params);                    
                case "FLOOR":
                    CheckParams(ID, Params, 1, 2);                    
                    return new NumOpFLOOR(Params);
                case "CEILING":
                    CheckParams(ID, Params, 1, 2);                    
                    return new NumOpCEILING(Params);
                case "ISNAN":
                    CheckParams(ID, Params, 1, 1);
                    return new BoolOpISNAN(Params);
                case "ISINFINITY":
                    CheckParams(ID, Params, 1, 1);
                    return new BoolOpIsInfinity(Params);
                case "ISPOSITIVEINFINITY":
                    CheckParams(ID, Params, 1, 1);
                    return new BoolOpISPositiveInfinity(Params);
                case "ISNEGATIVEINFINITY":
                    CheckParams(ID, Params, 1, 1);
                    return new BoolOpIsNegativeInfinity(Params);
                case "ISNULLOREMPTY":
                    CheckParams(ID, Params, 1, 1);
                    return new BoolOpIsNullOrEmpty(Params);
                case "ISNULLORWHITESPACE":
                    CheckParams(ID, Params, 1, 1);
                    return new BoolOpIsNullOrWhiteSpace(Params);
                default:
                    // Any name that is not built in becomes a call resolved later by the key
                    // "name|count". For example, foo(a, b) gets "foo|2". The name keeps its
                    // original casing, and calls with the same name are told apart only by
                    // argument count.
                    return new CallFunction(ID + "|" + Params.Count.ToString(), Params);
            }
        }

        /// <summary>
        /// Converts a parsed call into an Initializer. It handles either a plain function call or a
        /// method call on a base expression; any other expression throws.
        /// </summary>
        public static Initializer GetInitializer(TSDFExpression E, TCalculation Calculation)
        {
            if (E is CallFunction)
            {
                CallFunction CF = E as CallFunction;
                // Cutting the key at its last '|' removes only the count suffix added by
                // GetFunction, so "Point|2" gives "Point". The arguments are passed on unchanged.
                return new Initializer(new StringLiteral(CF.FunctionUniqueName.Substring(0, CF.FunctionUniqueName.LastIndexOf("|"))), CF.Params, Calculation);                
            }
            else if (E is GetMethod)
            {
                GetMethod CF = E as GetMethod;
                // For a method call, the method name on CF.Base becomes a GetField node, with
                // false as its third argument, and the same arguments are passed on.
                return new Initializer(new GetField(CF.Base, CF.TargetName, false), CF.Params, Calculation);
            }
            else
                throw new Exception("Inner exception in method 'GetInitializer'.");
        }

        /// <summary>
        /// Bounds are inclusive: Min 1 and Max 3 accept 1, 2 or 3 arguments. It throws only when
        /// CheckParamCount is true and the count falls outside the bounds.
        /// </summary>
        private static void CheckParams(string ID, ExpressionList Params, int Min, int Max)
        {
            
            if (CheckParamCount && (Params.Count < Min || Params.Count > Max))
                throw new Exception("No method '" + ID + "' takes " + Params.Count.ToString() + " argument(s)!"); ;
        }

        /// <summary>
        /// The unit text is parsed at parse time, so only a StringLiteral is accepted and a
        /// computed string throws. A literal that the unit parser rejects throws an
        /// ArgumentException that includes the literal's value.
        /// </summary>
        private static TUnit GetUnitFromParam(TSDFExpression E)
        {
            if (E is StringLiteral == false)
                throw new ArgumentException(SM.Get("CUnitNotStringLiteral"));
            TUnit Unit;
            if (Ralnotec.UnitParser.UnitParser.Parse((((E as StringLiteral).Result).ToString()), out Unit) == false)
                throw new ArgumentException(string.Format(SM.Get("UnitError"), (E as StringLiteral).Result));
            return Unit;
        }

        /// <summary>
        /// Builds the parameter list for a property setter: one parameter named "value" with type
        /// eOpType.Undefined. A new list is made on each call, so a caller can change it without
        /// affecting other callers.
        /// </summary>
        public static FunctionParamList GetSetterParam()
        {
            FunctionParamList FPL = new FunctionParamList();
            FPL.Add(new FunctionParam(eOpType.Undefined, "value", false));
            return FPL;
        }

        /// <summary>
        /// Rebuilds source text by appending each token with spacing chosen by its lexer type.
        /// After any token that leaves the builder ending in a newline, it appends one tab per open
        /// level. Space tokens become "\n". Most keywords and all modifiers are lower-cased, and
        /// operators get normalized spacing.
        /// </summary>
        public static string GetReformatedCode(List<Token> Tokens)
        {
            // Counts open '{' blocks plus open doc-comment tags, and drives the tabs appended at
            // the end of each loop pass.
            int Identation = 0;
            StringBuilder SB = new StringBuilder();
            for (int i = 0; i < Tokens.Count; i++)
            {
                switch (Tokens[i].Type)
                {
                    case "TYPE":
                        SB.Append(Tokens[i].ContentWithID);
                        // A type followed by an operator token, such as '(' or '.', stays joined
                        // to it. Otherwise one space separates the type from the next token, as in
                        // "double x".
                        if (Tokens[i + 1].Type != "OP")
                            SB.Append(" ");
                        break;
                    case "MODIFIER":
                        SB.Append(Tokens[i].ContentWithID.ToLower() + " ");
                        break;
                    case "OP":
                        switch (Tokens[i].Content)
                        {
                            case "{":
                                // A '{' opens a level. It gets a leading space unless it starts a
                                // line or follows indentation tabs, so "if (a) {" keeps a space
                                // while a brace on its own line does not.
                                Identation++;
                                if (SB[SB.Length - 1] == '\n' || SB[SB.Length - 1] == '\t')
                                    SB.Append("{ ");
                                else
                                    SB.Append(" { ");
                                break;
                            case "}":
                                // A '}' closes a level. If the text so far ends in a tab, one tab
                                // is removed so the brace lines up with its opening line. At depth
                                // 2, for example, a new line gets two tabs and the '}' drops one,
                                // sitting at depth 1.
                                if (SB[SB.Length - 1] == '\t')
                                    SB.Remove(SB.Length - 1, 1);
                                Identation--;
                                SB.Append("} ");
                                break;
                            // Separators get a trailing space, and comparison, logical and
                            // conditional operators get a space on each side. Any other operator,
                            // such as '(', '.', '+' or '[', is appended with no spacing.
                            case ",":
                                SB.Append(", ");
                                break;
                            case ";":
                                SB.Append("; ");
                                break;
                            case "&":
                                SB.Append(" & ");
                                break;
                            case "&&":
                                SB.Append(" && ");
                                break;
                            case "||":
                                SB.Append(" || ");
                                break;
                            case "==":
                                SB.Append(" == ");
                                break;
                            case "!=":
                                SB.Append(" != ");
                                break;
                            case ">=":
                                SB.Append(" >= ");
                                break;
                            case "<=":
                                SB.Append(" <= ");
                                break;
                            case ">":
                                SB.Append(" > ");
                                break;
                            case "<":
                                SB.Append(" < ");
                                break;
                            case "?":
                                SB.Append(" ? ");
                                break;
                            case ":":
                                SB.Append(" : ");
                                break;
                            default:
                                SB.Append(Tokens[i].ContentWithID);
                                break;
                        }
                        break;

                    case "EQ":
                        // A plain '=' is spaced on both sides.
                        SB.Append(" " + Tokens[i].ContentWithID + " ");
                        break;
                    case "KEYWORD":
                        // ReadTokens stores keyword text upper-cased, so these cases lower-case it
                        // again. THIS uses ContentWithID, while IN, OUT, NEW, SET, GET, CLASS and
                        // RETURN use plain Content. CASE is written in its stored upper case.
                        switch (Tokens[i].Content)
                        {
                            case "THIS":
                                SB.Append(Tokens[i].ContentWithID.ToLower());
                                break;
                            case "IN":
                                SB.Append(" " + Tokens[i].Content.ToLower() + " ");
                                break;
                            case "OUT":
                                SB.Append(Tokens[i].Content.ToLower() + " ");
                                break;
                            case "NEW":
                                SB.Append(Tokens[i].Content.ToLower() + " ");
                                break;
                            case "SET":
                                SB.Append(Tokens[i].Content.ToLower());
                                break;
                            case "GET":
                                SB.Append(Tokens[i].Content.ToLower());
                                break;
                            case "CASE":
                                SB.Append(Tokens[i].Content + " ");
                                break;
                            case "CLASS":
                                SB.Append(Tokens[i].Content.ToLower() + " ");
                                break;
                            case "RETURN":
                                SB.Append(Tokens[i].Content.ToLower() + " ");
                                break;
                            default:
                                SB.Append(Tokens[i].ContentWithID);
                                break;
                        }
                        break;
                    case "REF":
                        // An @REF token gets a leading space only.
                        SB.Append(" " + Tokens[i].Content);
                        break;
                    case "space":
                        // Each newline token becomes a line break, and the indentation tabs for it
                        // are added after the switch.
                        SB.Append("\n");
                        break;
                    case "remark":
                        // Doc-comment tags shift indentation. A remark that opens <list,
                        // <example>, <code> or <item> without closing it raises the level. If the
                        // next token closes one of those without opening it, the level drops now,
                        // so any tabs written after this remark already use the lower level. The
                        // last token never changes the level.
                        if (i + 1 < Tokens.Count)
                        {
                            if (Tokens[i].Content.Contains("<list") && !Tokens[i].Content.Contains("</list"))
                                Identation++;
                            if (Tokens[i].Content.Contains("<example>") && !Tokens[i].Content.Contains("</example>"))
                                Identation++;
                            if (Tokens[i].Content.Contains("<code>") && !Tokens[i].Content.Contains("</code>"))
                                Identation++;
                            if (Tokens[i].Content.Contains("<item>") && !Tokens[i].Content.Contains("</item>"))
                                Identation++;
                            if (i + 1 < Tokens.Count)
                            {
                                if (!Tokens[i + 1].Content.Contains("<list") && Tokens[i + 1].Content.Contains("</list"))
                                    Identation--;
                                if (!Tokens[i + 1].Content.Contains("<example>") && Tokens[i + 1].Content.Contains("</example>"))
                                    Identation--;
                                if (!Tokens[i + 1].Content.Contains("<code>") && Tokens[i + 1].Content.Contains("</code>"))
                                    Identation--;
                                if (!Tokens[i + 1].Content.Contains("<item>") && Tokens[i + 1].Content.Contains("</item>"))
                                    Identation--;
                            }
                        }
                        SB.Append(Tokens[i].Content);
                        break;
                    default:
                        SB.Append(Tokens[i].ContentWithID);
                        break;
                }

                // After every token, a trailing newline is followed by one tab per level. A level
                // at zero or below adds no tabs.
                if (SB[SB.Length - 1] == '\n')
                    for (int j = 0; j < Identation; j++)
                        SB.Append("\t");
            }
            return SB.ToString();
        }

        /// <summary>
        /// Hands the private overload below to the calculation's Visit as the callback, with no
        /// extra parameters.
        /// </summary>
        public static void ProcessBrackets(TCalculation Calculation)        
        {
            Calculation.Visit(ProcessBrackets, null);      
        }

        /// <summary>
        /// Visitor callback. A bracket that is not Always (kept as written) becomes Yes (drawn) when
        /// its direct parent binds as tight or tighter (an equal or lower priority number), is a
        /// division, or is an assignment. It always returns true so the walk continues.
        /// </summary>
        private static bool ProcessBrackets(object Op, TStack<TOperation> Parents, params object[] ActionParams)
        {
            if (Op is Brackets)
            {
                Brackets B = Op as Brackets;
                // Brackets set to Always are left untouched. Other brackets can only be raised to
                // Yes here, never reset, so running the pass twice gives the same result.
                if (B.DrawBracket != eDrawBracket.Always)
                {
                    TOperation Node = Parents.GetStackItem(1);                    
                    //Show bracket if there is operation with smaller priority than "Brackets" object
                    if (Node is TSDFExpression)
                    {
                        TSDFExpression E = Node as TSDFExpression;
                        // A bracket whose parent is some other kind of node keeps its current
                        // setting. For example, a bracket placed directly under a Divide is set to
                        // Yes whatever the priorities.
                        if (E.Priority <= B.Priority || E is Divide)
                            B.DrawBracket = eDrawBracket.Yes;
                    }
                    else if (Node is TAssignment)
                    {
                        B.DrawBracket = eDrawBracket.Yes;
                    }
                }
            }
            return true;
        }        
    }
}
