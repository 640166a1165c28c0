/*
 * Keeps a working array of a calculation's variable values, indexed by each variable's Index,
 * along with a default set to reset to. Both arrays are rebuilt from the variable collection on
 * construction and whenever the collection raises Changed. LoadValuesFromIO fills values from an
 * input structure by ESA ID paths, and the language members forward to the calculation header.
 */
using System;

namespace Ralnotec
{
    public class TCalcInstance : IInstance
    {
        public TCalculation ParentCalc;
        protected object[] DefaultValues;

        public TVariableCollection Variables { get { return ParentCalc.Variables; } }
        public object[] Values { get; protected set; }
        public string FileName { get { return ParentCalc.Header.FileName; } set { ParentCalc.Header.FileName = value; } }

        public int LangCount { get { return ParentCalc.Header.Languages.Count; } }

        public TCalcInstance(TCalculation _ParentCalc)
        {
            ParentCalc = _ParentCalc;
            ParentCalc.Variables.Changed += Variables_Changed;
            UpdateValues();
        }

        /// <summary>
        /// For each variable with ESA IDs, tries the ';'-separated IDs in listed order and takes
        /// the first path present in IO. No match is traced as a warning for IDs beginning with
        /// MemberData and as an error otherwise; an exception for one variable is traced, and the
        /// loop moves on to the next variable.
        /// </summary>
        public void LoadValuesFromIO(TContext Context, TStructure IO)
        {
            foreach (TVariable V in ParentCalc.ESAIDsVariables)
            {
                try
                {
                    bool Found = false;
                    foreach (string ESA_ID in V.ESA_ID.Split(';'))
                    {
                        if (IO.ContainsPath(ESA_ID))
                        {
                            Values[V.Index] = V.ConvertValue(IO[ESA_ID, false]);
                            if (Context.ExtendedInfo)
                                Context.Trace.TraceInfo(V.Name + " = " + ESA_ID + " = " + CF.ObjectToCompString(Values[V.Index], eOpType.Undefined));
                            Found = true;
                            break;
                        }
                    }
                    if (!Found)
                    {
                        if (V.ESA_ID.StartsWith("MemberData"))
                            Context.Trace.TraceInfo("WARNING: Unable to find any ESA ID of '" + V.ESA_ID + "' ! (" + FileName + ")");
                        else
                            Context.Trace.TraceError(0, "Unable to find any ESA ID of '" + V.ESA_ID + "' !", FileName);
                    }

                }
                catch (Exception ex)
                {
                    Context.Trace.TraceError(0, "An error occured while reading ESA ID '" + V.ESA_ID + "': " + ex.Message, FileName);
                }
            }
        }

        public string GetLanguageCode(int Index)
        {
            return ParentCalc.Header.GetLanguageCode(Index);
        }

        public int GetLanguageIndex(string ThreeLetterWinCode)
        {
            return ParentCalc.Header.GetLanguageIndex(ThreeLetterWinCode);
        }

        public void UpdateValues()
        {
            Values = ParentCalc.Variables.GetValues();
            DefaultValues = ParentCalc.Variables.GetValues();
        }

        /// <summary>
        /// Copies the defaults back element by element into Values; both arrays come from the same
        /// UpdateValues call, so their lengths match.
        /// </summary>
        public void ResetValues()
        {
            for (int i = 0; i < DefaultValues.Length; i++)
            {
                Values[i] = DefaultValues[i];
            }
        }
        protected int GetIndex(string VarName)
        {
            return ParentCalc.Variables[VarName].Index;
        }

        void Variables_Changed(object sender, EventArgs e)
        {
            UpdateValues();
        }

        public override string ToString()
        {
            return GetType().Name + " (" + FileName + ")";
        }
    }
}
