using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace Ralnotec
{
    /// <summary>
    /// The variables of one scope by name. Each variable's Index is its slot in the Values array
    /// of a running instance; Changed tells the instances to resize their arrays.
    /// </summary>
    public class TVariableCollection : Dictionary<string, TVariable>, IDisposable
    {
        public event EventHandler Changed;

        /// <summary>
        /// Adds the variable at the next index, or replaces the one of the same name in its slot,
        /// and raises Changed.
        /// </summary>
        public void AddVariable(TVariable V)
        {
            TVariable Old;
            if (TryGetValue(V.Name, out Old))
            {
                V.Index = Old.Index;
            }
            else
            {
                V.Index = Count;
            }
            this[V.Name] = V;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new array of the default values, each at its variable's index.
        /// </summary>
        public object[] GetValues()
        {
            object[] Result = new object[Count];
            foreach (TVariable V in Values)
            {
                Result[V.Index] = V.DefaultValue;
            }
            return Result;
        }

        /// <summary>
        /// Writes one statement per variable, in index order. variables adds the access modifier
        /// (class fields), exportEntArchitect adds the type (a declaration) and resetToDefault the
        /// default value. Local declarations skip the hidden variables, which the function
        /// header or a foreach already declares.
        /// </summary>
        internal void GetCode(TCSCompileContext Context, bool variables, bool exportEntArchitect, bool resetToDefault)
        {
            foreach (TVariable V in Values.OrderBy(V => V.Index))
            {
                if (!variables && exportEntArchitect && Context.HiddenVariables.Contains(V))
                {
                    continue;
                }
                V.GetCode(Context, variables, exportEntArchitect, resetToDefault, true);
            }
        }

        /// <summary>
        /// Reads the count, then for each variable its eVariableType tag and record, and finally
        /// links text results to their numeric results.
        /// </summary>
        public void LoadFromStream(TLoadContext LoadContext)
        {
            int VarCount = LoadContext.BR.ReadInt32();
            for (int i = 0; i < VarCount; i++)
            {
                eVariableType Type = (eVariableType)LoadContext.BR.ReadInt32();
                switch (Type)
                {
                    case eVariableType.Double:
                        AddVariable(new TDouble(LoadContext));
                        break;
                    case eVariableType.String:
                        AddVariable(new TString(LoadContext));
                        break;
                    case eVariableType.Boolean:
                        AddVariable(new TBoolean(LoadContext));
                        break;
                    case eVariableType.Object:
                        AddVariable(new TObject(LoadContext));
                        break;
                    default:
                        throw new Exception("Unknown variable type " + ((int)Type).ToString() + " !");
                }
            }
            LinkResults();
        }

        public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext)
        {
            BW.Write(Count);
            foreach (TVariable V in Values.OrderBy(V => V.Index))
            {
                V.SaveToStream(BW, SaveContext);
            }
        }

        /// <summary>
        /// Reads the "Variable" children of the "Variables" node; their Type attribute picks the
        /// class.
        /// </summary>
        public void LoadFromXML(XmlNode Node, XmlDocument TransDoc)
        {
            foreach (XmlNode N in Node.ChildNodes)
            {
                if (N.Name != "Variable")
                {
                    continue;
                }
                switch (N.Attributes["Type"].Value)
                {
                    case "Double":
                        AddVariable(new TDouble(N, TransDoc));
                        break;
                    case "String":
                        AddVariable(new TString(N, TransDoc));
                        break;
                    case "Boolean":
                        AddVariable(new TBoolean(N, TransDoc));
                        break;
                    case "Object":
                        AddVariable(new TObject(N, TransDoc));
                        break;
                    default:
                        throw new Exception("Unknown variable type \"" + N.Attributes["Type"].Value + "\" !");
                }
            }
            LinkResults();
        }

        public XmlNode SaveToXml(XmlNode Root, TXMLSaveContext SaveContext)
        {
            XmlNode Node = Root.AppendChild(Root.OwnerDocument.CreateElement("Variables"));
            foreach (TVariable V in Values.OrderBy(V => V.Index))
            {
                V.SaveToXml(Node, SaveContext);
            }
            return Node;
        }

        /// <summary>
        /// A text result is saved with the name of its numeric result; this sets the link again.
        /// </summary>
        private void LinkResults()
        {
            TVariable Numeric;
            foreach (TString S in Values.OfType<TString>())
            {
                if (S.ResultProperties != null && S.ResultProperties.NumericName != null && TryGetValue(S.ResultProperties.NumericName, out Numeric))
                {
                    S.ResultProperties.Numeric = Numeric as TDouble;
                }
            }
        }

        /// <summary>
        /// A new collection with a clone of each variable at the same index.
        /// </summary>
        public TVariableCollection Clone(bool FullClone)
        {
            TVariableCollection Result = new TVariableCollection();
            foreach (TVariable V in Values.OrderBy(V => V.Index))
            {
                Result.AddVariable(V.Clone(FullClone));
            }
            return Result;
        }

        /// <summary>
        /// Drops the variables and the Changed subscribers, so the instances that listen can be
        /// collected.
        /// </summary>
        public void Dispose()
        {
            Changed = null;
            Clear();
        }
    }
}
