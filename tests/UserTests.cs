/*
 * Works on the user interface library's menu, packages and Word export using real files under the
 * Constants folders. Each test puts back or deletes what it created in a finally block. The menu
 * test takes the user menu definition out of the way, so that TMenuTree loads from the public
 * definition plus the .package files on disk. The package test writes a package from a folder
 * node, rewrites it from its loaded content, and checks that a clone keeps it whole. The Word test
 * writes a .docx with OpenXMLTools and reads it back with the OpenXml SDK.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Ralnotec;
using User;
using Xunit;

namespace Tests
{
    public class UserTests
    {
        private static TDirNode Folder(string Text, bool Active, params TreeNode[] Children)
        {
            TDirNode D = new TDirNode() { Text = Text, Active = Active };
            D.Nodes.AddRange(Children);
            return D;
        }

        [Fact]
        public void MenuFallsBackToThePublicXmlAddsPackagesOnDiskAndSavesWhatItLoads()
        {
            // GetTempFileName creates an empty file; it holds a copy of any existing user menu
            // until the finally block restores it.
            string Kept = Path.GetTempFileName(), Package = Constants.PackagesFolder + "UserTestsMenu.package";
            bool HadUserMenu = File.Exists(Constants.UserMenuDefinition);
            if (HadUserMenu) { File.Copy(Constants.UserMenuDefinition, Kept, true); File.Delete(Constants.UserMenuDefinition); }
            Directory.CreateDirectory(Constants.PackagesFolder);
            bool HadPublicMenu = File.Exists(Constants.PublicMenuDefinition);
            // A minimal public menu is written only if none exists. Its CLC node has Active="0",
            // so the test can check that the attribute is read.
            if (!HadPublicMenu) File.WriteAllText(Constants.PublicMenuDefinition, "<Tree><DIR Text=\"@Tools\" ImageKey=\"Folder\" Active=\"1\">" +
                "<CLC FullPath=\"Beam.clc\" ImageKey=\"\" Active=\"0\" /></DIR></Tree>");
            try
            {
                // The package is written before the tree is built, so TMenuTree finds it in the
                // packages folder. It is identified by its file name in ToolTipText, while Text
                // comes from the folder node.
                Folder("Menu test package", true, new TCLCNode("Beam", "Beam.clc")).SaveAsPackage(Package);
                TMenuTree Tree = new TMenuTree();
                TPackageNode Found = Tree.Nodes.OfType<TPackageNode>().Single(P => P.ToolTipText == "UserTestsMenu.package");
                Assert.Equal("Menu test package", Found.Text);
                // The content of the public menu is known only when this test wrote it.
                if (!HadPublicMenu)
                    Assert.False(((TNode)Tree.Nodes.OfType<TDirNode>().Single(D => D.Text == "@Tools").Nodes[0]).Active);

                // Saving, loading again and saving again must give identical text. The final load
                // must still show the package once, not once from the saved menu and once from the
                // disk.
                Tree.SaveToXML();
                string Saved = File.ReadAllText(Constants.UserMenuDefinition);
                new TMenuTree().SaveToXML();
                Assert.Equal(Saved, File.ReadAllText(Constants.UserMenuDefinition));
                Assert.Single(new TMenuTree().Nodes.OfType<TPackageNode>(), P => P.ToolTipText == "UserTestsMenu.package");
            }
            finally
            {
                File.Delete(Package);
                if (!HadPublicMenu) File.Delete(Constants.PublicMenuDefinition);
                File.Delete(Constants.UserMenuDefinition);
                File.Delete(Constants.UserMenuDefinition + ".backup");
                // Kept always exists, but it holds the user menu only when one was there before.
                if (HadUserMenu) File.Copy(Kept, Constants.UserMenuDefinition);
                File.Delete(Kept);
            }
        }

        [Fact]
        public void PackageSavedFromItsContentReloadsAndCopiesWhole()
        {
            Directory.CreateDirectory(Constants.PackagesFolder);
            try
            {
                // The inactive subfolder and the ImageKey set on the next line check that both
                // survive saving.
                TDirNode Steel = Folder("Steel", true, new TCLCNode("Column", "Column.clc"), Folder("Joints", false));
                Steel.ImageKey = "Package";
                Steel.SaveAsPackage(Constants.PackagesFolder + "UserTestsA.package");
                // B is written from the content loaded out of A, so reloading B checks both the
                // writing and the reading of packages.
                new TPackageNode("UserTestsA.package").SaveContentToFile(Constants.PackagesFolder + "UserTestsB.package");

                TPackageNode Reloaded = new TPackageNode("UserTestsB.package");
                Assert.Equal("Steel", Reloaded.Text);
                Assert.Equal("Package", Reloaded.ImageKey);
                // CLC nodes are compared by their file path in ToolTipText and folders by their
                // Text, in order.
                Assert.Equal(new[] { "Column.clc", "Joints" }, Reloaded.Nodes.Cast<TreeNode>().Select(N => N is TCLCNode ? N.ToolTipText : N.Text));
                Assert.False(((TNode)Reloaded.Nodes[1]).Active);

                // A Ctrl-drag copy
                TPackageNode Copy = (TPackageNode)Reloaded.Clone();
                Assert.False(((TNode)Copy.Nodes[1]).Active);
                // Of the clone's two child nodes, only one becomes a drop-down entry of its menu
                // item.
                ToolStripMenuItem Item = Copy.GetMenuItem(true, null);
                Assert.Equal("Steel", Item.Text);
                Assert.NotNull(Item.Image);
                Assert.Single(Item.DropDownItems);
            }
            finally
            {
                File.Delete(Constants.PackagesFolder + "UserTestsA.package");
                File.Delete(Constants.PackagesFolder + "UserTestsB.package");
            }
        }

        /// <summary>
        /// A page-number text, a text box and an image, written with OpenXMLTools into a .docx and
        /// read back with the OpenXml SDK.
        /// </summary>
        [Fact]
        public void WordExportWritesPageFieldsATextBoxAndAnImage()
        {
            string FileName = Path.Combine(Path.GetTempPath(), "UserTests.docx");
            System.Drawing.Font F = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 11f);
            // The bitmap's pixels don't matter; the test only checks that the image part is stored
            // and not empty.
            using (System.Drawing.Bitmap Picture = new System.Drawing.Bitmap(40, 20))
            using (WordprocessingDocument Doc = WordprocessingDocument.Create(FileName, WordprocessingDocumentType.Document))
            {
                MainDocumentPart Main = Doc.AddMainDocumentPart();
                // "<PAGE>" and "<PAGES>" are turned into Word fields, so only the literal parts
                // remain as Text elements.
                Main.Document = new Document(new Body(OpenXMLTools.Text("Page <PAGE> of <PAGES>", F),
                    new Paragraph(OpenXMLTools.TextBox("Box", F, System.Drawing.Color.Red, "right", 0, 0)), OpenXMLTools.Image(Main, Picture)));
            }
            try
            {
                // Disposing the first using block saved the package, so it can be reopened
                // read-only here.
                using (WordprocessingDocument Doc = WordprocessingDocument.Open(FileName, false))
                {
                    Body B = Doc.MainDocumentPart.Document.Body;
                    // Both fields carry the MERGEFORMAT switch; PAGES becomes the NUMPAGES field
                    // code.
                    Assert.Equal(new[] { " PAGE   \\* MERGEFORMAT ", " NUMPAGES   \\* MERGEFORMAT " }, B.Descendants<FieldCode>().Select(C => C.Text));
                    Assert.Equal(new[] { "Page ", " of ", "Box" }, B.Descendants<Text>().Select(T => T.Text));
                    Assert.Single(B.Descendants<DocumentFormat.OpenXml.Vml.TextBox>());
                    ImagePart Image = Doc.MainDocumentPart.ImageParts.Single();
                    // The image in the body refers to the image part through its relationship id.
                    Assert.Equal(Doc.MainDocumentPart.GetIdOfPart(Image), B.Descendants<DocumentFormat.OpenXml.Drawing.Blip>().Single().Embed.Value);
                    Assert.True(Image.GetStream().Length > 0);
                }
            }
            finally
            {
                File.Delete(FileName);
            }
        }
    }
}
