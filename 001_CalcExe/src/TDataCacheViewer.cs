/*
 * A resizable tool window that shows a data cache as a tree, with the cache's entries, its library
 * items and its members as three top-level nodes.
 */
using System.Windows.Forms;
using Ralnotec;
using System.ComponentModel;
using System.Drawing;

namespace CalcExe
{
    public class TDataCacheViewer : Form
    {
        private IContainer components;
        private TStructureViewer Tree;



        public TDataCacheViewer()
        {
            InitializeComponent();
        }





        /// <summary>
        /// Rebuilds the tree on each call, showing an empty window for a null cache; Show returns
        /// without waiting for the window to close.
        /// </summary>
        public void MyShow(TDataCache DataCache)
        {
            Tree.Clear();

            if (DataCache != null)
            {
                Tree.AddNode("DataCache", DataCache, true);
                Tree.AddNode("LibraryItems", DataCache.LibraryItems, true);
                Tree.AddNode("Members",      DataCache.Members, true);
            }
            Show();
        }




        #region Windows Generated Code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Tree = new Ralnotec.TStructureViewer();
            this.SuspendLayout();
            // 
            // Tree
            // 
            this.Tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Tree.Location = new System.Drawing.Point(0, 0);
            this.Tree.Name = "Tree";
            this.Tree.Size = new System.Drawing.Size(292, 559);
            this.Tree.TabIndex = 0;
            // 
            // TDataCacheViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 559);
            this.Controls.Add(this.Tree);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "TDataCacheViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "TDataCacheViewer";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
