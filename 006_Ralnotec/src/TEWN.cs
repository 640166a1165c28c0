/*
 * Records the errors, warnings and notes raised during a calculation and turns them into text,
 * output objects or tables. Each TraceEWN or TraceRectEWN call appends a TEWN_RunTimeItem, tagged
 * with the current source file, to the EWN list. It may then return a display object built from
 * the item's localized description and solution. The first letter of an item's code sets its kind
 * ('E', 'W' or 'N'), which drives the filtered lists, HasErrors and GetType. Texts are fetched in
 * the context's language at the moment of each call, so results follow the Context as it is then.
 */
using Ralnotec.Strings;
using Ralnotec.Table;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Ralnotec
{
    public class TEWN
    {
        //==========================================================================================
        //CONTEXT
        //==========================================================================================
        private IContext Context;
        /// <summary>
        /// Recomputed on each access from the context; each new item stores the value current at
        /// trace time, and CalcExeEWN later cuts the folder prefix back off by its length.
        /// </summary>
        private string SourceFile { get { return Constants.EWNFilesFolder + Context.GetEWNSource; } }

        /// <summary>
        /// Items in the order they were traced; the table methods index into it by position, and
        /// only Clear removes entries.
        /// </summary>
        public List<TEWN_RunTimeItem> EWN = new List<TEWN_RunTimeItem>();
        //==========================================================================================
        //CONSTRUCTOR
        //==========================================================================================
        public TEWN(IContext _Context)
        {
            Context = _Context;
        }

        //==========================================================================================
        //PROPERTIES
        //==========================================================================================
        public bool HasErrors { get { return EWN.Where(I => I.Code[0] == 'E').Count() > 0; } }

        /// <summary>
        /// Each of these lists is a new snapshot filtered by the code's first letter, so adding to
        /// it does not change EWN.
        /// </summary>
        public List<TEWN_RunTimeItem> Errors
        {
            get { return EWN.Where(I => I.Code[0] == 'E').ToList(); }
        }
        public List<TEWN_RunTimeItem> Warnings
        {
            get { return EWN.Where(I => I.Code[0] == 'W').ToList(); }
        }
        public List<TEWN_RunTimeItem> Notes
        {
            get { return EWN.Where(I => I.Code[0] == 'N').ToList(); }
        }

        /// <summary>
        /// One entry per item, 'source|completecode', joined by ';', where source is the stored
        /// path minus the folder prefix: two items give 'srcA|codeA;srcB|codeB', and an empty list
        /// gives an empty string.
        /// </summary>
        public string CalcExeEWN
        {
            get { return string.Join(";", EWN.Select(R => R.SourceFile.Substring(Constants.EWNFilesFolder.Length) + "|" + R.CompleteCode)); }
        }
        /// <summary>
        /// Each item becomes 'code: description solution'; joining with a line break plus two
        /// spaces puts every item after the first on its own indented line.
        /// </summary>
        public string CalcExeReport
        {
            get { return string.Join("\r\n  ", EWN.Select(R => R.Code + ": " + R.GetDescription(Context.LangCode) + " " + R.GetSolution(Context.LangCode))); }
        }

        //==========================================================================================
        //METHODS
        //==========================================================================================
        internal void Clear()
        {
            // After this HasErrors is false and later tables number items from 0 again.
            EWN.Clear();
        }

        /// <summary>
        /// The overloads without a width return plain command output; the two shortest forms pass
        /// false for both print flags, so they only record the item and return null.
        /// </summary>
        public object TraceEWN(string Code)
        {
            return TraceEWN(Code, false, false, null);
        }
        public object TraceEWN(string Code, string Param)
        {
            return TraceEWN(Code, false, false, Param);
        }
        public object TraceEWN(string Code, bool PrintDescription, bool PrintSolution)
        {
            return TraceEWN(Code, PrintDescription, PrintSolution, null);
        }
        /// <summary>
        /// Description and solution are joined by an HTML line break here, unlike the single space
        /// used on the width-based path.
        /// </summary>
        public object TraceEWN(string Code, bool PrintDescription, bool PrintSolution, string Param)
        {
            // A single parameter is wrapped into a one-element array; with no parameter the item
            // gets null.
            string[] _Params = Param != null ? new string[] { Param } : null;
            TEWN_RunTimeItem _NewItem = new TEWN_RunTimeItem(SourceFile, Code, _Params);
            // The item is appended before any message is built, so it reaches EWN whatever the
            // return value turns out to be.
            EWN.Add(_NewItem);

            string _Message = GetMessage(_NewItem, PrintDescription, PrintSolution, "<BR>");

            // GetMessage gives null when both print flags are false, so the caller gets null
            // rather than an empty output object.
            if (!string.IsNullOrEmpty(_Message))
                return new TCommandOutput(_Message); //FOR VISUAL INTERPRETER
            else
                return null;
        }

        /// <summary>
        /// These width-taking TraceEWN overloads go through the shared rectangle path with DrawRect
        /// false; the short forms print type, description and solution.
        /// </summary>
        public object TraceEWN(string Code, double Width)
        {
            return TraceRectEWN(Code, false, true, true, true, Width, null);
        }
        public object TraceEWN(string Code, double Width, string Param)
        {
            return TraceRectEWN(Code, false, true, true, true, Width, Param);
        }
        public object TraceEWN(string Code, bool PrintType, bool PrintDescription, bool PrintSolution, double Width)
        {
            return TraceRectEWN(Code, false, PrintType, PrintDescription, PrintSolution, Width, null);
        }
        public object TraceEWN(string Code, bool PrintType, bool PrintDescription, bool PrintSolution, double Width, string Param)
        {
            return TraceRectEWN(Code, false, PrintType, PrintDescription, PrintSolution, Width, Param);
        }

        /// <summary>
        /// Same as the width overloads above but with DrawRect true, which is passed on to
        /// TEWNOutput.
        /// </summary>
        public object TraceRectEWN(string Code, double Width)
        {
            return TraceRectEWN(Code, true, true, true, true, Width, null);
        }
        public object TraceRectEWN(string Code, double Width, string Param)
        {
            return TraceRectEWN(Code, true, true, true, true, Width, Param);
        }
        public object TraceRectEWN(string Code, bool PrintType, bool PrintDescription, bool PrintSolution, double Width)
        {
            return TraceRectEWN(Code, true, PrintType, PrintDescription, PrintSolution, Width, null);
        }
        public object TraceRectEWN(string Code, bool PrintType, bool PrintDescription, bool PrintSolution, double Width, string Param)
        {
            return TraceRectEWN(Code, true, PrintType, PrintDescription, PrintSolution, Width, Param);
        }
        
        /// <summary>
        /// The type prefix is added outside GetMessage, so with PrintType true and both other flags
        /// false the message is just the type word plus ': ', and an output object is still
        /// returned.
        /// </summary>
        private object TraceRectEWN(string Code, bool DrawRect, bool PrintType, bool PrintDescription, bool PrintSolution, double Width, string Param)
        {
            string[] _Params = Param != null ? new string[] { Param } : null;
            TEWN_RunTimeItem _NewItem = new TEWN_RunTimeItem(SourceFile, Code, _Params);
            EWN.Add(_NewItem);

            string _Message = (PrintType ? this.GetType(Code) + ": " : "") + GetMessage(_NewItem, PrintDescription, PrintSolution, " ");

            if (!string.IsNullOrEmpty(_Message))
                return new TEWNOutput(_Message, Width, DrawRect); //FOR VISUAL INTERPRETER
            else
                return null;
        }
        
        /// <summary>
        /// This overload takes a code and is distinct from object.GetType(); it returns the
        /// localized word for the kind. Empty codes and first letters other than 'E', 'W' or 'N'
        /// throw, so a table with the type column throws on such an item too.
        /// </summary>
        public string GetType(string Code)
        {
            if (string.IsNullOrEmpty(Code))
                throw new Exception("Empty EWN code!");

            switch (Code[0])
            {
                case 'E':
                    return Messages.ResourceManager.GetString("Error", CF.GetCulture_Win(Context.LangCode));
                case 'W':
                    return Messages.ResourceManager.GetString("Warning", CF.GetCulture_Win(Context.LangCode));
                case 'N':
                    return Messages.ResourceManager.GetString("Note", CF.GetCulture_Win(Context.LangCode));
                default: 
                    throw new Exception("Incorrect EWN code. First letter of the code must be 'E', 'W' or 'N'.");
            }
        }

        public string GetDescription(string Code)
        {
            return GetDescription(Code, Context.LangCode);
        }
        public string GetDescription(string Code, string LangCode)
        {
            // Looks the text up in the list for the current source file, not the file stored on
            // any item, with no parameters to fill in.
            return EWN_ListCollection.GetList(SourceFile).GetDescription(Code, LangCode, null);
        }
        public string GetSolution(string Code)
        {
            return GetSolution(Code, Context.LangCode);
        }
        public string GetSolution(string Code, string LangCode)
        {
            return EWN_ListCollection.GetList(SourceFile).GetSolution(Code, LangCode, null);
        }



        //==========================================================================================
        //TABLE
        //==========================================================================================
        public TTable DrawTable()
        {
            // DrawTable overloads are aliases of the matching GetTable calls; on an empty list the
            // full range is From 0, To -1, the loop never runs and only the header row is built.
            return GetTable(0, EWN.Count - 1);
        }
        public TTable DrawTable(int Count)
        {
            // Takes the last Count items: with 10 items and Count 3 the range is 7 to 9.
            return GetTable(EWN.Count - Count, EWN.Count - 1);
        }
        public TTable DrawTable(int From, int To)
        {
            return GetTable(From, To);
        }

        public TTable DrawTable(bool PrintNum, bool PrintTyp, bool PrintDes, bool PrintSol)
        {
            return GetTable(0, EWN.Count - 1, PrintNum, PrintTyp, PrintDes, PrintSol);
        }
        public TTable DrawTable(int From, int To, bool PrintNum, bool PrintTyp, bool PrintDes, bool PrintSol)
        {
            return GetTable(From, To, PrintNum, PrintTyp, PrintDes, PrintSol);
        }

        public TTable GetTable()
        {
            return GetTable(0, EWN.Count - 1);
        }
        public TTable GetTable(int Count)
        {
            return GetTable(EWN.Count - Count, EWN.Count - 1);
        }
        public TTable GetTable(int From, int To)
        {
            return GetTable(From, To, true, true, true, true);
        }
        public TTable GetTable(bool PrintNum, bool PrintTyp, bool PrintDes, bool PrintSol)
        {
            return GetTable(0, EWN.Count - 1, PrintNum, PrintTyp, PrintDes, PrintSol);
        }
        /// <summary>
        /// Builds a table with a bold header in row 0 and one row per item from From to To, both
        /// inclusive.
        /// </summary>
        public TTable GetTable(int From, int To, bool PrintNum, bool PrintTyp, bool PrintDes, bool PrintSol)
        {
            // Post-increment hands consecutive column indexes to enabled columns only and -1 to
            // the rest: with PrintNum false and the others true, type is 0, description 1,
            // solution 2, and the table has 3 columns.
            int _Cols = 0;
            int _NumCol = PrintNum ? _Cols++ : -1;
            int _TypCol = PrintTyp ? _Cols++ : -1;
            int _DesCol = PrintDes ? _Cols++ : -1;
            int _SolCol = PrintSol ? _Cols++: -1;

            TTable _Table = new TTable(_Cols);
            _Table.Padding.Top = _Table.Padding.Bottom = 5;
            _Table[0].Font = new System.Drawing.Font(_Table.Font, System.Drawing.FontStyle.Bold);
            var _CI = CF.GetCulture_Win(Context.LangCode);
            if (PrintNum)
                _Table[0][_NumCol].Value = "#";
            if (PrintTyp)
                _Table[0][_TypCol].Value = Messages.ResourceManager.GetString("Type", _CI);
            if (PrintDes)
                _Table[0][_DesCol].Value = Messages.ResourceManager.GetString("Description", _CI);
            if (PrintSol)
                _Table[0][_SolCol].Value = Messages.ResourceManager.GetString("Solution", _CI);
            // The header row takes the table's own border pen.
            _Table[0].BorderPen = _Table.BorderPen;
            for (int i = From; i <= To; i++)
            {
                // Item i goes to row i - From + 1, so row 1 always holds item From; the '#' column
                // shows the item's position in EWN, not the row number, so From 7 puts 7 in row 1.
                if (PrintNum)
                    _Table[i - From + 1][_NumCol].Value = i;
                if (PrintTyp)
                    _Table[i - From + 1][_TypCol].Value = GetType(EWN[i].Code);
                if (PrintDes)
                    _Table[i - From + 1][_DesCol].Value = EWN[i].GetDescription(Context.LangCode);
                if (PrintSol)
                    _Table[i - From + 1][_SolCol].Value = EWN[i].GetSolution(Context.LangCode);
            }
            return _Table;
        }


        //==========================================================================================
        //PRIVATE METHODS
        //==========================================================================================
        private string GetMessage(TEWN_RunTimeItem Item, bool PrintDescription, bool PrintSolution, string Separator)
        {
            // Returns the description, the solution, both joined by Separator, or null when
            // neither is requested.
            if (PrintDescription)
            {
                if (PrintSolution)
                    return Item.GetDescription(Context.LangCode) + Separator + Item.GetSolution(Context.LangCode);
                else
                    return Item.GetDescription(Context.LangCode);
            }
            else
            {
                if (PrintSolution)
                    return Item.GetSolution(Context.LangCode);
            }

            return null;
        }
    }
}
