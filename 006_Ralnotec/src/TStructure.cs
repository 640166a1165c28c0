/*
 * A string-keyed map of values backed by a ConcurrentDictionary. It is reachable in three ways: as
 * a .NET dictionary, as a dynamic object whose members are its keys, and through IReflection,
 * where script calls are routed to the public methods. Dotted paths are parsed by StructPath for
 * nested get, set, create and lookup. Repeated keys given to AddChild are gathered into a
 * List<object>. ToString prints sorted key=value pairs with a depth limit, and Clone deep-copies
 * nested structures and lists.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Ralnotec.Strings;

namespace Ralnotec
{
    public class TStructure : System.Dynamic.DynamicObject, IReflection, IStructure, IDictionary
    {
        public string Key;

        /// <summary>
        /// Reads one key only, with no path parsing; a missing key throws KeyNotFoundException.
        /// </summary>
        public object this[string Key] { get => dict[Key]; set => dict[Key] = value; }
        /// <summary>
        /// An empty path reads the structure itself, but setting with an empty path throws. Init is
        /// passed to StructPath; Set and CreatePath pass true, Get passes false.
        /// </summary>
        public object this[string Path, bool Init]
        {
            get => string.IsNullOrEmpty(Path) ? this : StructPath.ParseKey(Path).GetValue(this, Init);
            set
            {
                if (string.IsNullOrEmpty(Path)) throw new Exception("Incorect path: Empty string is not allowed!");
                StructPath.ParseKey(Path).SetValue(this, Init, value);
            }
        }

        public int Count => dict.Count;

        protected ConcurrentDictionary<string, object> dict = new ConcurrentDictionary<string, object>();


        public TStructure(string Key)
        {
            this.Key = Key;
        }

        public TStructure() : this("") { }


        /// <summary>
        /// Reports itself as not synchronized and gives no SyncRoot object.
        /// </summary>
        bool ICollection.IsSynchronized => false;
        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)dict).CopyTo(array, index);
        }
        object ICollection.SyncRoot => null;

        #region IDictionary

        /// <summary>
        /// Keys given through IDictionary are turned into strings with ToString, so 5 and "5" reach
        /// the same entry.
        /// </summary>
        object IDictionary.this[object Key] { get => dict[Key.ToString()]; set => dict[Key.ToString()] = value; }

        bool IDictionary.IsFixedSize => false;

        bool IDictionary.IsReadOnly => false;

        /// <summary>
        /// Unlike the public Add, which keeps an existing value, this overwrites it.
        /// </summary>
        void IDictionary.Add(object key, object value)
        {
            dict[key.ToString()] = value;
        }

        bool IDictionary.Contains(object key)
        {
            return dict.ContainsKey(key.ToString());
        }

        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        void IDictionary.Remove(object key)
        {
            dict.TryRemove(key.ToString(), out object O);
        }

        IDictionaryEnumerator IDictionary.GetEnumerator()
        {
            return ((IDictionary)dict).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return dict.GetEnumerator();
        }
        #endregion


        void IReflection.SetProperty(TContext Context, string PropName, object value)
        {
            this[PropName] = value;
        }

        /// <summary>
        /// Goes through TryGetValue, so the pseudo-properties Key, Keys and Values resolve here
        /// too, and Count throws.
        /// </summary>
        object IReflection.GetProperty(TContext Context, string PropName)
        {
            if (TryGetValue(PropName, out object Value))
            {
                return Value;
            }
            throw new Exception("Structure '" + Key + "' does not contain property '" + PropName + "' !");
        }

        object IReflection.CallMethod(TContext Context, string MethodName, ExpressionList Params)
        {
            switch (MethodName)
            {
                case "AddChild":
                    // With one argument the value must be a TStructure stored under its own Key;
                    // with two the first is the key and the second the value.
                    if (Params.Count == 1)
                    {
                        AddChild(Params[0].Result as TStructure);
                    }
                    else
                    {
                        AddChild(Params[0].Result.ToString(), Params[1].Result);
                    }
                    return null;
                case "CreatePath":
                    return CreatePath(Params[0].Result.ToString());
                case "Set":
                    Set(Params[0].Result.ToString(), Params[1].Result);
                    return null;
                case "Get":
                    // The two-argument form uses the private overload that also writes a trace
                    // line when the default is used.
                    if (Params.Count == 1) return Get(Params[0].Result.ToString());
                    return Get(Params[0].Result.ToString(), Params[1].Result, Context);
                case "Contains":
                    return Contains(Params[0].Result.ToString());
                case "ContainsKey":
                    return ContainsKey(Params[0].Result.ToString());
                case "ContainsPath":
                    return ContainsPath(Params[0].Result.ToString());
                case "ToString":
                    // The argument is the nesting depth to print, converted with the invariant
                    // culture.
                    if (Params.Count > 0) return ToString(Convert.ToDouble(Params[0].Result, CultureInfo.InvariantCulture));
                    return ToString();
                case "Clone":
                    return Clone();
                case "Clear":
                    this.Clear();
                    return null;
                case "Remove":
                    this.Remove(Params[0].Result.ToString());
                    return null;
                default:
                    // Any other name is passed to CF.CallMethod with this structure as the target.
                    return CF.CallMethod(Context, MethodName, this, Params);
            }


        }


        public override IEnumerable<string> GetDynamicMemberNames()
        {
            return dict.Keys;
        }

        /// <summary>
        /// Dynamic member names map directly to keys, without pseudo-properties or paths; a missing
        /// key returns false.
        /// </summary>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            return dict.TryGetValue(binder.Name, out result);
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            dict[binder.Name] = value;
            return true;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            try
            {
                // Calls the TStructure method named by the binder through reflection. Any failure,
                // including an exception thrown inside that method, is reported as not handled.
                result = typeof(TStructure).InvokeMember(binder.Name, System.Reflection.BindingFlags.InvokeMethod, null, this, args);
                return true;
            }
            catch
            {
                result = null;
                return false;
            }
        }


        /// <summary>
        /// Both return array copies, so later changes to the map do not show in them.
        /// </summary>
        public ICollection Keys => dict.Keys.ToArray();

        public ICollection Values => dict.Values.ToArray();

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return dict.GetEnumerator();
        }

        internal IOrderedEnumerable<KeyValuePair<string, object>> OrderByKey()
        {
            return dict.OrderBy(DE => DE.Key);
        }

        public IEnumerable<KeyValuePair<string, object>> GetContent()
        {
            return dict;
        }

        /// <summary>
        /// Uses TryAdd, so a key that already exists keeps its first value and the new one is
        /// dropped without notice.
        /// </summary>
        public void Add(string Key, object Value)
        {
            dict.TryAdd(Key, Value);
        }

        /// <summary>
        /// Přidá vlastnost
        /// jestliže vlastnost se stejným jménem existuje, vytvoří se List
        /// </summary>
        /// <param name="NewChild"></param>
        public void AddChild(TStructure NewChild)
        {
            // A new key stores the child directly. If the existing value is an IList, the child is
            // appended to it. Any other existing value is replaced by a List<object> of the old
            // value then the new one. Adding three children with key "A" gives A = [first, second,
            // third].
            if (dict.ContainsKey(NewChild.Key))
            {
                if (this[NewChild.Key] is IList)
                {
                    (this[NewChild.Key] as IList).Add(NewChild);
                }
                else
                {
                    List<object> L = new List<object>();
                    L.Add(this[NewChild.Key]);
                    L.Add(NewChild);
                    this[NewChild.Key] = L;
                }
            }
            else
            {
                this[NewChild.Key] = NewChild;
            }
        }

        /// <summary>
        /// Přidá vlastnost
        /// jestliže vlastnost se stejným jménem existuje, vytvoří se List
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        public void AddChild(string Key, object  Value)
        {
            // The same gathering rule as the TStructure overload. A value that is already a list
            // is stored whole on the first add, but a later add under that key appends into it.
            if (dict.ContainsKey(Key))
            {
                if (this[Key] is IList)
                {
                    (this[Key] as IList).Add(Value);
                }
                else
                {
                    List<object> L = new List<object>();
                    L.Add(this[Key]);
                    L.Add(Value);
                    this[Key] = L;
                }
            }
            else
            {
                this[Key] = Value;
            }
        }


        public void Clear()
        {
            dict.Clear();
        }

        public TStructure CreatePath(string Path)
        {
            // An empty path returns this structure; a path ending at a value that is not a
            // structure throws.
            if (string.IsNullOrEmpty(Path)) return this;
            object U = StructPath.ParseKey(Path).GetValue(this, Initialize: true); //pokud Path neexistuje, vytvoří ho
            if (U is TStructure) return U as TStructure;
            throw new Exception("'" + Path + "' is not a structured variable!");
        }

        public bool ContainsKey(string Key)
        {
            return dict.ContainsKey(Key);
        }

        /// <summary>
        /// Tests direct keys only, like ContainsKey; ContainsPath handles dotted paths.
        /// </summary>
        public bool Contains(string Key)
        {
            return dict.ContainsKey(Key);
        }

        public bool ContainsPath(string Path)
        {
            return StructPath.ParseKey(Path).Contains(this);
        }
        /// <summary>
        /// Returns true, if Key exists, lso if Key is predefined read-only property. In the false case, the Value is Null.
        /// </summary>
        public bool TryGetValue(string Key, out object Value)
        {
            // Stored keys are checked first, so an entry named "Key", "Keys" or "Values" hides the
            // pseudo-property of that name.
            if (dict.TryGetValue(Key, out Value)) return true;
            switch (Key)
            {
                case "Key":
                    Value = this.Key;
                    return true;
                case "Keys":
                    Value = Keys;
                    return true;
                case "Values":
                    Value = Values;
                    return true;
                case "Count":
                    throw new Exception("Property 'Count' is not implemented for type 'Structure'.\nIf you need number of Key-Value pairs, use Structure.Keys.Count");
            }
            return false;
        }
        public bool TryGetValueFromPath(string Path, out object Value)
        {
            return StructPath.ParseKey(Path).TryGetValue(this, out Value);
        }


        /// <summary>
        /// A missing key is ignored.
        /// </summary>
        public void Remove(string Key)
        {
            dict.TryRemove(Key, out _);
        }

        public void Set(string Path, object Value)
        {
            this[Path, true] = Value;
        }

        public object Get(string Path)
        {
            return this[Path, false];
        }

        public object Get(string Path, object DefaultValue)
        {
            // The path is parsed twice, once to test and once to read.
            if (ContainsPath(Path)) return this[Path, false];
            else return DefaultValue;
        }

        /// <summary>
        /// Same as the public overload but traces when the default is returned; a null default
        /// prints as empty text.
        /// </summary>
        private object Get(string Path, object DefaultValue, TContext Context)
        {
            if (ContainsPath(Path)) return this[Path, false];
            Context.Trace.TraceInfo("Structure '" + this.Key + "' doesn't contain '" + Path + "'. Used default value = " + DefaultValue?.ToString());
            return DefaultValue;
        }

        public override string ToString()
        {
            return ToString(0, 0);
        }
        public string ToString(double MaxLevel)
        {
            return ToString(0, MaxLevel);
        }
        private string ToString(double Level, double MaxLevel)
        {
            // Entries are sorted as whole "key=value" strings, so output does not depend on
            // dictionary order. At MaxLevel 0 (plain ToString) a nested structure prints as
            // "Structure" and a collection as "List[n]". With MaxLevel 1, each nested structure is
            // expanded one level.
            var A = dict.Select(DE => DE.Key + "=" + ObjToString(DE.Value, Level, MaxLevel)).ToList();
            A.Sort();
            return "{ " + string.Join(", ", A) + " }";
        }

        private string ObjToString(object O, double Level, double MaxLevel)
        {
            if (O is TStructure)
            {
                return Level < MaxLevel ? (O as TStructure).ToString(Level + 1, MaxLevel) : "Structure";
            }
            if (O is ICollection)
            {
                // Below the limit a collection is printed by CF.ObjectToCompString, not by this
                // recursion, so structures inside it are not depth-limited here.
                return Level < MaxLevel ? CF.ObjectToCompString(O, eOpType.Undefined) : "List[" + (O as ICollection).Count.ToString() + "]";
            }
            return CF.ObjectToCompString(O, eOpType.Undefined);
        }

        public TStructure Clone()
        {
            return Clone(this) as TStructure;
        }

        /// <summary>
        /// Numbers, strings and bools are returned as they are. Structures are rebuilt with the
        /// same Key, and any IList becomes a List&lt;object&gt;, both recursively. Any other type
        /// throws, so one such value anywhere makes the whole clone fail.
        /// </summary>
        private object Clone(object Value)
        {
            if (Value == null) return null;
            if (CF.IsNumber(Value)) return Value;
            if (Value is string) return Value;
            if (Value is bool) return Value;

            if (Value is TStructure TS)
            {
                var R = new TStructure(TS.Key);
                foreach (var KV in TS)
                {
                    R[KV.Key] = Clone(KV.Value);
                }
                return R;
            }
            if (Value is IList IL)
            {
                var R = new List<object>();
                foreach (var V in IL)
                {
                    R.Add(Clone(V));
                }
                return R;
            }
            throw new Exception("Type '" + Value.GetType().Name + "' can not be cloned.");
        }
    }
}
