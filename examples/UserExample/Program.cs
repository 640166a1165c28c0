// Builds the forms menu tree from a menu XML and a package folder it makes, saves and reloads the menu and a package,
// builds the group and form menus, and writes a .docx with OpenXMLTools parts (argument: the .docx path).
// Run under Mono with MONO_IOMAP=all (the engine's folders are written with backslashes) and a display (xvfb-run -a).
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Ralnotec;
using User;

namespace UserExample
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // With no argument the file is written as UserExample.docx in the working directory.
            string Docx = args.Length > 0 ? args[0] : "UserExample.docx";
            // The user's own menu would win over the public one: it is put aside and put back at the end.
            string Kept = Path.GetTempFileName();
            bool HadUserMenu = File.Exists(Constants.UserMenuDefinition);
            // Copy needs overwrite true because GetTempFileName has already created the empty temp
            // file; without it the copy would throw IOException.
            if (HadUserMenu) { File.Copy(Constants.UserMenuDefinition, Kept, true); File.Delete(Constants.UserMenuDefinition); }
            try
            {
                Menu();
            }
            finally
            {
                // File.Delete does not throw when the file is absent, so this cleanup also works
                // when Menu failed before saving anything.
                File.Delete(Constants.UserMenuDefinition);
                File.Delete(Constants.UserMenuDefinition + ".backup");
                // Copying back without overwrite works because the user menu was deleted two lines
                // above.
                if (HadUserMenu) { File.Copy(Kept, Constants.UserMenuDefinition); }
                File.Delete(Kept);
            }
            // Word runs after the finally block, so the user menu is already restored even if
            // writing the document fails.
            Word(Docx);
        }

        static void Menu()
        {
            Directory.CreateDirectory(Constants.PackagesFolder);
            Directory.CreateDirectory(Constants.TemplatesFolder);
            // A calculation template: the menu reads its name from the header at the start of the file.
            TCalculation Calc = new TCalculation();
            Calc.Header.FormName = "Beam check";
            // SaveToString gives Base64 text; the decoded bytes are what the .clc file holds.
            File.WriteAllBytes(Constants.TemplatesFolder + "Beam.clc", Convert.FromBase64String(Calc.SaveToString()));

            // The public menu has an active @Tools folder holding one CLC entry for Beam.clc, and
            // an Archive folder marked Active="0".
            File.WriteAllText(Constants.PublicMenuDefinition,
                "<Tree><DIR Text=\"@Tools\" ImageKey=\"Folder\" Active=\"1\"><CLC FullPath=\"Beam.clc\" ImageKey=\"\" Active=\"1\" /></DIR>" +
                "<DIR Text=\"Archive\" ImageKey=\"Folder\" Active=\"0\" /></Tree>");
            TDirNode Dir = new TDirNode() { Text = "Concrete" };
            Dir.Nodes.Add(new TCLCNode("Beam check", "Beam.clc"));
            // The package is written into the packages folder before the tree is built, so the
            // tree loaded next can list it along with the public menu.
            Dir.SaveAsPackage(Constants.PackagesFolder + "Concrete.package");
            try
            {
                // The tree is read when it is constructed; the user menu was removed in Main, so
                // it comes from the public menu and the package folder.
                TMenuTree Tree = new TMenuTree();
                Print("Loaded (public menu + package folder):", Tree.Nodes, "  ");
                Tree.SaveToXML();
                string Saved = File.ReadAllText(Constants.UserMenuDefinition);
                Tree = new TMenuTree();
                // This second tree is built while the saved user menu exists, so comparing the two
                // saves checks that saving and reloading round-trip to the same XML.
                Tree.SaveToXML();
                Console.WriteLine("Saved, reloaded from the user menu and saved again: " +
                    (Saved == File.ReadAllText(Constants.UserMenuDefinition) ? "same XML" : "XML differs"));

                TPackageNode Package = null;
                foreach (TreeNode N in Tree.Nodes) { if (N is TPackageNode) Package = N as TPackageNode; }
                Package.SaveContentToFile(Constants.PackagesFolder + "Concrete copy.package");
                // The constructor takes only the file name, not the full path used when saving.
                TPackageNode Reloaded = new TPackageNode("Concrete copy.package");
                Console.WriteLine("Package saved and reloaded: '" + Reloaded.Text + "', " + Reloaded.Nodes.Count + " node(s), icon " + Reloaded.ImageKey);
                // A Ctrl-drag copy of the package into the Tools folder.
                Tree.InsertNode(Package.Clone() as TreeNode, Tree.Nodes[0]);

                ToolStripMenuItem Groups = new ToolStripMenuItem("Groups", null, new ToolStripMenuItem("Edit menu..."), new ToolStripSeparator());
                Tree.FillGroupsMenu(Groups, null);
                Print("Groups menu:", Groups.DropDownItems, "  ");
                ToolStripMenuItem Forms = new ToolStripMenuItem("Forms", null, new ToolStripMenuItem("Open..."), new ToolStripSeparator());
                Tree.FillFormsMenu(Forms, (s, e) => { });
                Print("Forms menu:", Forms.DropDownItems, "  ");
            }
            finally
            {
                File.Delete(Constants.PackagesFolder + "Concrete.package");
                File.Delete(Constants.PackagesFolder + "Concrete copy.package");
                File.Delete(Constants.PublicMenuDefinition);
                File.Delete(Constants.TemplatesFolder + "Beam.clc");
            }
        }

        /// <summary>
        /// Walks tree nodes or menu items recursively, adding two spaces of indent per level;
        /// nested calls pass a null title so that only the top level prints one.
        /// </summary>
        static void Print(string Title, System.Collections.IEnumerable Items, string Indent)
        {
            if (Title != null) Console.WriteLine(Title);
            foreach (object O in Items)
            {
                TreeNode N = O as TreeNode;
                ToolStripItem I = O as ToolStripItem;
                if (N != null) Console.WriteLine(Indent + N.GetType().Name + " '" + N.Text + "' " + N.ToolTipText);
                else Console.WriteLine(Indent + (I.Text == "" ? "----" : I.Text) + (I.Image != null ? " [icon]" : "") +
                    ((I as ToolStripMenuItem)?.Checked == true ? " [checked]" : ""));
                if (N != null) Print(null, N.Nodes, Indent + "  ");
                else if (I is ToolStripMenuItem) Print(null, (I as ToolStripMenuItem).DropDownItems, Indent + "  ");
            }
        }

        static void Word(string FileName)
        {
            // One bold 11-point font serves the picture, the header text box and the first body
            // text.
            System.Drawing.Font F = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 11f, FontStyle.Bold);
            Bitmap Picture = new Bitmap(240, 120);
            using (Graphics G = Graphics.FromImage(Picture))
            {
                G.Clear(System.Drawing.Color.White);
                G.FillEllipse(Brushes.SteelBlue, 10, 10, 220, 100);
                G.DrawString("OpenXMLTools", F, Brushes.White, 60, 50);
            }
            // Disposing the document at the end of the using block is what saves it, so the path
            // is printed only after that.
            using (WordprocessingDocument Doc = WordprocessingDocument.Create(FileName, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                MainDocumentPart Main = Doc.AddMainDocumentPart();
                Main.Document = new Document(new Body());
                HeaderPart Header = Main.AddNewPart<HeaderPart>();
                Header.Header = new Header(new Paragraph(OpenXMLTools.TextBox("Page <PAGE> of <PAGES>", F, System.Drawing.Color.DarkRed, "right", 0, 0)));
                Body B = Main.Document.Body;
                B.Append(OpenXMLTools.Text("Report written with OpenXMLTools: page <GENERAL.PAGE> of <GENERAL.PAGES>.", F));
                B.Append(OpenXMLTools.Image(Main, Picture));
                B.Append(new Paragraph(OpenXMLTools.ImageBehindText(Main, Picture, new System.Drawing.Rectangle(300, 0, 120, 60)),
                    OpenXMLTools.TextRun("Text over a picture behind it.", new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 10f, FontStyle.Italic | FontStyle.Underline), System.Drawing.Color.Black)));
                // The section properties go last in the body and link the header by the
                // relationship id of its part; without this reference the header part is not shown
                // on any page.
                B.Append(new SectionProperties(new HeaderReference() { Type = HeaderFooterValues.Default, Id = Main.GetIdOfPart(Header) }));
            }
            Console.WriteLine("Wrote " + Path.GetFullPath(FileName));
        }
    }
}
