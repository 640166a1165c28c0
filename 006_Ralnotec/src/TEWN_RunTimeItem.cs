/*
 * Records one occurrence of a code with its parameters and source file, and resolves its texts at
 * call time through the list returned for that file.
 */
namespace Ralnotec
{
    public class TEWN_RunTimeItem
    {
        public string SourceFile;
        public string Code;
        public string[] Params;

        public string CompleteCode
        {
            get
            {
                // Code "E1" with Params ["A","B"] gives "E1+A+B".
                if (Params == null)
                    return Code;

                return Code + "+" + string.Join("+", Params);
            }
        }

        public TEWN_RunTimeItem(string _SourceFile, string _Code, string[] _Params)
        {
            SourceFile = _SourceFile;
            Code = _Code;
            Params = _Params;
        }

        public string GetDescription(string LangCode)
        {
            return EWN_ListCollection.GetList(SourceFile).GetDescription(Code, LangCode, Params);
        }

        public string GetSolution(string LangCode)
        {
            return EWN_ListCollection.GetList(SourceFile).GetSolution(Code, LangCode, Params);
        }
    }
}
