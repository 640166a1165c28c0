/*
 * Keeps an editable tree of menu folders, calculations and packages. It loads the user menu XML,
 * or the public one when no user file exists, then appends each package file on disk that the tree
 * does not reference yet, and it writes the whole tree back to the user file. Drag and drop moves
 * nodes into folders, or copies them with Ctrl held, and turns selected grid rows into calculation
 * nodes. FillGroupsMenu and FillFormsMenu rebuild menus from the top-level nodes. The first shows
 * each node as a checkable toggle of its Active flag, and the second shows the nested menu of
 * active nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;

namespace User
{
    class TMenuTree:TreeView
    {

        public TMenuTree()
        {

            // Setting a sorter makes the TreeView sort on insertion, so loaded, inserted and
            // dropped nodes land in NodeSorter order, not where they were dropped.
            this.TreeViewNodeSorter = new NodeSorter();
            this.CheckBoxes = false;
            this.AllowDrop = true;
            this.LabelEdit = true;
            this.ShowNodeToolTips = true;
            this.LoadFromXML();

        }

        public void LoadFromXML()
        {
            try
            {
                this.Nodes.Clear();
                // The per-user file wins whenever it exists, and SaveToXML only writes the user
                // path, so after the first save the public file is no longer read.
                string sFile = System.IO.File.Exists(Ralnotec.Constants.UserMenuDefinition) ? Ralnotec.Constants.UserMenuDefinition : Ralnotec.Constants.PublicMenuDefinition;
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities named in the file are not fetched.
                doc.XmlResolver = null;
                doc.Load(sFile);

                // The root element must be named Tree; otherwise doc["Tree"] is null, and the
                // exception ends the load in the catch below with an empty tree.
                foreach (XmlNode XNode in doc["Tree"].ChildNodes)
                {
                    TNode N = TNode.LoadNode(XNode);
                    // LoadNode returns null for an element it could not read, after showing the
                    // error, so one bad entry is skipped and loading goes on.
                    if (N!=null) { this.Nodes.Add(N); };
                }
                var PackagesAlreadyInTree = FindPackages(this.Nodes).ToList();
                System.IO.DirectoryInfo F = new System.IO.DirectoryInfo(Ralnotec.Constants.PackagesFolder);
                // A .package file that is referenced anywhere in the loaded tree, at any depth, is
                // skipped; any other one is appended at the root.
                foreach (System.IO.FileInfo Fi in F.GetFiles("*.package"))
                {
                    // The tree keeps paths relative to the packages folder (GetFiles looks in that
                    // folder only, so it is the file name) to compare them with the stored ToolTipText values.
                    string sRelative = Fi.Name;
                    if (PackagesAlreadyInTree.Contains(sRelative)==false)
                        { this.Nodes.Add(new TPackageNode(sRelative)); }
                }
            }
            catch(Exception E)
            {
                System.Windows.Forms.MessageBox.Show(E.Message);
            }

        }

        public void SaveToXML()
        {
            try
            {
                // Keeps the previous user file as .backup, overwriting an older one; a failed
                // copy, as when no user file exists yet, is ignored so the save still runs.
                System.IO.File.Copy(Ralnotec.Constants.UserMenuDefinition, Ralnotec.Constants.UserMenuDefinition + ".backup", true);
            }
            catch { }
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode NewNode = doc.AppendChild(doc.CreateElement("Tree"));

                // Each node writes its own element and subtree; a package node writes only a
                // reference to its file, not its children.
                foreach (TNode N in this.Nodes) { N.SaveToXML(NewNode); }
                doc.Save(Ralnotec.Constants.UserMenuDefinition);
            }
            catch (Exception E)
            {
                System.Windows.Forms.MessageBox.Show(E.Message);
            }
        }

        public void InsertNode(TreeNode Node, TreeNode ParentNode)
        {

            // A null parent means the root, which is what a drop on empty space passes in.
            if (ParentNode != null) { ParentNode.Nodes.Add(Node); } else { this.Nodes.Add(Node); }
        }

        public void FillGroupsMenu(ToolStripMenuItem Parent, EventHandler OnItemClick)
        {
            try
            {
                // The first two drop-down items are kept, and everything after them is rebuilt on
                // each call.
                while (Parent.DropDownItems.Count > 2) { Parent.DropDownItems.RemoveAt(2); }
                foreach (TNode N in this.Nodes)
                {
                    // Only top-level nodes are listed, without children; Checked mirrors Active,
                    // and the item's Tag holds the node for the click handler.
                    ToolStripMenuItem Child = N.GetMenuItem(false, null);
                    Child.Checked = N.Active;
                    Child.CheckOnClick = true;
                    Child.Click += OnItemClick;
                    Parent.DropDownItems.Add(Child);
                }
            }
            catch (Exception E)
            {
               System.Windows.Forms.MessageBox.Show(E.Message);
            }
        }

        public void FillFormsMenu (ToolStripMenuItem Parent, EventHandler OnItemClick)
        {

            while (Parent.DropDownItems.Count > 2) { Parent.DropDownItems.RemoveAt(2); }
            foreach (TNode N in this.Nodes)
            {
                // An inactive top-level node is left out along with its subtree, and GetMenuItem
                // also drops inactive children further down.
                if (N.Active == true) { Parent.DropDownItems.Add(N.GetMenuItem(true, OnItemClick)); }
            }
        }

        protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
        {
            // Only folders can be renamed, because calculation and package texts are read from
            // their files on load.
            e.CancelEdit = ((e.Node is TDirNode) == false);
        }
        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            this.DoDragDrop(e.Item as TreeNode, DragDropEffects.All);
        }
        TreeNode DragOverNode = null;
        protected override void OnDragOver(DragEventArgs e)
        {
            if (DragOverNode != null) { DragOverNode.BackColor = this.BackColor; }
            // A null result means empty space below the nodes, which is accepted as a move to the
            // root.
            DragOverNode = this.GetNodeAt(this.PointToClient(new System.Drawing.Point(e.X, e.Y)).X, this.PointToClient(new System.Drawing.Point(e.X, e.Y)).Y);
            if (DragOverNode != null)
            {
                if (DragOverNode is TDirNode)
                {
                    // KeyState bit 8 is the Ctrl key: a plain drag moves and a Ctrl drag copies.
                    if ((e.KeyState & 8) != 8) { e.Effect = DragDropEffects.Move; }
                    else { e.Effect = DragDropEffects.Copy; }
                }
                else
                {
                    // Calculation and package nodes take no dropped children.
                    e.Effect = DragDropEffects.None;
                }
            }
            else { e.Effect = DragDropEffects.Move; }

            if (DragOverNode != null) { DragOverNode.BackColor = System.Drawing.Color.LightBlue; }
        }
        protected override void OnDragDrop(DragEventArgs e)
        {
            // This is null on empty space, and InsertNode then puts the result at the root.
            TreeNode Dest = this.GetNodeAt(this.PointToClient(new System.Drawing.Point(e.X, e.Y)).X, this.PointToClient(new System.Drawing.Point(e.X, e.Y)).Y);
            // Calc grid
            System.Windows.Forms.DataGridViewSelectedRowCollection Rows = e.Data.GetData(typeof(System.Windows.Forms.DataGridViewSelectedRowCollection)) as System.Windows.Forms.DataGridViewSelectedRowCollection;
            if (Rows != null)
            {
                foreach (System.Windows.Forms.DataGridViewRow R in Rows)
                {
                    // Each selected row of a grid with CalculationName and FileName columns
                    // becomes a new calculation node, with FileName as its path relative to the
                    // templates folder.
                    this.InsertNode(new TCLCNode(R.Cells["CalculationName"].Value.ToString(), R.Cells["FileName"].Value.ToString()), Dest);
                }
            }

            // GetData matches the exact stored type, so each node class is asked for in turn.
            TNode Source = e.Data.GetData(typeof(TDirNode)) as TDirNode;
            if (Source == null) { Source = e.Data.GetData(typeof(TCLCNode)) as TCLCNode; }
            if (Source == null) { Source = e.Data.GetData(typeof(TPackageNode)) as TPackageNode; }

            if (Source != null)
            {
                // Dropping a node onto itself does nothing, and a node is never moved into one of
                // its own descendants.
                bool bIntoOwnChild = false;
                // The walk starts at Dest itself, so a drop onto the source also sets the flag.
                for (TreeNode P = Dest; P != null; P = P.Parent) { if (P == Source) { bIntoOwnChild = true; } }
                // A copy into the source's own subtree is allowed because the clone is a separate
                // node; only Dest being the source itself is refused in both modes.
                if (Dest != Source && !(bIntoOwnChild && (e.KeyState & 8) != 8))
                {
                    if ((e.KeyState & 8) != 8)
                    {
                        // The node is detached first, since a TreeNode cannot be added while it
                        // still belongs to a collection.
                        Source.Remove();
                        this.InsertNode(Source, Dest);
                    }
                    else
                    {
                        this.InsertNode(Source.Clone() as TNode, Dest);
                    }
                    if (Dest != null) { Dest.Expand(); };
                }
            }
            if (DragOverNode != null) { DragOverNode.BackColor = this.BackColor; }
        }

        private IEnumerable<string> FindPackages(TreeNodeCollection Nodes)
        {
            foreach (TreeNode N in Nodes)
            {
                // A package's ToolTipText holds its file name relative to the packages folder,
                // which is what LoadFromXML compares against.
                if (N is TPackageNode) { yield return (N as TPackageNode).ToolTipText; }
                foreach (string ss in FindPackages(N.Nodes)) { yield return ss; }
            }
        }
    }
    class NodeSorter : IComparer
    {
        public int Compare(object x, object y)
        {

            TNode A = x as TNode;
            TNode B = y as TNode;

            // Nodes of different classes are ordered by ToolTipText length. The folder
            // constructors never set it, so folders (length 0) come first: a folder against a
            // calculation with path "a\b.clc" gives 0 - 7 = -7. Nodes of one class sort by Text.
            if (A.GetType() != B.GetType())
                return A.ToolTipText.Length - B.ToolTipText.Length;
            else
                return string.Compare(A.Text, B.Text);
        }
    }

}
