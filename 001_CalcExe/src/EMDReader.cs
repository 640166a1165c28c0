/*
 * Parses the indented EMD text format, and an XML variant, into nested TStructure trees, and
 * merges such trees into a cache. EMD parsing shares one TEMDReaderContext cursor. ReadStruct
 * reads a line with ReadLine, then reads each deeper-indented line after it as a child. While it
 * does so, the context's Parent stack holds the open structures, so plain property lines attach to
 * the innermost one. ReadValue turns raw values into strings, doubles, enum codes, library
 * structures or TReference objects, and for references it can move a member from the cache into
 * the owning member.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

using Ralnotec;
using System.Collections.Concurrent;





namespace CalcExe
{
    public static class EMDReader
    {
         public static string Member0DTag = "Member0D.";
         public static string SupportTag = "Support.";
         public static string Member1DTag = "Beam.";
         public static string Tendon1DTag = "Tendon.";
         public static string Member2DTag = "Member2D.";

        /// <summary>
        /// Shared by every double parse here: sign, decimal point and exponent are accepted, but
        /// thousands separators and surrounding whitespace are not, so "1,000" stays a string.
        /// </summary>
        private static NumberStyles NumberStyle = NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent;





        /// <summary>
        /// Merges Source into Target in place. Keys missing from Target take Source's value as is,
        /// structures merge recursively and lists merge element by element. Where Target already
        /// holds a value that is neither a structure nor a list, Target's value is kept and
        /// Source's is dropped.
        /// </summary>
        public static void MergeChilds(IStructure Target, TStructure Source)
        {
            foreach (KeyValuePair<string, object> de in Source)
            {
                if (Target.ContainsKey(de.Key))
                {
                    if (Target[de.Key] is TStructure)
                    {
                        MergeChilds(Target[de.Key] as TStructure, Source[de.Key] as TStructure);
                    }
                    if (Target[de.Key] is System.Collections.IList)
                    {
                        System.Collections.IList Arr1 = Target[de.Key] as System.Collections.IList;
                        System.Collections.IList Arr2 = Source[de.Key] as System.Collections.IList;

                        // A one-element list in Target receives a single structure from Source by
                        // merging it into that element.
                        if (Arr1.Count == 1 && Arr2 == null)
                        {
                            // Asi se jedna o jednoprvkove pole...
                            if (Source[de.Key] == null) throw new Exception("Merging error! Arrays are not the same length: " + de.Key + " !");
                            MergeChilds(Arr1[0] as TStructure, Source[de.Key] as TStructure);
                        }
                        else
                        {
                            // Otherwise both must be lists of equal length; element i of Source
                            // merges into element i of Target.
                            if (Arr1.Count != Arr2.Count) throw new Exception("Merging error! Arrays are not the same length: " + de.Key + " !");
                            for (int i = 0; i < Arr2.Count; i++)
                            {
                                MergeChilds(Arr1[i] as TStructure, Arr2[i] as TStructure);
                            }
                        }
                    }
                }
                else
                {
                    Target[de.Key] = Source[de.Key];
                }
            }
        }

        /// <summary>
        /// Stores each top-level library structure in Target under the string form of its "ID"
        /// entry, so a later duplicate ID replaces an earlier item. With no member passed,
        /// references in library items are linked to no member. Any exception ends reading and is
        /// recorded and traced instead of thrown; items stored before it remain.
        /// </summary>
        public static void LoadLibrary(TDataCache DataCache, string Data, ConcurrentDictionary<string, TStructure> Target)
        {
            try
            {
                TEMDReaderContext Context = new TEMDReaderContext(DataCache, null, Data);
                while (Context.Indend() >= 0)
                {

                    TStructure NewLibraryItem = ReadStruct(Context);
                    Target[NewLibraryItem["ID"].ToString()] = NewLibraryItem;
                }
            }
            catch (Exception Ex)
            {
                Program.ExceptionAdd(Ex);
                Trace.TraceError(Ex.Message);
            }
        }





        /// <summary>
        /// Member, when given, owns the data and collects the references found in it (see
        /// ReadValue); the returned root has an empty name and holds the top-level structures.
        /// </summary>
        public static TStructure ReadData(TDataCache DataCache, TMember Member, string Data)
        {
            TEMDReaderContext Context = new TEMDReaderContext(DataCache, Member, Data);

            TStructure Result = new TStructure("");

            while (Context.Indend() >= 0)
            {

                TStructure T = ReadStruct(Context);
                if (T != null) Result.AddChild(T);
            }
            return Result;
        }





        /// <summary>
        /// Attributes become entries of a structure named after their element, and element text
        /// becomes an entry of the parent; ParseValue turns numeric or boolean text into doubles.
        /// </summary>
        public static TStructure ReadDataXML(TDataCache DataCache, TMember Member, string Data)
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver keeps the parser from loading external DTDs or entities.
            doc.XmlResolver = null;

            doc.LoadXml(Data);

            TStructure S = new TStructure("");
            foreach (XmlNode Node in doc.ChildNodes)
            {
                if (Node.NodeType == XmlNodeType.XmlDeclaration) continue;     // skip XmlDeclaration node (version ...)
                if (Node.NodeType == XmlNodeType.Text)
                {
                    S.Add(Node.Name, ParseValue(Node.Value));
                    continue;
                }
                ReadStructXml(Node, S);
            }
            return S;
        }





        /// <summary>
        /// Attributes go into a new structure S named after the node, text children are added to
        /// Parrent under the node's name, and other children recurse into S; S is attached only if
        /// it gained entries. Example: &lt;Width&gt;5&lt;/Width&gt; adds Width = 5.0 to Parrent and
        /// no child, while &lt;Sec H="2"/&gt; adds child Sec with H = 2.0.
        /// </summary>
        private static void ReadStructXml(XmlNode node, TStructure Parrent)
        {
            // Only nodes with an empty attribute list, no children and no value are skipped; nodes
            // whose Attributes is null do not pass the first test and are processed.
            if (node.Attributes?.Count == 0 && !node.HasChildNodes && (node.Value == null || node.Value.Length == 0)) return;

            TStructure S = new TStructure(node.Name);
            if (node.Value != null && node.Value.Length > 0) Parrent.Add(node.Name, node.Value);

            if (node.Attributes != null)
            {
                foreach (XmlAttribute At in node.Attributes)
                {
                    S.Add(At.Name, ParseValue(At.Value));
                }
            }
            if (node.ChildNodes != null)
            {
                foreach (XmlNode n in node.ChildNodes)
                {
                    if (n.NodeType == XmlNodeType.Text)
                    {
                        Parrent.Add(node.Name, ParseValue(n.Value));
                        continue;
                    }
                    ReadStructXml(n, S);
                }
            }

            if (S.Count > 0) Parrent.AddChild(S);
        }


        /// <summary>
        /// Integers, numbers in NumberStyle and booleans all come back as doubles (true gives 1.0,
        /// false 0.0); other text is returned unchanged.
        /// </summary>
        private static object ParseValue(string Value)
        {
            Int32 i;
            if (Int32.TryParse(Value, out i)) return Convert.ToDouble(i, CultureInfo.InvariantCulture);

            Double Dbl;
            if (Double.TryParse(Value, NumberStyle, CultureInfo.InvariantCulture, out Dbl)) return Dbl;

            Boolean B;
            if (Boolean.TryParse(Value, out B)) return Convert.ToDouble(B, CultureInfo.InvariantCulture);

            return Value;
        }


        /// <summary>
        /// The line's structure is pushed on Context.Parent while its deeper lines are read as
        /// children, so property lines among them attach to it. Example: indents 1, 2, 2, 1 give
        /// the first line two children and return before the second indent-1 line.
        /// </summary>
        private static TStructure ReadStruct(TEMDReaderContext Context)
        {
            int Indend = Context.Indend();
            if (Indend < 0)
            {
                // With Position past the end, every later Indend call returns -1, so all enclosing
                // loops stop.
                Context.Position = int.MaxValue;
                return null;
            }

            TStructure Result = ReadLine(Context);
            if (Result != null)
                Context.Parent.Push(Result);

            // Indend is taken again after each child has advanced Position, so the loop stops at
            // the first line that is not deeper.
            while (Context.Indend() > Indend)
            {
                TStructure Sub = ReadStruct(Context);
                if (Sub != null) Result.AddChild(Sub);
            }
            if (Result != null) Context.Parent.Pop();

            return Result;
        }



        /// <summary>
        /// The key runs from the first ':' to the next space, and the character after that space
        /// picks the form: ')' gives a structure with only a name, ':' a structure of key/value
        /// pairs, and anything else a property added to the top of Context.Parent, with null
        /// returned.
        /// </summary>
        private static TStructure ReadLine(TEMDReaderContext Context)
        {
            //1:64 EMD_Object_Library
            //1:# GROUP(MODIFIABLE)
            //2:# ID = Main_DW_Cl35_75x75_U8

            // READ INDEX KEY... 
            while (Context.CurrChar != ':') Context.Position++;
            int Pos1 = Context.Position + 1;
            //2:GROUP(MODIFIABLE)
            //2: ID = Main_DW_Cl35_75x75_U8

            while (Context.CurrChar != ' ') Context.Position++;
            Context.Key = Context.Data.Substring(Pos1, Context.Position - Pos1);



            // Compact form such as "1:Name )": Position is left on the ')'.
            if (Context.Data[Context.Position + 1] == ')')
            {
                Context.Position++;
                TStructure CompactEndStruct = new TStructure(Context.Key);
                return CompactEndStruct;
            }

            if (Context.Data[Context.Position + 1] != ':')
            {
                AddPropertyToParent(Context);
                return null;
            }
            return ReadGeneralLine(Context);



        }



        /// <summary>
        /// Scans to the closing ')', jumping over quoted text so a ')' inside quotes does not end
        /// the value; the value stops one character before the ')'. ReadValue runs first because it
        /// may strip a '&amp;' or '@' from Context.Key, and AddChild stores the stripped key.
        /// </summary>
        private static void AddPropertyToParent(TEMDReaderContext Context)
        {
            int Pos = Context.Position + 1;
            while (Context.CurrChar != ')')
            {
                Context.Position++;
                if (Context.CurrChar == '"')
                {
                    while (Context.Data[++Context.Position] != '"') ;
                }
            }
            //1: LibItemList(
            //   "Zakl_list_pasky.emd"
            //   "ZElem_120.emd"
            //)

            object Value = ReadValue(Context, Context.Data.Substring(Pos, Context.Position - Pos - 1));

            Context.Parent.Peek().AddChild(Context.Key, Value);
        }


        /// <summary>
        /// Reads "name :key value :key value )". Ind1 marks the current key and Pos0 its value;
        /// each ':' or ')' closes a pair, dropping the space after the key and before the
        /// separator. Example: 1:Obj :ID 5 :Name "x" ) gives Obj with ID = 5.0 and Name = x, and
        /// Position ends just past the ')'.
        /// </summary>
        private static TStructure ReadGeneralLine(TEMDReaderContext Context)
        {
            TStructure Result = new TStructure(Context.Key);
            Context.Position += 2;
            object Value;

            // Nacti key
            int Ind1 = Context.Position;
            while (Context.CurrChar != ' ') Context.Position++;
            int Pos0 = Context.Position + 1;

            do
            {
                switch (Context.CurrChar)
                {
                    // A quoted value is jumped over to the first quote followed by " :" or " )",
                    // so separators inside the string do not split it.
                    case '"':
                        // nasleduje string...
                        int Ind2 = Context.Data.IndexOf("\" :", Context.Position + 1);
                        int Ind3 = Context.Data.IndexOf("\" )", Context.Position + 1);
                        if (Ind2 == -1) { Context.Position = Ind3; break; }
                        if (Ind3 == -1) { Context.Position = Ind2; break; }
                        Context.Position = Math.Min(Ind2, Ind3);
                        break;
                    case ')':
                        Context.Key = Context.Data.Substring(Ind1, Pos0 - Ind1 - 1);
                        Value = ReadValue(Context, Context.Data.Substring(Pos0, Context.Position - Pos0 - 1));
                        // Context.Key is read after ReadValue, which may have removed a leading
                        // '&' or '@'.
                        Result[Context.Key] = Value;
                        Context.Position++;
                        return Result;
                    case ':':
                        Context.Key = Context.Data.Substring(Ind1, Pos0 - Ind1 - 1);
                        Value = ReadValue(Context, Context.Data.Substring(Pos0, Context.Position - Pos0 - 1));
                        Result[Context.Key] = Value;

                        // Nacti NEXT key
                        Ind1 = Context.Position + 1;
                        while (Context.CurrChar != ' ') Context.Position++;
                        Pos0 = Context.Position + 1;
                        break;
                }
                Context.Position++;
            }
            while (true);
        }




        public static string GetLinkedMemberID(string Value)
        {
            int NotNeed;
            return GetLinkedMemberID(Value, out NotNeed);
        }
        /// <summary>
        /// Cuts a reference path at its second '.', or at its third when a '_' comes before the
        /// second, since the part after '_' carries its own dotted ID. Example: Beam.B1.Length
        /// gives Beam.B1, and Beam.B1_Member2D.S1.Area gives Beam.B1_Member2D.S1; with no cut point
        /// the value is returned whole.
        /// </summary>
        public static string GetLinkedMemberID(string Value, out int SecondDotPos)
        {
            SecondDotPos = Value.IndexOf('.', Value.IndexOf('.') + 1);

            int ReferenceTagPos = Value.IndexOf('_');
            if (ReferenceTagPos > 0 && SecondDotPos > ReferenceTagPos)
            {
                SecondDotPos = Value.IndexOf('.', SecondDotPos + 1);
            }
            return SecondDotPos <= 0 ? Value : Value.Substring(0, SecondDotPos);
        }



        /// <summary>
        /// Drops any '_' suffix: Beam.B1_Member2D.S1.Area gives Beam.B1.
        /// </summary>
        public static string GetLinkedMemberIDWithoutParrent(string Value)
        {
            int NotNeed;
            string H = GetLinkedMemberID(Value, out NotNeed);

            int ReferenceTagPos = H.IndexOf('_');
            H = ReferenceTagPos == -1 ? H : H.Substring(0, ReferenceTagPos);
            return H;
        }
        /// <summary>
        /// Appends "_" + Parrent unless Parrent is empty, equals the ID or already occurs in it:
        /// Beam.B1.Length with Member2D.S1 gives Beam.B1_Member2D.S1.
        /// </summary>
        public static string GetLinkedMemberIDWithParrent(string Value, string Parrent)
        {
            int NotNeed;
            string H = GetLinkedMemberID(Value, out NotNeed);
            if (Parrent?.Length > 0 && H != Parrent && !H.Contains(Parrent)) H +=  "_" + Parrent;
            return H;
        }





        /// <summary>
        /// A leading '&amp;' in Context.Key makes a TReference and a leading '@' fetches a library
        /// structure, and both prefixes are removed from Context.Key for the caller. Otherwise a
        /// value starting with 'e' is an enum name and a quoted value loses its quotes; anything
        /// else becomes a double if it parses, else stays raw text.
        /// </summary>
        internal static object ReadValue(TEMDReaderContext Context, string Value)
        {
            switch (Context.Key[0])
            {
                // Znak pro Referenci
                case '&':
                    Context.Key = Context.Key.Substring(1);

                    TReference Ref = new TReference(Context.DataCache, Value);
                    // When the owner first references another member, a cache member stored under
                    // the ID with the owner appended is taken out of DataCache.Members, renamed to
                    // its plain ID and kept in the owner's RefMembers.
                    if (Context.Member != null && Ref.MemberName != Context.Member.Key)
                    {
                        Ref.ParrentMemberName = Context.Member.Key;

                        if (!Context.Member.RefMembers.ContainsKey(Ref.MemberName))
                        {
                            // Pokud na dane misto nejsme jiz entitku refnuli...
                            string Key = GetLinkedMemberIDWithParrent(Ref.MemberName, Ref.ParrentMemberName);
                            TMember M;
                            if (Context.DataCache.Members.TryRemove(Key, out M))
                            {
                                M.Key = GetLinkedMemberIDWithoutParrent(Ref.MemberName);
                                Context.Member.RefMembers[Ref.MemberName] = M;
                            }
                        }
                    }
                    // Recorded for every reference when a member owns the data, self-references included.
                    Context.Member?.ReferencedMembers.Add(Ref.MemberName);
                    return Ref;
                case '%':
                    throw new Exception("Sign '%' is no longer allowed in EMD key!");

                // Znak pro prepis z Knihovny
                case '@':
                    Context.Key = Context.Key.Substring(1);
                    TStructure Stru;
                    // The stored library structure itself is returned, so library files must be
                    // loaded before data that uses them.
                    if (Context.DataCache.LibraryItems.TryGetValue(Value, out Stru)) return Stru;
                    throw new Exception("Not defined library item '" + Context.Key + "' with ID = " + Value + " !");

                default:
                break;
            }



            if (Value[0] == 'e') return ParseEnum(Value);

            if (Value[0] == '"') return Value.Substring(1, Value.Length - 2);

            double Dbl = double.NaN;
            if (double.TryParse(Value, NumberStyle, CultureInfo.InvariantCulture, out Dbl)) return Dbl;

            return Value;
        }


        /// <summary>
        /// Tries the whole value as an eFormCodes name, then without its first character as an
        /// eMaterial name; throws if neither matches.
        /// </summary>
        private static int ParseEnum(string Value)
        {
            eFormCodes FC;
            if (Enum.TryParse<eFormCodes>(Value, out FC)) return (int)FC;
            eMaterial M;
            if (Enum.TryParse<eMaterial>(Value.Substring(1), out M)) return (int)M;

            throw new Exception("Unable to parse enum: Value = " + Value);
        }
    }





    /// <summary>
    /// Cursor shared by the reading methods for one text: Position indexes Data, Key holds the last
    /// key read and Parent stacks the open structures.
    /// </summary>
    public class TEMDReaderContext
    {
        public TDataCache DataCache;
        public TMember Member;

        public Stack<TStructure> Parent;
        public string Data;

        public int Position;
        public string Key;

        #region Helpers

        public char CurrChar { get { return Data[Position]; } }
        public string Data_Rest { get { return Data.Substring(Position); } }
        public string Data_Prev { get { return Data.Substring(0, Position); } }

        #endregion







        public TEMDReaderContext(TDataCache _DataCache, TMember _Member, string _Data)
        {
            this.DataCache = _DataCache;
            this.Member = _Member;

            Parent = new Stack<TStructure>();

            Data = _Data;
            Position = 0;
            Key = "";
        }





        /// <summary>
        /// From Position, skips to the first space or '(' and counts the spaces after it. Returns 0
        /// at the start of the data and -1 when the scan reaches the end.
        /// </summary>
        public int Indend()
        {
            if (Position == 0) return 0;




            // Najdi zacatek dat...
            int D = Position;
            while (D < Data.Length && Data[D] != ' ' && Data[D] != '(') D++;



            // Spocitej pocet zacinajicich mezer a vrat pocet odsazeni od zacatku radku
            int Count = 0;
            while (D < Data.Length && Data[D] == ' ') { Count++; D++; }

            // Pokud uz nejsou mezery, najdi dalsi neprazdny radek...
            if (D >= Data.Length) return -1; // Wrong line, value is not found!! Next line
            return Count;
        }
    }
}
