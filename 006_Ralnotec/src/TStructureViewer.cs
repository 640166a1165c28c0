/*
 * A TreeView that shows a nested value tree. Numbers, strings, bools and null appear as "Key =
 * value" leaves, and containers appear by key with children. Children are filled one level ahead:
 * AddNode fills the root's children, and expanding a node fills its children's children, so the
 * tree is populated lazily. GetPath turns a node back into a dotted path with bracketed list
 * indices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralnotec {
    public class TStructureViewer : TreeView {
        public TStructureViewer() {
            this.PathSeparator = ".";
            this.TreeViewNodeSorter = new NodeSorter();
        }
        public void Clear() {
            this.Nodes.Clear();
        }
        public void AddNode(string Key, object Value, bool Expand) {
            TStructNode Nd = new TStructNode(Key, Value);
            // Children are filled before the node is added so the root shows an expand glyph.
            Nd.ShowChilds();
            this.Nodes.Add(Nd);
            if (Expand)
                Nd.Expand();
            // Sorting uses NodeSorter, which is set in the constructor.
            this.Sort();
        }
        public string GetPath(TreeNode Node) {
            // For example, FullPath "Chars.[2].A = 5" becomes "Chars[2].A" after the bracket join
            // and the " =" trim.
            string Path = Node.FullPath.Replace(".[", "[");
            if (Path.Contains(" ="))
                Path = Path.Substring(0, Path.IndexOf(" ="));
            return Path;
        }
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e) {
            // Fills the grandchildren so each newly visible child already shows whether it can
            // expand.
            foreach (TStructNode Nd in e.Node.Nodes)
                Nd.ShowChilds();
            base.OnBeforeExpand(e);
        }

        class TStructNode : TreeNode {
            object Value;
            public TStructNode(string Key, object _Value) {
                Value = _Value;
                if (CF.IsNumber(Value) || Value is string || Value is bool || Value == null)
                    this.Text = Key + " = " + CF.ObjectToString(Value);
                else
                    this.Text = Key;
            }
            public void ShowChilds() {
                // Clearing first keeps repeated calls, which happen on every expansion, from
                // duplicating nodes.
                Nodes.Clear();
                // The first matching branch wins, so IContent takes precedence over the structure,
                // dictionary and list views.
                if (Value is IContent)
                    foreach (KeyValuePair<string, object> VP in (Value as IContent).GetContent())
                        this.Nodes.Add(new TStructNode(VP.Key, VP.Value));
                else if (Value is TStructure)
                    foreach (KeyValuePair<string, object> VP in Value as TStructure)
                        this.Nodes.Add(new TStructNode(VP.Key, VP.Value));
                else if (Value is IDictionary)
                    foreach (DictionaryEntry VP in Value as IDictionary)
                        this.Nodes.Add(new TStructNode(VP.Key.ToString(), VP.Value));
                else if (Value is IList) {
                    int Num = 0;
                    foreach (object V in Value as IList)
                        this.Nodes.Add(new TStructNode("[" + (Num++).ToString() + "]", V));
                }
            }
        }
        class NodeSorter : IComparer {
            public int Compare(object x, object y) {
                string tx = (x as TreeNode).Text;
                string ty = (y as TreeNode).Text;
                // Index nodes compare numerically: "[2]" against "[10]" gives 2 - 10 = -8, so [2]
                // comes first. Plain text comparison would put "[10]" first.
                if (tx[0] == '[' && ty[0] == '[')
                    return (Convert.ToInt32(tx.Substring(1, tx.IndexOf(']') - 1)) - Convert.ToInt32(ty.Substring(1, ty.IndexOf(']') - 1)));
                else
                    return tx.CompareTo(ty);
            }
        }
    }
}
