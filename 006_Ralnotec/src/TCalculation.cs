/*
 * Holds one calculation document and moves it to and from a versioned binary stream and an XML
 * tree. The document has a header, styles, norm reference settings, layouts, variables, result
 * collections, visual components, images, user functions and classes, and the instruction program.
 * Binary loading reads the parts in the same order SaveToStream writes them, gives parts missing
 * from older versions a default, and rebuilds the visual-component table by walking the program
 * instead of reading it. Compile keeps the assembly together with its raw bytes, so the bytes can
 * be written into the stream and reloaded later. Helper queries walk the operation tree through
 * Visit with callbacks to collect visual components, fonts, referenced calculations and IO access
 * paths.
 */
using EP_ConcreteToolboxLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// Represents in-memory CLC structure.
    /// </summary>
    public class TCalculation : TClass, IDisposable
    {
        public TLayoutList Layouts;
        public TVCCollection VisualComponents;
        public TClassCollection UserClasses;
        public TImageCollection Images;
        public TUserStyles UserStyles;
        public Assembly CompiledAssembly;
        /// <summary>
        /// Raw bytes of the compiled assembly and of its symbols, kept so SaveCompiledAssembly can
        /// write them out; Compile and ReadCompiledAssembly set them together with
        /// CompiledAssembly.
        /// </summary>
        byte[] CompiledAssemblyStream;
        byte[] PDBStream;

        /// <summary>
        /// Lazy cache behind ESAIDsVariables; null means the getter must rebuild it, which Clear
        /// forces.
        /// </summary>
        TVariable[] _ESAIDsVariables;

        public THeader Header { get; set; }
        /// <summary>
        /// If other CLC calls CLC, "IO." is pointing to other CLCs' Calculation environment.
        /// I find here all variables, that should link with ESA model.
        /// </summary>
        public TVariable[] ESAIDsVariables
        {
            get
            {
                // Built on the first read and not refreshed when Variables change later, unless
                // Clear or the setter resets it to null. Example: variables with ESA_ID "Beam.N",
                // "" and "result.M" give only the first, because the prefix test upper-cases the
                // ID before comparing.
                if (_ESAIDsVariables == null)
                {
                    _ESAIDsVariables = Variables.Values.Where(V => V.ESA_ID != "" && !V.ESA_ID.ToUpper().StartsWith("RESULT.")).ToArray();
                }
                return _ESAIDsVariables;
            }
            set { _ESAIDsVariables = value; }
        }
        public TResultPropertyCollection Results { get; set; }
        public TDrawingGroupCollection DrawGroups { get; set; }
        public TResultTableCollection ResultTables { get; set; }
        public TResultGroupCollection ResultGroups { get; set; }
        public TNormRefSettings NormRefSettings = new TNormRefSettings();

        /// <summary>
        /// Creates a new, empty calculation: every part gets a fresh empty collection and the
        /// header gets a placeholder file name.
        /// </summary>
        public TCalculation()
            : base()
        {
            Header = new THeader();
            Header.FileName = "Untitled";
            UserStyles = new TUserStyles();
            Layouts = new TLayoutList();
            DrawGroups = new TDrawingGroupCollection();
            ResultTables = new TResultTableCollection();
            ResultGroups = new TResultGroupCollection();
            VisualComponents = new TVCCollection();
            Images = new TImageCollection();
            Properties = new TPropertyCollection();
            UserFunctions = new TFunctionCollection();
            Program = new TProgram();
            UserClasses = new TClassCollection();
            Results = new TResultPropertyCollection(Variables);
        }

        /// <summary>
        /// Loads calculation from file.
        /// </summary>
        /// <param name="Filename">Path to filename.</param>
        /// <param name="MasterCLC"></param>
        public TCalculation(string Filename, TMasterCLC MasterCLC)
            : base()
        {
            // Only Header and Results are created here; LoadFromStream creates the remaining parts
            // from the file.
            Header = new THeader();
            Header.FileName = Filename;
            Results = new TResultPropertyCollection(Variables);
            TLoadContext LoadContext = new TLoadContext(MasterCLC, this);
            // The file starts with an Int32 format version, the same value SaveToString writes
            // before the body; every version check in LoadFromStream compares against it.
            LoadContext.BR = new BinaryReader(File.OpenRead(Filename));
            LoadContext.Version = LoadContext.BR.ReadInt32();
            LoadFromStream(LoadContext);
            LoadContext.BR.Close();
        }
        /// <summary>
        /// Reads the parts strictly in SaveToStream's write order, and a part absent from an older
        /// version gets an empty default, so the reader stays aligned with the bytes. C# has no
        /// octal literals, so 051002 and 061000 mean 51002 and 61000. A version-61000 file
        /// therefore reads styles and norm references but has no compiled-assembly block.
        /// </summary>
        public void LoadFromStream(TLoadContext LoadContext)
        {
            Header.LoadFromStream(LoadContext.BR, LoadContext.Version);

            if (LoadContext.Version >= 152000)
            {
                ReadCompiledAssembly(LoadContext);
            }
            
            if (LoadContext.Version >= 051002)
            {
                UserStyles = new TUserStyles(LoadContext);
            }
            else
            {
                UserStyles = new TUserStyles();
            }
            if (LoadContext.Version >= 061000)
            {
                NormRefSettings = new TNormRefSettings(LoadContext);
            }
            else
            {
                NormRefSettings = new TNormRefSettings();
            }
            
            Layouts = new TLayoutList(LoadContext);

            Variables.LoadFromStream(LoadContext);
            
            // The test here is a strict greater-than, while Properties uses greater-or-equal: a
            // version-152003 file has Properties but not these three collections.
            if (LoadContext.Version > 152003)
            {
                DrawGroups = new TDrawingGroupCollection(LoadContext.BR, this, LoadContext.Version);
                ResultTables = new TResultTableCollection(LoadContext.BR, this, LoadContext.Version);
                ResultGroups = new TResultGroupCollection(LoadContext.BR, this, LoadContext.Version);
            }
            else
            {
                DrawGroups = new TDrawingGroupCollection();
                ResultTables = new TResultTableCollection();
                ResultGroups = new TResultGroupCollection();
            }

            if (LoadContext.Version >= 152003)
                Properties.LoadFromStream(LoadContext);

            //Macros subsystem: All VC should be connected before program is loaded. It is import due to new macros feature in DF15
            if (VisualComponents == null)
            {
                VisualComponents = new TVCCollection();
            }

            // VisualComponents is not read from the stream; it is filled further down by GetVCList
            // from the program.
            Images = new TImageCollection(LoadContext);
            if (LoadContext.Version >= 042000)
            {
                UserFunctions = new TFunctionCollection(LoadContext);
                UserClasses = new TClassCollection(LoadContext);
            }
            else
            {
                UserFunctions = new TFunctionCollection();
                UserClasses = new TClassCollection();
            }
            // The program is read last, matching Program.IL being written last.
            Program = new TProgram(Loader.LoadOp(LoadContext) as InstructionList);

            // GetVCList must run before BindVisualComponents, because binding resolves Previous_ID
            // against the table that GetVCList fills.
            GetVCList();
            BindVisualComponents();
            
        }
        /// <summary>
        /// The XML form carries no program, user functions or user classes. Each part is found by
        /// element name, so element order does not matter. NormRef and the three result collections
        /// are optional: a missing NormRef resets to defaults, and a missing collection keeps its
        /// current contents.
        /// </summary>
        public void LoadFromXml(XmlElement Node, XmlDocument TransDoc, int FileVersion)
        {
            Header.LoadFromXml(Node["Header"], TransDoc, FileVersion);

            // Styles load before norm references and visual components, because both of those are
            // built with UserStyles.
            UserStyles.LoadFromXML(Node["Styles"]);
            if (Node["NormRef"] != null)
            {
                NormRefSettings = new TNormRefSettings((XmlNode)Node["NormRef"], UserStyles);
            }
            else
            {
                NormRefSettings = new TNormRefSettings();
            }

            Variables.LoadFromXML(Node["Variables"], TransDoc);
            if (Node["DrawingGroups"] != null)
            {
                DrawGroups.LoadFromXML(Node["DrawingGroups"], TransDoc, this);
            }

            if (Node["ResultTables"] != null)
            {
                ResultTables.LoadFromXML(Node["ResultTables"], TransDoc, this);
            }
            
            if (Node["ResultGroups"] != null)
            {
                ResultGroups.LoadFromXML(Node["ResultGroups"], TransDoc, this);
            }
            
            // Unlike the binary path, visual components are read straight from the XML node.
            VisualComponents = new TVCCollection(Node["VisualComponents"], UserStyles);

            BindVisualComponents(); //After all visual components is read, we can link linked visual components together.
            Layouts.LoadFromXML(Node["Layouts"], TransDoc); //Layouts must be loaded after VCs, since Layout constains VC-Positions informations.
            Images.LoadFromXml(Node["Images"], TransDoc, FileVersion); //Images can be loaded anytime as long there are available after all header infos gets loaded.
        }
        /// <summary>
        /// Keeps this calculation on SaveContext.Calculations for the whole save, so anything saved
        /// in between sees it as the innermost calculation. The caller writes the version Int32
        /// before calling this.
        /// </summary>
        public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            //Context.LocalVariables->Calculation to replace pointers to endpoints.
            SaveContext.Calculations.Push(this);

            Header.SaveToStream(BW, SaveContext);
            SaveCompiledAssembly(BW);
            // Refreshed before the styles are written, so the stored font list matches the current
            // styles, norm reference sets and visible visual-component settings.
            UserStyles.FontList = GetFontList();
            UserStyles.SaveToStream(BW, SaveContext);
            NormRefSettings.SaveToStream(BW, SaveContext);
            Layouts.SaveToStream(BW, SaveContext);
            Variables.SaveToStream(BW, SaveContext);
            DrawGroups.SaveToStream(BW, SaveContext);//These are saved within Properties now
            ResultTables.SaveToStream(BW, SaveContext);//These are saved within Properties now, not used anywhere except the legacy reports
            ResultGroups.SaveToStream(BW, SaveContext);//These are saved within Properties now
            Properties.SaveToStream(BW, SaveContext);
            Images.SaveToStream(BW, SaveContext);
            UserFunctions.SaveToStream(BW, SaveContext);
            UserClasses.SaveToStream(BW, SaveContext);
            // Visual components are not written; on load they are recovered from this program.
            Program.IL.SaveToStream(BW,SaveContext);
            
            SaveContext.Calculations.Pop();
        }
        /// <summary>
        /// Writes one "Calculation" element whose children carry the names LoadFromXml looks up.
        /// </summary>
        public void SaveToXml(XmlNode Root, TXMLSaveContext SaveContext)
        {
            XmlNode root = Root.AppendChild(Root.OwnerDocument.CreateElement("Calculation"));
            Header.SaveToXml(root);
            UserStyles.SaveToXml(root);
            NormRefSettings.SaveToXml(root, UserStyles);
            Variables.SaveToXml(root, SaveContext);
            DrawGroups.SaveToXml(root, "DrawingGroups");
            ResultTables.SaveToXml(root, "ResultTables");
            ResultGroups.SaveToXml(root, "ResultGroups");
            Layouts.SaveToXml(root);
            VisualComponents.SaveToXml(root, UserStyles);
            Images.SaveToXml(root);
        }
        /// <summary>
        /// Produces the same bytes as a file (version, then body), Base64-encoded, with references
        /// to other calculations saved as embedded. Flush runs before ToArray so that buffered
        /// bytes reach the MemoryStream.
        /// </summary>
        public string SaveToString()
        {
            using (MemoryStream MS = new MemoryStream())
            {
                using (BinaryWriter BW = new BinaryWriter(MS))
                {
                    BW.Write(Constants.DataFileVersion);
                    SaveToStream(BW, new TSaveContext(eExternCLCReferenceType.Embedded));
                    BW.Flush();
                    return Convert.ToBase64String(MS.ToArray());
                }
            }
        }

        /// <summary>
        /// Use CLCCompiler to compile calculation. If compilation succeded, calculation gets ready for execution/
        /// </summary>
        /// <returns></returns>
        public TCompileResult Compile()
        {
            // On failure the previously compiled assembly and its bytes stay in place.
            TCompileResult Result = CompileHelper.Compile(this);
            if (Result.Succeded == true)
            {
                CompiledAssembly = Result.CompiledAssembly;
                CompiledAssemblyStream = Result.CompiledAssemblyStream;
                PDBStream = Result.PDBStream;
            }

            return Result;
        }
        /// <summary>
        /// Creates an instance of the first type in the assembly, passing this calculation and the
        /// context to its constructor. Throws TNotCompiledException with the file name when nothing
        /// has been compiled or loaded.
        /// </summary>
        public TCompiledCLC GetCompiledCLC(TCompiledContext Context)
        {
            if (CompiledAssembly != null)
            {
                return Activator.CreateInstance(CompiledAssembly.GetTypes()[0], this, Context) as TCompiledCLC;
            }
            else
            {
                throw new TNotCompiledException(Header.FileName);
            }
        }
        /// <summary>
        /// Layout: Int32 assembly length, assembly bytes, Int32 symbol length, symbol bytes; or a
        /// single Int32 0 when there is no compiled form.
        /// </summary>
        private void SaveCompiledAssembly(BinaryWriter BW)
        {
            if (CompiledAssembly != null && CompiledAssemblyStream != null)
            {
                BW.Write(CompiledAssemblyStream.Length);
                BW.Write(CompiledAssemblyStream);
                BW.Write(PDBStream.Length);
                BW.Write(PDBStream);
            }
            else
            {
                BW.Write((int)0);
            }
        }
        /// <summary>
        /// A length of 0 reads nothing more and leaves the compiled fields as they were; otherwise
        /// the assembly is loaded from the bytes together with its symbols.
        /// </summary>
        private void ReadCompiledAssembly(TLoadContext LoadContext)
        {
            int Len = LoadContext.BR.ReadInt32();
            if (Len > 0)
            {
                CompiledAssemblyStream = LoadContext.BR.ReadBytes(Len);
                PDBStream = LoadContext.BR.ReadBytes(LoadContext.BR.ReadInt32());
                CompiledAssembly = System.Reflection.Assembly.Load(CompiledAssemblyStream, PDBStream);
            }
        }

        #region Helpers

        /// <summary>
        /// Empties the parts through Clear, then disposes the header and the variables.
        /// </summary>
        public void Dispose()
        {
            Clear();
            Header.Dispose();
            Variables.Dispose();
        }
        public void Clear()
        {
            this.Header.Clear();
            this.VisualComponents.Clear();
            this.UserClasses.Clear();
            this.Images.Clear();
            this.UserStyles.Clear();
            this.Variables.Clear();
            // Setting null makes the next read of ESAIDsVariables rebuild the list.
            this.ESAIDsVariables = null;
            this.Program = null;
            // Results was built over Variables, so it is refreshed after they are emptied.
            this.Results.Refresh();
            this.DrawGroups.Clear();
            this.ResultTables.Clear();
            this.ResultGroups.Clear();
        }
        

        /// <summary>
        /// Each visual component has six settings slots. A non-empty Previous_ID names another
        /// component in this collection, and the lookup stores that component in Previous. Call
        /// this only after the collection is complete, as both loaders do.
        /// </summary>
        public void BindVisualComponents()
        {
            foreach (VisualComponent VC in VisualComponents.Values)
            {
                for (int FX = 0; FX < 6; FX++)

                    //If VCSet's Previous_ID is "" it mean it could be either "NoBinding" or "None". When specified to non-Empty, it represents Set with LinkCLC binding enable.
                    if (!String.IsNullOrEmpty(VC.Settings[FX].Previous_ID))
                    {
                        VisualComponents.TryGetValue(VC.Settings[FX].Previous_ID, out VC.Settings[FX].Previous);
                    }
            }
        }
        /// <summary>
        /// Walks the base operations and then each user class, so every helper callback below also
        /// sees code inside user classes.
        /// </summary>
        public override void Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            base.Visit(VisitorAction, Parents, Visited, ActionParams);
            foreach (TUserClass C in UserClasses.Values)
            {
                C.Visit(VisitorAction, Parents, Visited, ActionParams);
            }
        }
        /// <summary>
        /// Returns the sorted, distinct IO paths this calculation reads: each ESA-linked variable
        /// as "IO." plus its ESA_ID, and the paths found in the program. AliasVars maps a variable
        /// name to the IO path assigned to it, so later uses of that variable add the full path.
        /// Shortcut paths are then expanded by Header.Member: below 1000 uses the 0D table, below
        /// 2000 the 1D table, otherwise the 2D table.
        /// </summary>
        public IEnumerable<string> GetListOfESAIDs(TMasterCLC MasterCLC)
        {
            List<string> rtrn = new List<string>();
            Dictionary<string, string> AliasVars = new Dictionary<string, string>();

            foreach (TVariable V in this.ESAIDsVariables)
            {
                rtrn.Add("IO." + V.ESA_ID);
            }
            Visit(GetListOfESAIDs, rtrn, AliasVars);
            rtrn = rtrn.Distinct().ToList();

            // Aliases are checked longest first, and one is added only if no collected path starts
            // with it. Max over bools is true when any path matches, and the Count check avoids
            // calling Max on an empty list. Example: with "IO.Beam.Section[0]" collected, the
            // alias "IO.Beam" is dropped.
            foreach (string V in AliasVars.Values.OrderByDescending(V => V.Length)) //Remove the smaller objects from collection, since they are not used
                if (rtrn.Count == 0 || !rtrn.Max(S => S.StartsWith(V)))
                    rtrn.Add(V);

            if ((int)Header.Member < 1000)
                rtrn = rtrn.Select(S => RemoveShortCuts0D(S)).ToList();
            else if ((int)Header.Member < 2000)
                rtrn = rtrn.Select(S => RemoveShortCuts1D(S)).ToList();
            else
                rtrn = rtrn.Select(S => RemoveShortCuts2D(S)).ToList();

            // Expansion can map two shortcuts onto one path, hence the second Distinct.
            return rtrn.Distinct().OrderBy(S => S);
        }
        /// <summary>
        /// Visit callback. ActionParams[0] is the path list and ActionParams[1] the alias map;
        /// Parents holds the ancestors, with the current operation on top. Any exception inside is
        /// swallowed and the walk continues.
        /// </summary>
        private bool GetListOfESAIDs(object Op, TStack<TOperation> Parents, object[] ActionParams)
        {
            try
            {
                if (Op is OE_Calculation) return true; //Search internal calculation only.

                if (Op is TExternCLC) return false; //Every operation under this extern should be expressions not necessery for our purposes.
                if (Op is IOPointer || (Op is CalculationPointer && ((Op as CalculationPointer).TargetName == "IO")))
                {
                    // Climbs from the parent past field accesses and indexers to the first
                    // enclosing operation outside the access chain. Parents[i+1] is then the whole
                    // access, e.g. "IO.Beam.Section[0]". If that operation assigns the access to a
                    // plain variable, the variable becomes an alias of the path instead of the
                    // path being listed.
                    int i = Parents.Count - 2;
                    while (i > 0 && (Parents[i] is GetField || Parents[i] is ArrayPointer)) i--;
                    if (Parents[i] is TAssignment && (Parents[i] as TAssignment).Left is VarPointer)
                    {
                        (ActionParams[1] as Dictionary<string, string>)[((Parents[i] as TAssignment).Left as VarPointer).TargetName] = Parents[i + 1].ToString();
                    }
                    else
                    {
                        (ActionParams[0] as List<string>).Add(Parents[i + 1].ToString());
                    }
                }
                if (Op is VarPointer)
                {
                    Dictionary<string, string> AliasVars = ActionParams[1] as Dictionary<string, string>;
                    string Alias = (Op as VarPointer).TargetName;
                    if (AliasVars.ContainsKey(Alias))//We want to replace variable to his IO assignment, not variable itself.
                    {
                        // Climbs past the access chain built on the variable, stopping at an
                        // indexer whose index is the variable itself, because there it is not the
                        // base. Only when at least one access wraps the variable is the suffix
                        // after its name appended to the alias path. Example: alias X = "IO.Beam"
                        // and "X.Section[0]" give "IO.Beam.Section[0]".
                        int i = Parents.Count - 2;
                        while (i >= 0 && (Parents[i] is GetField || (Parents[i] is ArrayPointer && Op != (Parents[i] as ArrayPointer).Index))) i--;
                        if (i < Parents.Count - 2)
                        {
                            string s1 = Parents[i + 1].ToString();
                            string s2 = Parents[Parents.Count - 1].ToString();
                            (ActionParams[0] as List<string>).Add(AliasVars[Alias] + s1.Substring(s2.Length));

                        }
                    }
                }
                // When the parent expression list starts with an IOPointer, the lambda's variable
                // becomes an alias of that IO expression, so member accesses on it in the lambda
                // body resolve to IO paths.
                if (Op is OE_LambdaExpression && Parents[Parents.Count - 2] is ExpressionList)
                {
                    TSDFExpression exp = (Parents[Parents.Count - 2] as ExpressionList).Expressions[0];
                    if (exp is IOPointer)
                    {
                        (ActionParams[1] as Dictionary<string, string>)[(Op as OE_LambdaExpression).VarPtr.TargetName] = exp.ToString();
                    }
                }
            }
            catch { };

            return true;
        }
        /// <summary>
        /// Replacements run in order on substrings, so a later one can produce text an earlier one
        /// would have matched. In RemoveShortCuts1D, "IO.Material" becomes "IO.CS.Material" after
        /// "IO.CS" has already been expanded, and it stays that way. Example: "IO.Point.X" becomes
        /// "IO.Member0D.Point[0].X".
        /// </summary>
        string RemoveShortCuts0D(string S)
        {
            return S.Replace("IO.Load", "IO.Member0D.Load[0]")
                                      .Replace("IO.MemberData", "IO.Member0D.MemberData")
                                      .Replace("IO.LinkedMembers", "IO.Member0D.LinkedMembers")
                                      .Replace("IO.Point", "IO.Member0D.Point[0]")
                                      .Replace("IO.InternalForces", "IO.Member0D.Point[0].InternalForces[0]");
        }
        /// <summary>
        /// Example: "IO.InternalForces.N" becomes "IO.Beam.Section[0].InternalForces[0].N".
        /// </summary>
        string RemoveShortCuts1D(string S)
        {
            return S.Replace("IO.Load", "IO.Beam.Load[0]")
                    .Replace("IO.MemberData", "IO.Beam.MemberData")
                    .Replace("IO.Section", "IO.Beam.Section[0]")
                    .Replace("IO.CS", "IO.Beam.CrossSection")
                    .Replace("IO.LCS", "IO.Beam.LCS")
                    .Replace("IO.InternalForces", "IO.Beam.Section[0].InternalForces[0]")
                    .Replace("IO.Deformations", "IO.Beam.Section[0].Deformations[0]")
                    .Replace("IO.Material", "IO.CS.Material")
                    .Replace("IO.Concrete", "IO.CS.Material")
                    .Replace("IO.CONCRETE", "IO.CS.Material")
                    .Replace("IO.Reinf", "IO.Beam.Reinforcement")
                    .Replace("IO.REINF", "IO.Beam.Reinforcement");
        }
        /// <summary>
        /// Same scheme for 2D members, where internal forces and deformations sit under Place[0]
        /// rather than Section[0].
        /// </summary>
        string RemoveShortCuts2D(string S)
        {
            return S.Replace("IO.Load", "IO.Member2D.Load[0]")
                    .Replace("IO.MemberData", "IO.Member2D.MemberData")
                    .Replace("IO.Point", "IO.Member2D.Point[0]")
                    .Replace("IO.LCS", "IO.Member2D.LCS")
                    .Replace("IO.InternalForces", "IO.Member2D.Place[0].InternalForces[0]")
                    .Replace("IO.Deformations", "IO.Member2D.Place[0].Deformations[0]")
                    .Replace("IO.Reinf", "IO.Member2D.Reinforcement")
                    .Replace("IO.REINF", "IO.Member2D.Reinforcement");
        }
        /// <summary>
        /// Fills VisualComponents from every VisualComponent operation, keyed by VC_ID; a repeated
        /// ID keeps the last one visited, and existing entries are not removed.
        /// </summary>
        public void GetVCList()
        {
            this.Visit(GetVCList, new object[] { VisualComponents });
        }
        private bool GetVCList(object Op, TStack<TOperation> Parents, object[] ActionParams)
        {
            if (Op is VisualComponent)
            {
                VisualComponent VC = Op as VisualComponent;
                (ActionParams[0] as TVCCollection)[VC.VC_ID] = VC;
            }
            return Op is Instruction;
        }
        /// <summary>
        /// Gathers fonts from every style, every norm reference set and the visible settings of
        /// each visual component in the program. Duplicates are removed with Font's own equality.
        /// SaveToStream stores the result in UserStyles.FontList.
        /// </summary>
        public List<Font> GetFontList()
        {
            List<Font> rtrn = new List<Font>();
            foreach (TStyle S in UserStyles.Values)
            {
                rtrn.Add(S.Font1);
                rtrn.Add(S.Font2);
            }
            foreach (TVCSet Set in NormRefSettings)
            {
                rtrn.Add(Set.Style.Font1);
                rtrn.Add(Set.Style.Font2);
            }
            Visit(GetFontList, rtrn);
            return rtrn.Distinct().ToList();
        }
        private bool GetFontList(object Op, TStack<TOperation> Parents, object[] ActionParams)
        {
            if (Op is VisualComponent)
            {
                VisualComponent VC = Op as VisualComponent;
                List<Font> FontList = ActionParams[0] as List<Font>;
                foreach (TVCSet Set in VC.Settings)
                {
                    if (Set.Visible == true)
                    {
                        FontList.Add(Set.Style.Font1);
                        FontList.Add(Set.Style.Font2);
                    }
                }
            }
            return Op is Instruction;
        }
        /// <summary>
        /// ActionParams carries IncludeNested, the found list and the not-found list. Each
        /// OE_Calculation that resolves to a TExternCLC adds that calculation's ParentCalc, and one
        /// that does not adds its path to NotFound. Without IncludeNested the callback returns
        /// false at OE_Calculation and TExternCLC nodes, so only direct references are listed.
        /// </summary>
        public void GetExternCLCs(out List<TCalculation> ExternCLCs, out List<string> NotFound, bool IncludeNested)
        {
            ExternCLCs = new List<TCalculation>();
            NotFound = new List<string>();
            Visit(GetExternCLCs, new object[] { IncludeNested, ExternCLCs, NotFound });
            ExternCLCs = ExternCLCs.Distinct().ToList();
            NotFound = NotFound.Distinct().ToList();
        }
        private bool GetExternCLCs(object Op, TStack<TOperation> Parents, object[] ActionParams)
        {
            if (Op is OE_Calculation)
            {
                TExternCLC ExternCLC = (Op as OE_Calculation).GetResult(null) as TExternCLC;

                if (ExternCLC != null)
                {
                    (ActionParams[1] as List<TCalculation>).Add(ExternCLC.ParentCalc);
                }
                else
                {
                    (ActionParams[2] as List<string>).Add((Op as OE_Calculation).GetPath());
                }
            }
            return (bool)ActionParams[0] || (!(Op is OE_Calculation) && !(Op is TExternCLC));
        }

        /// <summary>
        /// Joins each layout's name in the requested language with "|", e.g. "Main|Detail"; the
        /// language index comes from the header.
        /// </summary>
        public string GetLayoutNames(string LangCode)
        {
            int LangIndex=Header.GetLanguageIndex(LangCode);
            return String.Join("|", (from L in Layouts select L.Name[LangIndex]).ToArray());
        }
        public override string ToString()
        {
            return "TCalculation (" + this.Header.FileName + ")";
        }
        #endregion
    }
}
