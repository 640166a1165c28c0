/*
 * Implements two expression nodes of the calculation language: OE_Calculation, a LoadExternCLC
 * call that turns a path or a calculation embedded in the stream into a TExternCLC, and
 * Initializer, a "new Type(args)" node. Both nodes evaluate through GetResult, emit C# source
 * through GetCode, write themselves to a binary stream behind a leading integer tag, and walk
 * their children in Visit with a Parents stack pushed on entry and popped on exit. OE_Calculation
 * keeps loaded calculations in MasterCLC.CLCs so repeated references share one instance.
 * Initializer maps built-in type names to constructors or static Get_ helpers and otherwise falls
 * back to user classes, CLR types or System.Drawing types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Ralnotec
{
    public class OE_Calculation : Function
    {
        /// <summary>
        /// Directory of the referencing calculation's file, used to resolve relative paths; empty
        /// for an embedded calculation.
        /// </summary>
        string Dir;
        /// <summary>
        /// Set only for embedded calculations, where it is both the synthetic file name and the
        /// path literal in Params.
        /// </summary>
        string LoadedCLC;
        /// <summary>
        /// Non-null only when the node was read from a stream that carried the calculation inline;
        /// GetResult then skips file loading.
        /// </summary>
        TCalculation EmbeddedCLC = null;
        TMasterCLC MasterCLC;
        public override Type ReturnType { get { return typeof(TExternCLC); } }

        /// <summary>
        /// Parse-time constructor: the path expression comes from the source and relative paths
        /// will resolve against the parent calculation's folder.
        /// </summary>
        public OE_Calculation(ExpressionList _Params, TMasterCLC _MasterCLC, TCalculation ParentCalculation)
        {
            FunctionName = "LoadExternCLC";
            Params = _Params;
            MasterCLC = _MasterCLC;
            Dir = Path.GetDirectoryName(ParentCalculation.Header.FileName);
            LoadedCLC = "";
        }
        /// <summary>
        /// Load-time constructor for the embedded form (tag 504): the calculation data follows
        /// directly in the stream being read.
        /// </summary>
        public OE_Calculation(TLoadContext LoadContext)
        {
            FunctionName = "LoadExternCLC";
            MasterCLC = LoadContext.MasterCLC;
            Dir = "";
            // Using the stream position makes the synthetic name distinct for each embedded
            // calculation within one file, e.g. "Embedded_1834".
            LoadedCLC = "Embedded_" + LoadContext.BR.BaseStream.Position.ToString();
            try
            {
                EmbeddedCLC = new TCalculation();
                // EmbeddedCLC is on top of LoadContext.Calculations while it loads, and the
                // finally block pops it even when loading throws, so the stack stays balanced.
                LoadContext.Calculations.Push(EmbeddedCLC);
                EmbeddedCLC.LoadFromStream(LoadContext);
                EmbeddedCLC.Header.FileName = LoadedCLC;
            }
            finally { LoadContext.Calculations.Pop(); }
            // Rebuilds Params as a single string literal so GetCode, GetPath and Visit see a path
            // like the file-based form.
            Params = new ExpressionList();
            Params.AddExpression(new StringLiteral(LoadedCLC));
        }

        internal override void GetCode(TCSCompileContext Context)
        {
            // Params[0] is evaluated with a null context and its text placed inside a C# verbatim
            // string, so backslashes in Windows paths need no escaping.
            Context.SB.Append("LoadExternCLC(@\"" + Params[0].GetResult(null).ToString() + "\")");
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // Tag 502 means a path reference follows; tag 504 means a whole calculation follows,
            // which the TLoadContext constructor reads.
            switch (SaveContext.EmbedExternCLC)
            {
                case eExternCLCReferenceType.Extern:
                    BW.Write(502);
                    Params.SaveToStream(BW, SaveContext);
                    break;
                case eExternCLCReferenceType.ZIP:
                    // Resolves the reference on demand; when loading fails, an error message is
                    // recorded and nothing at all is written for this node.
                    if (Result == null) GetResult(null);
                    if (Result == null)
                    {
                        SaveContext.ErrorMsgs.Add("ExternCLC not found: " + Params[0].Result?.ToString());
                        return;
                    }
                    TCalculation CLC = (Result as TExternCLC).ParentCalc;
                    string PathInZIP = null, FullPath;
                    // Only when GetExternCLCName returns false is the referenced calculation
                    // written here, as its own file at FullPath starting with the data-file
                    // version.
                    if (!SaveContext.GetExternCLCName(CLC.Header.FileName, out PathInZIP, out FullPath))
                    {
                        BinaryWriter BW2 = new BinaryWriter(File.Open(FullPath, FileMode.Create));
                        BW2.Write(Constants.DataFileVersion);
                        CLC.SaveToStream(BW2, SaveContext);
                        BW2.Close();
                    }
                    BW.Write(502);
                    TSDFExpression PathString = Params[0];
                    // Params[0] is swapped for the ZIP-internal path only for the write and
                    // restored afterwards, so the live expression keeps its original path.
                    Params.Expressions[0] = new StringLiteral(PathInZIP);
                    Params.SaveToStream(BW, SaveContext);
                    Params.Expressions[0] = PathString; //restore
                    break;
                case eExternCLCReferenceType.Embedded:
                    // Embedded mode writes the resolved calculation inline after tag 504 instead
                    // of a path.
                    if (Result == null) GetResult(null);
                    if (Result == null)
                    {
                        SaveContext.ErrorMsgs.Add("ExternCLC not found: " + Params[0].Result?.ToString());
                        return;
                    }
                    BW.Write(504);
                    (Result as TExternCLC).ParentCalc.SaveToStream(BW, SaveContext);
                    break;
            }
        }

        /// <summary>
        /// Loads once and caches in Result; later calls return the same TExternCLC after
        /// ResetValues. Any exception while resolving leaves Result null.
        /// </summary>
        public override object GetResult(TContext Context)
        {
            if (Result == null)
            {
                try
                {
                    if (EmbeddedCLC == null)
                    {
                        string Path = (string)Params[0].GetResult(Context);
                        // A path with no ':' counts as relative and is joined to Dir, e.g. Dir
                        // "C:\calc" and "sub\a.clc" give "C:\calc\sub\a.clc".
                        if (Path.IndexOf(':') < 0) Path = System.IO.Path.Combine(Dir, Path);
                        TCalculation CLC;
                        // The cache key is the upper-cased path, so "a.clc" and "A.CLC" from the
                        // same folder share one TCalculation.
                        if (!MasterCLC.CLCs.TryGetValue(Path.ToUpper(), out CLC))
                        {
                            CLC = new TCalculation(Path, MasterCLC);
                            MasterCLC.CLCs[Path.ToUpper()] = CLC;
                        }
                        Result = new TExternCLC(CLC);
                    }
                    else Result = new TExternCLC(EmbeddedCLC);
                }
                catch { Result = null; }
            }
            else (Result as TExternCLC).ResetValues();
            return Result;
        }

        /// <summary>
        /// Descends only when VisitorAction returns true; the loaded calculation is visited only if
        /// its file name is not yet in Visited, which stops endless recursion on calculations that
        /// reference each other.
        /// </summary>
        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents,
                                   System.Collections.Generic.List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            if (VisitorAction(this, Parents, ActionParams))
            {
                Params.Visit(VisitorAction, Parents, Visited, ActionParams);
                // Forces loading so the target calculation is available to walk.
                GetResult(null);
                if (Result != null && !Visited.Contains((Result as TExternCLC).ParentCalc.Header.FileName))
                {
                    Visited.Add((Result as TExternCLC).ParentCalc.Header.FileName);
                    (Result as TExternCLC).ParentCalc.Visit(VisitorAction, Parents, Visited, ActionParams);
                }
            }
            Parents.Pop();
        }

        /// <summary>
        /// Same relative-path rule as GetResult, but without upper-casing, so the returned path
        /// keeps its original spelling.
        /// </summary>
        internal string GetPath()
        {
            string Path = Params[0].GetResult(null).ToString();
            if (Path.IndexOf(':') < 0) return System.IO.Path.Combine(Dir, Path);
            else return Path;
        }
    }

    /// <summary>
    /// Expression node for "new Type(args)", where the type is a name literal, a member access or a
    /// resolved user class.
    /// </summary>
    public class Initializer : TSDFExpression
    {
        TCalculation Calculation;
        TSDFExpression RequiredType;
        ExpressionList Params;

        /// <summary>
        /// Only a string-literal type name can be mapped; a GetField or other type expression
        /// reports object. Names match case-sensitively, so the primitive ones match only in upper
        /// case.
        /// </summary>
        public override Type ReturnType
        {
            get
            {
                if (RequiredType is StringLiteral)
                    switch ((RequiredType as StringLiteral).Result.ToString())
                    {
                        case "DOUBLE": return typeof(double);
                        case "STRING": return typeof(string);
                        case "BOOL": return typeof(bool);
                        case "OBJECT": return typeof(object);
                        case "DOUBLE[]": return typeof(TList);
                        case "STRING[]": return typeof(TList);
                        case "BOOL[]": return typeof(TList);
                        case "OBJECT[]": return typeof(TList);
                        case "XmlDocument": return typeof(System.Xml.XmlDocument);
                        case "CustomDataTable": return typeof(TCustomLibraryDataTable);
                        case "Table": return typeof(Table.TTable);
                        case "MaterialDiagram": return typeof(TList);
                        case "MaterialPoint": return typeof(TStructure);
                        case "Point": return typeof(System.Drawing.Point);
                        case "PointF": return typeof(System.Drawing.PointF);
                        case "PointD": return typeof(PointD);
                        case "ReinfBar": return typeof(TStructure);
                        case "Structure": return typeof(TStructure);
                        case "Forces1D": return typeof(TStructure);
                        case "Forces2D": return typeof(TStructure);
                        case "DimStyle": return typeof(DynamicGraphics.TDimStyle);
                        case "Graphics": return typeof(DynamicGraphics.TGraphics);
                        case "Graph": return typeof(Graph.TGraph);
                        case "Random": return typeof(Random);
                        case "SolidBrush": return typeof(System.Drawing.SolidBrush);
                        case "HatchBrush": return typeof(System.Drawing.Drawing2D.HatchBrush);
                        case "LinearGradientBrush": return typeof(object);
                        case "Pen": return typeof(System.Drawing.Pen);
                        case "Font": return typeof(System.Drawing.Font);
                        case "Matrix": return typeof(TMatrix);
                        case "Vector": return typeof(TVector);
                        default: return typeof(object);
                    }
                else return typeof(object);
            }
        }
        public override int Priority { get { return 0; } }
        /// <summary>
        /// A type written like a method call is rebuilt as a GetField with the same Base and
        /// TargetName, so later code handles one member-access form.
        /// </summary>
        public Initializer(TSDFExpression _RequiredType, ExpressionList _Params, TCalculation _Calculation)
        {
            Calculation = _Calculation;
            RequiredType = _RequiredType;
            if (RequiredType is GetMethod) RequiredType = new GetField((RequiredType as GetMethod).Base, (RequiredType as GetMethod).TargetName, false);
            Params = _Params;
        }

        /// <summary>
        /// Built-in names that are not user classes compile to direct C# constructors or
        /// Initializer helpers; anything else compiles to a runtime CreateInstance(base, "name",
        /// new object[] { args }) call. For example Point with arguments a and b becomes new
        /// Point(Convert.ToInt32(a), Convert.ToInt32(b)).
        /// </summary>
        internal override void GetCode(TCSCompileContext Context)
        {
            string rType = RequiredType.Result == null ? "" : RequiredType.Result.ToString();
            // A user class with a built-in name takes the CreateInstance branch, so user
            // definitions win over built-in names.
            if (RequiredType is StringLiteral && !Context.Calculation.UserClasses.ContainsKey(rType))
            {
                switch (rType)
                {
                    case "DOUBLE": Context.SB.Append("0"); break;
                    case "STRING": Context.SB.Append("\"\""); break;
                    case "BOOL": Context.SB.Append("true"); break;
                    case "OBJECT": Context.SB.Append("null"); break;
                    case "DOUBLE[]": Context.SB.Append("new TList()"); break;
                    case "STRING[]": Context.SB.Append("new TList()"); break;
                    case "BOOL[]": Context.SB.Append("new TList()"); break;
                    case "OBJECT[]": Context.SB.Append("new TList()"); break;
                    case "XmlDocument": Context.SB.Append("new XmlDocument()"); break;
                    case "CrossSection": Context.SB.Append("Initializer.Get_CrossSection("); Params.GetCode(Context); Context.SB.Append(")"); break;
                    case "ConcreteCrossSection": Context.SB.Append("Initializer.Get_ConcreteCrossSection("); Params.GetCode(Context); Context.SB.Append(")"); break;
                    case "InterpolationMatrix": Context.SB.Append("new TInterpolationMatrix(Convert.ToDouble("); Params[0].GetCode(Context); Context.SB.Append("))"); break;
                    case "CustomDataTable": Context.SB.Append("CF.GetCDT("); Params[0].GetCode(Context); Context.SB.Append(")"); break;
                    case "Table": Context.SB.Append("new TTable(Convert.ToInt32("); Params[0].GetCode(Context); Context.SB.Append("))"); break;
                    case "MaterialDiagram": Context.SB.Append("Initializer.Get_MaterialDiagram("); Params.GetCode(Context); Context.SB.Append(")"); break;
                    case "MaterialPoint": Context.SB.Append("Initializer.Get_MaterialPoint("); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    case "Point": Context.SB.Append("new Point(Convert.ToInt32("); Params[0].GetCode(Context); Context.SB.Append("), Convert.ToInt32("); Params[1].GetCode(Context); Context.SB.Append("))"); break;
                    case "PointF": Context.SB.Append("new PointF(Convert.ToSingle("); Params[0].GetCode(Context); Context.SB.Append("), Convert.ToSingle("); Params[1].GetCode(Context); Context.SB.Append("))"); break;
                    case "PointD": Context.SB.Append("new PointD(Convert.ToDouble("); Params[0].GetCode(Context); Context.SB.Append("), Convert.ToDouble("); Params[1].GetCode(Context); Context.SB.Append("))"); break;
                    case "ReinfBar": Context.SB.Append("Initializer.Get_ReinfBar("); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    case "Structure": Context.SB.Append("Initializer.Get_Structure("); Params.GetCode(Context); Context.SB.Append(")"); break;
                    case "Forces1D": Context.SB.Append("Initializer.Get_Forces1D("); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    case "Forces2D": Context.SB.Append("Initializer.Get_Forces2D("); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    case "DimStyle": Context.SB.Append("new TDimStyle()"); break;
                    case "Graphics": Context.SB.Append("new TGraphics(Context.MasterCLC.ParentCalc.Images)"); break;
                    case "Graph": Context.SB.Append("new TGraph()"); break;
                    case "Random": Context.SB.Append("new Random()"); break;
                    case "SolidBrush": Context.SB.Append("new SolidBrush((Color)"); Params[0].GetCode(Context); Context.SB.Append(")"); break;
                    case "HatchBrush": Context.SB.Append("Activator.CreateInstance(typeof(HatchBrush), "); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    case "LinearGradientBrush": Context.SB.Append("new MyLinearGradientBrush(CF.ToPointD("); Params[0].GetCode(Context); Context.SB.Append("), CF.ToPointD("); Params[1].GetCode(Context); Context.SB.Append("), (Color)"); Params[2].GetCode(Context); Context.SB.Append(", (Color)"); Params[3].GetCode(Context); Context.SB.Append(")"); break;
                    case "Pen": Context.SB.Append("Activator.CreateInstance(typeof(Pen), "); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    case "Font": Context.SB.Append("Initializer.Get_Font("); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    case "Matrix": Context.SB.Append("new TMatrix(Convert.ToInt32("); Params[0].GetCode(Context); Context.SB.Append("), Convert.ToInt32("); Params[1].GetCode(Context); Context.SB.Append("))"); break;
                    case "Vector": Context.SB.Append("Initializer.Get_Vector("); Params.GetCodeOfArray(Context); Context.SB.Append(")"); break;
                    // Unlisted names are emitted as a plain C# constructor call of the same name.
                    default: Context.SB.Append("new " + rType + "("); Params.GetCode(Context); Context.SB.Append(")"); break;
                }
            }
            else
            {
                Context.SB.Append("CreateInstance(");
                // For a member-access type the base expression is compiled as the first
                // CreateInstance argument; a plain name passes null instead.
                if (RequiredType is GetField)
                {
                    (RequiredType as GetField).Base.GetCode(Context);
                    Context.SB.Append(", \"" + (RequiredType as GetField).TargetName);
                }
                else Context.SB.Append("null, \"" + RequiredType.Result.ToString());
                Context.SB.Append("\", new object[] { ");
                Params.GetCode(Context);
                Context.SB.Append("} )");
            }
        }
        internal override void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            // Tag 17 marks this node; the reader must take the type expression first and then the
            // parameter list, in this order.
            BW.Write(17);
            RequiredType.SaveToStream(BW, SaveContext);
            Params.SaveToStream(BW, SaveContext);
        }
        public override object GetResult(TContext Context)
        {
            // The type expression and every parameter are evaluated first so their Result values
            // are filled in before the type is chosen.
            RequiredType.GetResult(Context);
            Params.GetResult(Context);
            Result = GetResult(Context, RequiredType.Result, Params.Results);
            return Result;
        }
        /// <summary>
        /// When Dosadit is true the measured size is stored in Subs, otherwise in Form; both
        /// measure the text "new " plus the type name with its parameters.
        /// </summary>
        internal override void GetSize(System.Drawing.Font F, bool Dosadit, eDrawStyle DrawStyle)
        {
            if (Dosadit) Subs = Parentheses.GetSize("new " + RequiredType.Result.ToString(), Params, F, Dosadit, DrawStyle);
            else Form = Parentheses.GetSize("new " + RequiredType.Result.ToString(), Params, F, Dosadit, DrawStyle);
        }
        internal override void DrawBMP(TMetafile G, System.Drawing.Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle)
        {
            Parentheses.DrawBMP("new " + RequiredType.Result.ToString(), Params, G, F, Dosadit, X, Y, DrawStyle);
        }
        /// <summary>
        /// Unlike OE_Calculation, the type expression and parameters are always visited, whatever
        /// VisitorAction returns.
        /// </summary>
        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents,
                                   System.Collections.Generic.List<string> Visited, object[] ActionParams)
        {
            Parents.Push(this);
            VisitorAction(this, Parents, ActionParams);
            RequiredType.Visit(VisitorAction, Parents, Visited, ActionParams);
            Params.Visit(VisitorAction, Parents, Visited, ActionParams);
            Parents.Pop();
        }
        /// <summary>
        /// Shows only the type, not the arguments.
        /// </summary>
        public override string ToString()
        {
            return "new " + RequiredType.ToString();
        }

        /// <summary>
        /// Names spelled as a user writes them; the primitive names are lower case here while the
        /// switches in this class compare upper-case spellings.
        /// </summary>
        public static List<string> KnownTypes = new List<string>() { "double", "string", "bool", "object", "CustomDataTable", "Table",
                                          "CrossSection", "ConcreteCrossSection", "MaterialDiagram", "MaterialPoint",
                                          "Point", "PointF", "PointD", "ReinfBar", "Structure", "Forces1D", "Forces2D",
                                          "DimStyle", "Graphics", "Graph", "Matrix", "Vector", "InterpolationMatrix",
                                          "XmlDocument", "Random", "SolidBrush", "HatchBrush", "LinearGradientBrush", "Pen", "Font"};

        /// <summary>
        /// Choice order: user classes in the current calculation, then the built-in names, then
        /// Get_Default for any other string; a TUserClass is created in the calculation instance of
        /// the GetField base, a CLR Type through Activator with the evaluated arguments, and
        /// anything else throws.
        /// </summary>
        private object GetResult(TContext Context, object ReqType, object[] ParamResults)
        {
            if (ReqType is string)
            {
                // The new instance is created in the calculation on top of Context.CLCs.
                if (Calculation.UserClasses.ContainsKey((string)ReqType)) return Calculation.UserClasses[(string)ReqType].CreateInstance(Context, Context.CLCs.Peek(), Params);
                switch ((string)ReqType)
                {
                    case "DOUBLE": return 0;
                    case "STRING": return "";
                    case "BOOL": return true;
                    case "OBJECT": return default(object);
                    case "DOUBLE[]": return new TList();
                    case "STRING[]": return new TList();
                    case "BOOL[]": return new TList();
                    case "OBJECT[]": return new TList();
                    case "XmlDocument": return new System.Xml.XmlDocument();
                    case "CrossSection": return Get_CrossSection(ParamResults);
                    case "ConcreteCrossSection": return Get_ConcreteCrossSection(ParamResults);
                    case "InterpolationMatrix": return new TInterpolationMatrix(Convert.ToDouble(ParamResults[0]));
                    case "CustomDataTable": return CF.GetCDT(ParamResults[0].ToString());
                    case "Table": return new Table.TTable(Convert.ToInt32(ParamResults[0]));
                    case "MaterialDiagram": return Get_MaterialDiagram(ParamResults);
                    case "MaterialPoint": return Get_MaterialPoint(ParamResults);
                    case "Point": return new System.Drawing.Point(Convert.ToInt32(ParamResults[0]), Convert.ToInt32(ParamResults[1]));
                    case "PointF": return new System.Drawing.PointF(Convert.ToSingle(ParamResults[0]), Convert.ToSingle(ParamResults[1]));
                    case "PointD": return new PointD(Convert.ToDouble(ParamResults[0]), Convert.ToDouble(ParamResults[1]));
                    case "ReinfBar": return Get_ReinfBar(ParamResults);
                    case "Structure": return Get_Structure(ParamResults);
                    case "Forces1D": return Get_Forces1D(ParamResults);
                    case "Forces2D": return Get_Forces2D(ParamResults);
                    case "DimStyle": return new DynamicGraphics.TDimStyle();
                    case "Graphics": return new DynamicGraphics.TGraphics(Calculation.Images);
                    case "Graph": return new Graph.TGraph();
                    case "Random": return new Random();
                    case "SolidBrush": return new System.Drawing.SolidBrush((System.Drawing.Color)ParamResults[0]);
                    case "HatchBrush": return Activator.CreateInstance(typeof(System.Drawing.Drawing2D.HatchBrush), ParamResults);
                    case "LinearGradientBrush": return new DynamicGraphics.MyLinearGradientBrush(CF.ToPointD(ParamResults[0]), CF.ToPointD(ParamResults[1]), (System.Drawing.Color)ParamResults[2], (System.Drawing.Color)ParamResults[3]);
                    case "Pen": return Activator.CreateInstance(typeof(System.Drawing.Pen), ParamResults);
                    case "Font": return Get_Font(ParamResults);
                    case "Matrix": return new TMatrix(Convert.ToInt32(ParamResults[0]), Convert.ToInt32(ParamResults[1]));
                    case "Vector": return Get_Vector(ParamResults);
                    // Unknown names are looked up as System.Drawing types through Get_Default.
                    default: return Get_Default((string)ReqType, ParamResults);
                }
            }
            if (ReqType is TUserClass) return (ReqType as TUserClass).CreateInstance(Context, ((RequiredType as GetField).Base.Result as TCalcInstance), Params);
            if (ReqType is Type) return Activator.CreateInstance(ReqType as Type, ParamResults);
            throw new Exception("Unknown type " + ReqType.ToString() + " !");
        }
        /// <summary>
        /// Accepts no arguments, or exactly one that is a TStructure or an IList&lt;object&gt;; any
        /// other shape throws.
        /// </summary>
        public static object Get_CrossSection(object[] ParamResults)
        {
            int Length = ParamResults.Length;
            switch (Length)
            {
                case 0: return new CrossSection.TCrossSection();
                case 1:
                    if (ParamResults[0] is TStructure) return new CrossSection.TCrossSection(ParamResults[0] as TStructure);
                    if (ParamResults[0] is System.Collections.Generic.IList<object>) return new CrossSection.TCrossSection(ParamResults[0] as System.Collections.Generic.IList<object>);
                    throw new Exception("Constructor accepting given parametes was not found.");
                default: throw new Exception("Constructor with " + ParamResults.Length.ToString() + " parameters not found.");
            }
        }
        public static object Get_ConcreteCrossSection(object[] ParamResults)
        {
            int Length = ParamResults.Length;
            switch (Length)
            {
                case 0: return new CrossSection.ConcreteCrossSection.TConcreteCrossSection();
                // The single argument is cast with "as", so a non-TStructure value is passed on as
                // null instead of failing here.
                case 1: return new CrossSection.ConcreteCrossSection.TConcreteCrossSection(ParamResults[0] as TStructure);
                default: throw new Exception("Constructor with " + ParamResults.Length.ToString() + " parameters not found.");
            }
        }
        /// <summary>
        /// One argument is taken as the vector length, e.g. Vector(3) gives TVector(3); any other
        /// count, including zero, passes the values themselves.
        /// </summary>
        public static object Get_Vector(object[] ParamResults)
        {
            if (ParamResults.Length == 1) return new TVector(Convert.ToInt32(ParamResults[0]));
            else return new TVector(ParamResults);
        }
        /// <summary>
        /// Takes the first two arguments as strain "eps" and stress "sig"; fewer than two throws
        /// IndexOutOfRangeException and extra ones are ignored.
        /// </summary>
        public static object Get_MaterialPoint(object[] ParamResults)
        {
            TStructure Result = new TStructure("");
            Result["eps"] = ParamResults[0];
            Result["sig"] = ParamResults[1];
            return Result;
        }
        /// <summary>
        /// Cuts Font's assembly-qualified name at the first comma to keep the assembly part, then
        /// resolves "System.Drawing." + name in that assembly ignoring case; e.g. "bitmap" becomes
        /// System.Drawing.Bitmap. An unknown name yields a null Type, and Activator.CreateInstance
        /// then throws.
        /// </summary>
        public static object Get_Default(string ReqType, object[] ParamResults)
        {
            string TName = typeof(System.Drawing.Font).AssemblyQualifiedName;
            TName = TName.Substring(TName.IndexOf(","));
            return Activator.CreateInstance(Type.GetType("System.Drawing." + ReqType + TName, false, true), ParamResults);
        }
        /// <summary>
        /// The size is treated as points and converted to pixels by 96/72, about 1.333, so 10
        /// becomes 13.33 px. Three argument shapes are handled directly, (name, size), (name, size,
        /// style) and (font, style); others go to Font's own constructors.
        /// </summary>
        public static object Get_Font(object[] ParamResults)
        {
            if (ParamResults.Length == 2 && ParamResults[0] is string && CF.IsNumber(ParamResults[1])) return new System.Drawing.Font((string)ParamResults[0], Convert.ToSingle(ParamResults[1]) * 1.333f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            if (ParamResults.Length == 3 && ParamResults[0] is string && CF.IsNumber(ParamResults[1]) && ParamResults[2] is System.Drawing.FontStyle) return new System.Drawing.Font((string)ParamResults[0], Convert.ToSingle(ParamResults[1]) * 1.333f, (System.Drawing.FontStyle)ParamResults[2], System.Drawing.GraphicsUnit.Pixel);
            if (ParamResults.Length == 2 && ParamResults[0] is System.Drawing.Font && ParamResults[1] is System.Drawing.FontStyle) return new System.Drawing.Font((ParamResults[0] as System.Drawing.Font), (System.Drawing.FontStyle)ParamResults[1]);
            return Activator.CreateInstance(typeof(System.Drawing.Font), ParamResults);
        }

        /// <summary>
        /// Expects eight numbers in order nx, ny, nxy, mx, my, mxy, vx, vy; fewer throw
        /// IndexOutOfRangeException, extra ones are ignored.
        /// </summary>
        public static object Get_Forces2D(object[] ParamResults)
        {
            TStructure Result = new TStructure("");
            Result["nx"] = Convert.ToDouble(ParamResults[0]);
            Result["ny"] = Convert.ToDouble(ParamResults[1]);
            Result["nxy"] = Convert.ToDouble(ParamResults[2]);
            Result["mx"] = Convert.ToDouble(ParamResults[3]);
            Result["my"] = Convert.ToDouble(ParamResults[4]);
            Result["mxy"] = Convert.ToDouble(ParamResults[5]);
            Result["vx"] = Convert.ToDouble(ParamResults[6]);
            Result["vy"] = Convert.ToDouble(ParamResults[7]);

            return Result;
        }
        /// <summary>
        /// Expects six numbers in order N, My, Mz, Mx, Vy, Vz; fewer throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static object Get_Forces1D(object[] ParamResults)
        {
            TStructure Result = new TStructure("");
            Result["N"] = Convert.ToDouble(ParamResults[0]);
            Result["My"] = Convert.ToDouble(ParamResults[1]);
            Result["Mz"] = Convert.ToDouble(ParamResults[2]);
            Result["Mx"] = Convert.ToDouble(ParamResults[3]);
            Result["Vy"] = Convert.ToDouble(ParamResults[4]);
            Result["Vz"] = Convert.ToDouble(ParamResults[5]);

            return Result;
        }
        /// <summary>
        /// No arguments give an unnamed structure and one argument gives its name; two or more are
        /// read as name/value pairs, e.g. ("a", 1, "b", 2) sets a = 1 and b = 2. An odd count of
        /// three or more throws on the last, incomplete pair.
        /// </summary>
        public static object Get_Structure(params object[] ParamResults)
        {
            int Length = ParamResults.Length;
            switch (Length)
            {
                case 0: return new TStructure("");
                case 1: return new TStructure(ParamResults[0].ToString());
                default:
                    TStructure Result = new TStructure("");
                    for (int i = 0; i < ParamResults.Length; i += 2) Result[ParamResults[i].ToString()] = ParamResults[i + 1];
                    return Result;
            }
        }
        /// <summary>
        /// With three arguments the area is derived from diameter D as pi*(D/2)^2, e.g. D = 20
        /// gives about 314.16; with any other count the fourth argument is the area, so fewer than
        /// three, or exactly two, throw IndexOutOfRangeException.
        /// </summary>
        public static object Get_ReinfBar(object[] ParamResults)
        {
            TStructure Result = new TStructure("");
            if (ParamResults.Length == 3)
            {
                Result["X"] = Convert.ToDouble(ParamResults[0]);
                Result["Y"] = Convert.ToDouble(ParamResults[1]);
                Result["D"] = Convert.ToDouble(ParamResults[2]);
                Result["Area"] = Math.PI * Math.Pow(Convert.ToDouble(ParamResults[2]) / 2.0, 2.0);
            }
            else
            {
                Result["X"] = Convert.ToDouble(ParamResults[0]);
                Result["Y"] = Convert.ToDouble(ParamResults[1]);
                Result["D"] = Convert.ToDouble(ParamResults[2]);
                Result["Area"] = Convert.ToDouble(ParamResults[3]);
            }
            return Result;
        }
        /// <summary>
        /// Pairs consecutive arguments into eps/sig points, e.g. (0, 0, 0.002, 20) yields two
        /// points; an odd count throws on the last pair and no arguments give an empty list.
        /// </summary>
        public static object Get_MaterialDiagram(params object[] ParamResults)
        {
            System.Collections.Generic.List<object> Result = new System.Collections.Generic.List<object>();
            for (int i = 0; i < ParamResults.Length; i += 2)
            {
                TStructure P = new TStructure("");
                P["eps"] = ParamResults[i];
                P["sig"] = ParamResults[i + 1];
                Result.Add(P);
            }
            return Result;
        }
    }
}
