/*
 * Builds and caches the result variables of a variable collection, those whose ESA_ID starts with
 * "RESULT.". It sorts them by number and splits them into numeric (TDouble) and text (TString)
 * lists and their result-property lists. Every list is built lazily on first read and then reused.
 * Refresh drops all caches and raises change notices for all six lists, so bindings read them
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Ralnotec
{
    public class TResultPropertyCollection : INotifyPropertyChanged
    {
        private TVariableCollection Variables;

        private List<TVariable> _ResultVariables;
        private List<TDouble> _ResultVariables_Numeric;
        private List<TString> _ResultVariables_String;

        private List<TResultProperties> _ResultProperties;
        private List<TResultProperties_Numeric> _ResultProperties_Numeric;
        private List<TResultProperties_String> _ResultProperties_String;

        /// <summary>
        /// Built once and kept until Refresh. Variables added to the collection later do not appear
        /// before that.
        /// </summary>
        public List<TVariable> ResultVariables
        {
            get
            {
                if (_ResultVariables == null)
                {
                    // The prefix test ignores case and the order uses the integer after the
                    // 7-character prefix. So "Result.10" sorts after "Result.2", which a text sort
                    // would reverse. A suffix that is not an integer makes Convert.ToInt32 throw.
                    _ResultVariables = Variables.Values.Where(V => V.ESA_ID.ToUpper().StartsWith("RESULT.")).OrderBy(V => Convert.ToInt32(V.ESA_ID.Substring(7))).ToList();

                    // Gives each TDouble or TString result without properties a fresh default
                    // object, so the property lists built from these variables get one entry per
                    // variable.
                    foreach (TVariable V in _ResultVariables)
                    {
                        if (V is TDouble && (V as TDouble).ResultProperties == null)
                        {
                            (V as TDouble).ResultProperties = new TResultProperties_Numeric(V as TDouble);
                        }
                        if (V is TString && (V as TString).ResultProperties == null)
                        {
                            (V as TString).ResultProperties = new TResultProperties_String(V as TString);
                        }
                    }
                }

                return _ResultVariables;
            }
            // Setting the source list clears every derived cache, because the derived lists would
            // no longer match it.
            private set
            {
                _ResultVariables = value;
                _ResultVariables_Numeric = null;
                _ResultProperties = null;
                _ResultProperties_Numeric = null;
                _ResultVariables_String = null;
                _ResultProperties_String = null;

                NotifyPropertyChanged("ResultVariables", "ResultProperties", "ResultVariables_Numeric", "ResultProperties_Numeric", "ResultVariables_String", "ResultProperties_String");
            }
        }

        public List<TDouble> ResultVariables_Numeric
        {
            get
            {
                if (_ResultVariables_Numeric == null)
                {
                    _ResultVariables_Numeric = ResultVariables.Where(V => V is TDouble).Cast<TDouble>().ToList();
                }
                return _ResultVariables_Numeric;
            }
        }

        public List<TString> ResultVariables_String
        {
            get
            {
                if (_ResultVariables_String == null)
                {
                    _ResultVariables_String = ResultVariables.Where(V => V is TString).Cast<TString>().ToList();
                }
                return _ResultVariables_String;
            }
        }

        /// <summary>
        /// Numeric properties come first, then text properties, each in result-number order.
        /// </summary>
        public List<TResultProperties> ResultProperties
        {
            get
            {
                if (_ResultProperties == null)
                {
                    _ResultProperties = new List<TResultProperties>();
                    _ResultProperties.AddRange(ResultProperties_Numeric);
                    _ResultProperties.AddRange(ResultProperties_String);
                }
                return _ResultProperties;
            }
        }

        public List<TResultProperties_Numeric> ResultProperties_Numeric
        {
            get
            {
                if (_ResultProperties_Numeric == null)
                {
                    _ResultProperties_Numeric = ResultVariables_Numeric.Select(D => D.ResultProperties).ToList();
                }
                return _ResultProperties_Numeric;
            }
        }

        public List<TResultProperties_String> ResultProperties_String
        {
            get
            {
                if (_ResultProperties_String == null)
                {
                    _ResultProperties_String = ResultVariables_String.Select(S => S.ResultProperties).ToList();
                }
                return _ResultProperties_String;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;


        public TResultPropertyCollection(TVariableCollection _Variables)
        {
            Variables = _Variables;
        }


        /// <summary>
        /// Setting null does not rebuild anything now; the next read of any list scans the
        /// variables again.
        /// </summary>
        public void Refresh()
        {
            ResultVariables = null;
        }

        private void NotifyPropertyChanged(params string[] PropNames)
        {
            if (PropertyChanged != null)
            {
                foreach (string s in PropNames)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(s));
                }
            }
        }

    }
}
