/*
 * Turns dotted, indexed path strings such as "a.b[2].c" into a chain of step objects, then uses
 * that chain to read, test and write values inside nested structures. ParseKey splits the text
 * with a regex and links each step to the one before it, starting from a TBaseStep that stands for
 * the root; parsed chains are cached by key. Each step first asks its Base step for the parent
 * value, so evaluation runs from the root outward. When Initialize is set, GetValue and SetValue
 * create missing children and wrap plain values in lists along the way, while TryGetValue and
 * Contains only read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Collections.Concurrent;

namespace Ralnotec {
    internal static class StructPath {
       
        /// <summary>
        /// A valid name starts with a Latin or Greek letter and continues with letters, digits,
        /// underscores, or a run enclosed between ↓ and ←. TGetChild.IsCorrect uses this check.
        /// </summary>
        public static Regex VarNameRegex = new Regex(@"^[a-zA-ZαβχδεϕγηιφκλμνοπθρστυϖωξψζΑΒΧΔΕΦΓΗΙϑΚΛΜΝΟΠΘΡΣΤΥςΩΞΨΖ]+([a-zA-Z0-9_αβχδεϕγηιφκλμνοπθρστυϖωξψζΑΒΧΔΕΦΓΗΙϑΚΛΜΝΟΠΘΡΣΤΥςΩΞΨΖ]|(↓.+←))*$");
        /// <summary>
        /// Each match is a single dot, a bracketed integer index, or a name run that starts with a
        /// word character and stops before the next dot or bracket. For example, "a.b[2]" yields
        /// "a", ".", "b" and "[2]".
        /// </summary>
        private static Regex SplitPathRegex = new Regex(@"\.|\[\d+\]|\w[^\[\]\.]*", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Steps hold no per-root state, so one cached chain serves every root; the concurrent
        /// dictionary lets callers on different threads share it.
        /// </summary>
        private static ConcurrentDictionary<string, TPathStep> PathCache = new ConcurrentDictionary<string, TPathStep>();
        
        /// <summary>
        /// Example: "a.b[2]" builds TGetArrayItem(TGetChild(TGetChild(TBaseStep,"a"),"b"),2). An
        /// empty key yields a bare root step. A leading dot is dropped before parsing, and the
        /// result is cached under the key without that dot.
        /// </summary>
        internal static TPathStep ParseKey(string Key) {
            TPathStep Result;
            if (PathCache.TryGetValue(Key, out Result)) return Result;
            
            if (string.IsNullOrEmpty(Key)) return new TBaseStep();
            if (Key[0] == '.') Key = Key.Substring(1);
            if (Key[0] == '[') throw new Exception("Incorect path '" + Key + "': Path must start with a letter!");
            
            MatchCollection matches = SplitPathRegex.Matches(Key);
            Result = new TBaseStep();
            for (int i = 0; i < matches.Count; i++) {
                // Dots only separate tokens. The text between brackets is turned into the index
                // with Convert.ToInt32.
                if (matches[i].Value == ".") continue;
                else if (matches[i].Value[0] == '[') Result = new TGetArrayItem(Result, Convert.ToInt32(matches[i].Value.Substring(1, matches[i].Length - 2)));
                else Result = new TGetChild(Result, matches[i].Value);
            }
            PathCache[Key] = Result;
            return Result;
        }
    }

    /// <summary>
    /// Steps carry only the path itself; every method takes the root structure as the starting
    /// point of evaluation.
    /// </summary>
    internal abstract class TPathStep {
        public abstract bool Contains(TStructure Root);
        public abstract object GetValue(TStructure Root, bool Initialize);
        public abstract bool TryGetValue(TStructure Root, out object Value);
        public abstract void SetValue(TStructure Root, bool Initialize, object NewValue);
        public abstract bool IsCorrect();
        public abstract string ToString(TStructure Root);
    }

    /// <summary>
    /// Starts every chain. It returns Root itself and cannot be assigned, and its ToString gives
    /// the root's Key, which begins the path text used in error messages.
    /// </summary>
    internal class TBaseStep : TPathStep {
        public TBaseStep() : base() { }
        public override bool Contains(TStructure Root) { return true; }
        public override object GetValue(TStructure Root, bool Initialize) { return Root; }
        public override bool TryGetValue(TStructure Root, out object Value) {
            Value = Root; return true;
        }
        public override void SetValue(TStructure Root, bool Initialize, object NewValue) {
            throw new Exception("Unable to modify root of structure!");
        }

        public override bool IsCorrect() {
            return true;
        }

        public override string ToString(TStructure Root) {
            return Root.Key;
        }
    }

    internal class TGetChild : TPathStep {
        private string ChildName;
        private TPathStep Base;
        public TGetChild(TPathStep _Base, string _ChildName) {
            Base = _Base;
            ChildName = _ChildName;
        }

        /// <summary>
        /// Reads the parent without Initialize, so testing never creates nodes. Only IStructure
        /// parents count as containing the child, even though GetValue can also read fields from
        /// other objects.
        /// </summary>
        public override bool Contains(TStructure Root) {
            if (!Base.Contains(Root)) return false;
            object co = Base.GetValue(Root, false);
            return (co is IStructure) && (co as IStructure).ContainsKey(ChildName);
        }

        /// <summary>
        /// On an IStructure parent, a missing child is created as an empty TStructure only when
        /// Initialize is set. On any other object, the name is resolved through GetField.GetResult.
        /// Every other case ends in an ArgumentException that names the path.
        /// </summary>
        public override object GetValue(TStructure Root, bool Initialize) {
            object data, Result;
            object o = Base.GetValue(Root, Initialize);
            if(o is IStructure) {
                if((o as IStructure).TryGetValue(ChildName, out Result)) return Result;
                else if(Initialize) {
                    TStructure child = new TStructure(ChildName);
                    (o as IStructure)[ChildName] = child;
                    return child;
                }
            } else if(GetField.GetResult(null, o, ChildName, out data)) return data;
            throw new ArgumentException("'" + Base.ToString(Root) + "' does not contain property '" + ChildName + "' !");
        }

        /// <summary>
        /// Performs the same lookups as GetValue but never creates nodes and never throws on a
        /// missing step. It returns false as soon as any step along the way fails.
        /// </summary>
        public override bool TryGetValue(TStructure Root, out object Value) {
            object co;
            if(Base.TryGetValue(Root, out co)) {
                if(co is IStructure) return (co as IStructure).TryGetValue(ChildName, out Value);
                else return GetField.GetResult(null, co, ChildName, out Value);
            } else {
                Value = null;
                return false;
            }
        }

        /// <summary>
        /// Only IStructure parents can be written to. With Initialize, the parent chain is created
        /// first, so setting "a.b.c" on an empty root also creates a and b.
        /// </summary>
        public override void SetValue(TStructure Root, bool Initialize, object NewValue) {
            object o = Base.GetValue(Root, Initialize);
            if (!(o is IStructure)) throw new ArgumentException("Incorrect path: '" + Base.ToString(Root) + "' is not a structured variable!");
            (o as IStructure)[ChildName] = NewValue;
        }

        /// <summary>
        /// Checks every child name along the chain against VarNameRegex.
        /// </summary>
        public override bool IsCorrect() {
            return Base.IsCorrect() && StructPath.VarNameRegex.IsMatch(ChildName);
        }

        public override string ToString(TStructure Root) {
            return Base.ToString(Root) + "." + ChildName;
        }
    }

    internal class TGetArrayItem : TPathStep {
        private int Index;
        private TPathStep Base;
        public TGetArrayItem(TPathStep _Base, int _Index) {
            Base = _Base;
            Index = _Index;
        }

        /// <summary>
        /// Index 0 on a TStructure counts as the structure itself, so a single value behaves like a
        /// one-item list.
        /// </summary>
        public override bool Contains(TStructure Root) {
            if(!Base.Contains(Root)) return false;
            object o1 = Base.GetValue(Root, false);
            if(o1 is TStructure && Index == 0) return true;
            return (o1 is System.Collections.ICollection) && (Index < (o1 as System.Collections.ICollection).Count);
        }

        /// <summary>
        /// With Initialize, a value that is neither an IList nor an IMyList is wrapped in a
        /// one-item List&lt;object&gt; and written back into its parent. For example, x = 5 becomes
        /// [5] before x[0] is read. An index at or beyond Count throws.
        /// </summary>
        public override object GetValue(TStructure Root, bool Initialize) {
            object o2 = Base.GetValue(Root, Initialize);
            if (o2 is TStructure && Index == 0) return o2;
            if(Initialize && !(o2 is System.Collections.IList) && !(o2 is IMyList)) {
                o2 = new System.Collections.Generic.List<object>() { o2 };
                Base.SetValue(Root, true, o2);
            }
            if (o2 is System.Collections.IList) {
                if (Index >= (o2 as System.Collections.IList).Count) throw new ArgumentException("Incorrect path: - Index '" + Index.ToString() + "' is out of range");
                return (o2 as System.Collections.IList)[Index];
            } else if(o2 is IMyList) {
                if(Index >= (o2 as IMyList).Count) throw new ArgumentException("Incorrect path: - Index '" + Index.ToString() + "' is out of range");
                return (o2 as IMyList).GetValue(Index);
            }
            throw new ArgumentException("Incorrect path: '" + Base.ToString(Root) + "' is not an array!");
        }

        /// <summary>
        /// Any exception raised while indexing, such as an index out of range, is swallowed and
        /// reported as false.
        /// </summary>
        public override bool TryGetValue(TStructure Root, out object Value) {
            object co;
            if(Base.TryGetValue(Root, out co)) {
                try {
                    if(co is TStructure && Index == 0) {
                        Value = co;
                        return true;
                    }
                    if(co is System.Collections.IList) {
                        Value = (co as System.Collections.IList)[Index];
                        return true;
                    } else if(co is IMyList) {
                        Value = (co as IMyList).GetValue(Index);
                        return true;
                    }
                } catch {
                }
            }
            Value = null;
            return false;
        }

        /// <summary>
        /// Writing past the end of an IList pads it with nulls. Setting [3] on a one-item list adds
        /// nulls at 1 and 2, then stores the value at 3. An IMyList handles its own range.
        /// </summary>
        public override void SetValue(TStructure Root, bool Initialize, object NewValue) {
            object o = Base.GetValue(Root, Initialize);
            if(Initialize && !(o is System.Collections.IList) && !(o is IMyList)){
                o = new System.Collections.Generic.List<object>() { o };
                Base.SetValue(Root, true, o);
            }
            if(o is System.Collections.IList) {
                System.Collections.IList l = o as System.Collections.IList;
                while (Index >= l.Count) l.Add(null);
                l[Index] = NewValue;
            } else if(o is IMyList) {
                (o as IMyList).SetValue(Index, NewValue);
            } else throw new ArgumentException("Incorrect path: '" + Base.ToString(Root) + "' is not an array!");
        }

        public override bool IsCorrect() {
            // The bracket regex only accepts digits, so ParseKey never yields a negative index;
            // this check matters for steps built directly.
            return Base.IsCorrect() && Index >= 0;
        }

        public override string ToString(TStructure Root) {
            return Base.ToString(Root) + "[" + Index.ToString() + "]";
        }
    }
}
