/*
 * Node classes for the menu tree. TNode.LoadNode picks a folder, calculation or package node from
 * an XML element. Each subclass writes itself back with SaveToXML and builds its menu item with
 * GetMenuItem, recursing into active children for folders and packages. Folders keep their
 * children in the menu XML, and calculations read their display name from a template header.
 * Packages load their names and child tree from a separate .package file. Paths in ToolTipText are
 * relative and are joined to the templates or packages folder by plain string concatenation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralnotec;
using System.Xml;
using System.Threading;
using System.IO;
using System.Resources;
using System.Windows.Forms;

namespace User
{
    class TNode:TreeNode
    {
        /// <summary>
        /// An inactive node stays in the tree but is left out of built menus; it is saved as Active
        /// "1" or "0".
        /// </summary>
        public bool Active = true;

        internal static TNode LoadNode(XmlNode N)
        {
            try
            {
                switch (N.Name)
                {
                    // A Node element with an empty FullPath becomes a folder; with any other
                    // FullPath, the break falls through to the calculation node after the switch.
                    case "Node": if (N.Attributes["FullPath"].Value == "") { return new TDirNode(N); }; break;
                    case "DIR": return new TDirNode(N);
                    case "CLC": return new TCLCNode(N);
                    case "PACKAGE": return new TPackageNode(N);
                        // Any other element, including an XML comment whose Name is #comment, is
                        // reported and yields null.
                        default: throw new Exception("Unknow node type '"+N.Name+"' !");
                }
                return new TCLCNode(N);
            }
            catch(Exception E)
            {
                // Errors, including a missing attribute inside a constructor, are shown here and
                // turned into null, which every caller skips.
                System.Windows.Forms.MessageBox.Show(E.Message);
                return null;
            }

        }

        internal static string TranslateDirName(string DirName)
        {
            // Translate folder names starting with "@" 
            if (DirName.StartsWith("@"))
            {
                // Example: for "@Tools", the lookup key is "Dir_Tools".
                DirName = DirName.Substring(1);
                
                string s = SM.Get("Dir_" + DirName);
                // A found translation replaces the name; otherwise the name is returned without
                // its "@".
                if (s != SM.NotFound)
                {
                    return s;
                }
                else
                {
                    return DirName;
                }
            }
            else
            {
                return DirName;
            }
        }
        /// <summary>
        /// TreeNode.Clone builds the copy with the parameterless constructor and copies only the
        /// TreeNode properties, so the node's own fields are copied here.
        /// </summary>
        public override object Clone()
        {
            TNode N = base.Clone() as TNode;
            N.Active = this.Active;
            return N;
        }

        /// <summary>
        /// Each subclass overrides both methods; calling the base versions throws.
        /// </summary>
        internal virtual void SaveToXML(XmlNode ParentNode) { throw new NotImplementedException(); }
        internal virtual ToolStripMenuItem GetMenuItem(bool AddChilds, EventHandler OnItemClick) { throw new NotImplementedException(); }
    }

    class TDirNode:TNode
    {
        public TDirNode()
        {
            this.Text = "New folder";
            this.ImageKey = this.SelectedImageKey = "Folder";
        }

        public TDirNode (XmlNode DirNode)
        {
            this.Text = DirNode.Attributes["Text"].Value;
            // The Text and ImageKey attributes are required; if either is missing, LoadNode drops
            // the folder together with all its children.
            this.ImageKey = this.SelectedImageKey = DirNode.Attributes["ImageKey"].Value;
            // "_None" is the marker that GetMenuItem checks to leave the menu item without an
            // image.
            if (this.ImageKey == "") { this.ImageKey = this.SelectedImageKey = "_None"; }

            // A missing Active attribute counts as active.
            if (DirNode.Attributes["Active"] != null) { this.Active = (DirNode.Attributes["Active"].Value == "1"); } else { this.Active = true; }

            foreach (XmlNode N in DirNode.ChildNodes)
            {
                TNode XNode = TNode.LoadNode(N);
                if (XNode != null) { this.Nodes.Add(XNode); }
            }
        }

        internal override void SaveToXML(XmlNode ParentNode)
        {

            // Always written as DIR, so a folder read from a Node element is saved in the DIR
            // form.
            XmlElement Element = ParentNode.AppendChild(ParentNode.OwnerDocument.CreateElement("DIR")) as XmlElement;
            Element.SetAttribute("Text", this.Text);
            Element.SetAttribute("ImageKey", this.ImageKey);
            Element.SetAttribute("Active", Active ? "1" : "0");

                foreach (TNode N in this.Nodes)
                {
                    N.SaveToXML(Element);
                }

        }
        internal override ToolStripMenuItem GetMenuItem(bool AddChilds, EventHandler OnItemClick)
        {
            ToolStripMenuItem Item = new ToolStripMenuItem() { Tag = this };
            // A folder stored as "@X" is shown under its translated name.
            Item.Text = TNode.TranslateDirName(this.Text);
            // The image is looked up in the resources by key; a key with no resource gives a null
            // image.
            if (this.ImageKey != "_None") { Item.Image = MenuEditor.Images.ResourceManager.GetObject(this.ImageKey) as System.Drawing.Image; };
            // Folder items get no click handler.
            if (AddChilds)
            {
                foreach (TNode NewNode in this.Nodes)
                {
                    if (NewNode.Active) { Item.DropDownItems.Add(NewNode.GetMenuItem(AddChilds, OnItemClick)); }
                }
            }
            return Item;
        }

        /// <summary>
        /// Writes the folder in the layout that LoadContentFromFile reads: a Names element with one
        /// ENU entry holding the folder text, and a Tree element with the image key and the
        /// children. With only that one name, GetName's fallback shows this text in every language.
        /// </summary>
        internal void SaveAsPackage(string FileName)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode Root = doc.AppendChild(doc.CreateElement("Root"));
            XmlElement NameNode = Root.AppendChild(doc.CreateElement("Names")) as XmlElement;
            NameNode.SetAttribute("TranslateID", "PackageName");
            NameNode.AppendChild(doc.CreateElement("ENU")).InnerText = this.Text;

            XmlElement TreeNode = Root.AppendChild(doc.CreateElement("Tree")) as XmlElement;
            TreeNode.SetAttribute("ImageKey", ImageKey);
            foreach (TNode N in this.Nodes) { N.SaveToXML(TreeNode); }

            doc.Save(FileName);
        }

    }

    class TCLCNode : TNode
    {
        public TCLCNode() { }

        /// <summary>
        /// Used for grid drops; _Path is relative to the templates folder and is also what
        /// SaveToXML writes as FullPath.
        /// </summary>
        public TCLCNode(string _Text, string _Path)
        {
            this.Text = _Text;
            ToolTipText = _Path;
            this.ImageKey = this.SelectedImageKey = "_None";
        }

        public TCLCNode(XmlNode N)
        {
            // FullPath is required; the display text is not stored in the XML but read from the
            // template header.
            ToolTipText = N.Attributes["FullPath"].Value;
            this.ImageKey = this.SelectedImageKey = N.Attributes["ImageKey"].Value;
            if (this.ImageKey == "") { this.ImageKey = this.SelectedImageKey = "_None"; }
            try
            {
                THeader H = new THeader(Constants.TemplatesFolder + ToolTipText);
                // The UI culture's three-letter Windows language name, such as ENU, picks the name
                // from the header.
                Text = H.GetCalcName(Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName);
            }
            catch(Exception E)
            {
                // An unreadable header still yields a node, so the entry is kept, and saved again,
                // while its template cannot be read.
                Text = "Error: " + E.Message;
            }

            if (N.Attributes["Active"] != null) { this.Active = (N.Attributes["Active"].Value == "1"); } else { this.Active = true; }

        }

        internal override void SaveToXML(XmlNode ParentNode)
        {
            XmlElement Element = ParentNode.AppendChild(ParentNode.OwnerDocument.CreateElement("CLC")) as XmlElement;
            Element.SetAttribute("FullPath", ToolTipText);
            Element.SetAttribute("ImageKey", ImageKey);
            Element.SetAttribute("Active", Active ? "1" : "0");
        }
        internal override ToolStripMenuItem GetMenuItem(bool AddChilds, EventHandler OnItemClick)
        {

            string sLangCode = Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName;
            ToolStripMenuItem Item = new ToolStripMenuItem() { Tag = this};

            // The full template path, used both to read the header and as the tooltip.
            Item.ToolTipText = Constants.TemplatesFolder + this.ToolTipText;
            try
            {
                THeader H = new THeader(Item.ToolTipText);
                Item.Text = H.GetCalcName(sLangCode);

                // The handler is attached only after the header has been read, so an unreadable
                // entry gets no handler here; a null handler adds nothing.
                Item.Click += OnItemClick;
            }
            catch (Exception E)
            {
                // Example: a failing "Calc\a.clc" shows as "Error (a.clc)", with the exception
                // message on a second tooltip line.
                Item.Text = "Error (" + Path.GetFileName(Item.ToolTipText) + ")";
                Item.ToolTipText = Item.ToolTipText + "\n" + E.Message;
            }

            if (this.ImageKey != "_None") { Item.Image = MenuEditor.Images.ResourceManager.GetObject(this.ImageKey) as System.Drawing.Image; };

            return Item;
        }
    }

    class TPackageNode: TNode
    {
        /// <summary>
        /// Display names keyed by the element names in the package file's Names section, which
        /// GetName matches against language codes.
        /// </summary>
        public Dictionary<string, string> Names = new Dictionary<string, string>();
        public TPackageNode() { }

        /// <summary>
        /// Packages found on disk take their text from their names, as those loaded from the menu XML do.
        /// </summary>
        public TPackageNode(string RelativeFileName):base()
        {
            // The relative name is what FindPackages compares and what SaveToXML writes as
            // FullPath.
            this.ToolTipText = RelativeFileName;
            LoadContentFromFile(Constants.PackagesFolder + RelativeFileName);
            this.Text = this.GetName(null);
        }

        public TPackageNode(XmlNode N):base()
        {

            this.ToolTipText = N.Attributes["FullPath"].Value;
            this.Active = (N.Attributes["Active"].Value == "1");
            // The ImageKey saved in the menu XML is not read back; the image comes from the
            // package file.
            LoadContentFromFile(Constants.PackagesFolder + this.ToolTipText);
            this.Text = this.GetName(null);
        }

        public override object Clone()
        {
            TPackageNode N = base.Clone() as TPackageNode;
            // Gives the copy its own dictionary, so changes to one node's names do not show in the
            // other; TNode.Clone already copied Active.
            N.Names = new Dictionary<string, string>(this.Names);
            return N;
        }

        internal override void SaveToXML(XmlNode ParentNode)
        {
            // Only the reference is written; the children live in the package file and are written
            // by SaveContentToFile.
            XmlElement Element = ParentNode.AppendChild(ParentNode.OwnerDocument.CreateElement("PACKAGE")) as XmlElement;
            Element.SetAttribute("FullPath", this.ToolTipText);
            Element.SetAttribute("ImageKey", ImageKey);
            Element.SetAttribute("Active", Active ? "1" : "0");
        }

        internal override ToolStripMenuItem GetMenuItem(bool AddChilds, EventHandler OnItemClick)
        {
            ToolStripMenuItem Item = new ToolStripMenuItem() { Tag = this };
            // An empty code makes GetName use the current UI language, the same as null.
            Item.Text = GetName("");
            if (this.ImageKey != "_None") { Item.Image = MenuEditor.Images.ResourceManager.GetObject(this.ImageKey) as System.Drawing.Image; };
            if (AddChilds)
            {
                foreach (TNode NewNode in this.Nodes)
                {
                    if (NewNode.Active) { Item.DropDownItems.Add(NewNode.GetMenuItem(AddChilds, OnItemClick)); }
                }
            }
            return Item;
        }

        void LoadContentFromFile (string FileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(FileName);
            // A later element with the same name overwrites an earlier one.
            foreach (XmlNode N in doc["Root"]["Names"].ChildNodes) { Names[N.Name] = N.InnerText; }

            // Children go through LoadNode, so a package can hold folders, calculations and
            // further packages.
            foreach (XmlNode N in doc["Root"]["Tree"].ChildNodes)
            {
                TNode XNode = TNode.LoadNode(N);
                if (XNode != null) { this.Nodes.Add(XNode); }
            }

            // The Tree element must carry an ImageKey attribute; an empty value becomes "_None".
            this.ImageKey = this.SelectedImageKey = doc["Root"]["Tree"].Attributes["ImageKey"].Value;
            if (this.ImageKey == "") { this.ImageKey = this.SelectedImageKey = "_None"; }
        }

        internal void SaveContentToFile (string FileName)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode Root = doc.AppendChild(doc.CreateElement("Root"));
                XmlElement NamesNode = Root.AppendChild(doc.CreateElement("Names")) as XmlElement;
                NamesNode.SetAttribute("TranslateID", "Names");
                foreach (var NamePair in Names)
                {
                    // Each key becomes an element name, so a key that is not a valid XML name
                    // makes CreateElement throw, and the message box reports it.
                    NamesNode.AppendChild(doc.CreateElement(NamePair.Key)).InnerText = NamePair.Value;
                }

                XmlElement TreeNode = Root.AppendChild(doc.CreateElement("Tree")) as XmlElement;
                TreeNode.SetAttribute("ImageKey", ImageKey);
                foreach (TNode N in this.Nodes) { N.SaveToXML(TreeNode); }


                doc.Save(FileName);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        internal string GetName (string LangCode)
        {
            // Example: with Names ENU=Tools and DEU=Werkzeuge, a DEU UI culture gets "Werkzeuge".
            if (string.IsNullOrEmpty(LangCode)) { LangCode = Thread.CurrentThread.CurrentUICulture.ThreeLetterWindowsLanguageName;}
            if (Names.ContainsKey(LangCode)) { return Names[LangCode]; }
            // For a language with no entry, the first entry the dictionary enumerates is used;
            // with an empty Names section, First throws.
            return Names.First().Value;
        }

    }
}
