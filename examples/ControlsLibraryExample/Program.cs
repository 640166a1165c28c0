/*
 * Main fills a DataTable, an ImageList and a set of combo items, docks the four controls in one
 * form and runs it. The Shown handler opens the symbol table window at the form's top-right
 * corner. Under -auto, the same handler then clicks a header through the grid subclass, checks a
 * filter entry, inserts a symbol through the symbol table's button and prints each result. Closing
 * the form ends Application.Run, which lets Main return.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlsLibrary;

namespace ControlsLibraryExample
{
    /// <summary>
    /// One window with ControlsLibrary's controls: a TFilteredGrid (click the triangle of a column header
    /// to filter), a TImageListBox, a combo box of TComboboxItems and an editor bound to the shared
    /// SymbolTable. With -auto it filters the grid and picks a symbol itself, prints the results and closes.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Exposes the protected header-click handler so that code can open a column's filter
        /// without a mouse.
        /// </summary>
        class TGrid : TFilteredGrid
        {
            public void ClickTriangle(int Column)
            {
                // Row index -1 marks the header row, and 5,5 is the click point inside that cell.
                OnColumnHeaderMouseClick(new DataGridViewCellMouseEventArgs(Column, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            DataTable T = new DataTable();
            T.Columns.Add("Member");
            T.Columns.Add("Material");
            T.Rows.Add("Beam B1", "C30/37");
            T.Rows.Add("Column C1", "C40/50");
            T.Rows.Add("Slab S1", "C30/37");
            // Two rows share C30/37, so checking only that material should leave two of the three
            // rows.
            TGrid Grid = new TGrid() { Dock = DockStyle.Top, Height = 140, DataSource = T };

            ImageList Images = new ImageList();
            foreach (Color C in new[] { Color.Red, Color.Blue })
            {
                Bitmap B = new Bitmap(16, 16);
                Graphics.FromImage(B).Clear(C);
                // Color.Name gives the keys Red and Blue, which the List.Add calls below refer to.
                Images.Images.Add(C.Name, B);
            }
            TImageListBox List = new TImageListBox() { Dock = DockStyle.Left, Width = 140, Images = Images };
            List.Add("Red item", "Red");
            List.Add("Blue item", "Blue");

            ComboBox Combo = new ComboBox() { Dock = DockStyle.Bottom, DropDownStyle = ComboBoxStyle.DropDownList };
            Combo.Items.AddRange(new object[] { new TComboboxItem("Concrete", 25d), new TComboboxItem("Steel", 78.5d) });
            // Index 0 makes SelectedItem non-null, which the -auto printout relies on when it
            // casts to TComboboxItem.
            Combo.SelectedIndex = 0;

            ExtendedTextBox ETB = new ExtendedTextBox() { Dock = DockStyle.Fill, Text = "σ = N / A;\r\n" };
            SymbolTable.SetETB(ETB);

            Form F = new Form() { Text = "ControlsLibrary example", Size = new Size(520, 360) };
            // Docking lays out controls from the end of the collection, so the Fill editor comes
            // first and takes the space the other three leave.
            F.Controls.AddRange(new Control[] { ETB, List, Combo, Grid });
            F.Shown += (Sender, EventArg) =>
            {
                // Inside Shown, F.Right and F.Top are the edges of the placed window.
                SymbolTable.Show(new Point(F.Right, F.Top));
                if (!args.Contains("-auto"))
                    return;
                Grid.ClickTriangle(1);
                // First throws if the header click added no CheckedListBox to the grid.
                CheckedListBox Filter = Grid.Controls.OfType<CheckedListBox>().First();
                Filter.SetItemChecked(Filter.Items.IndexOf("C30/37"), true);
                ETB.Focus();
                // DoEvents processes pending messages so the check and focus change take effect
                // before RowFilter and Count are read.
                Application.DoEvents();
                Console.WriteLine("Filter " + T.DefaultView.RowFilter + " shows " + T.DefaultView.Count + " of " + T.Rows.Count + " rows");
                Console.WriteLine("Image list: " + string.Join(", ", List.Items.Cast<object>()) + "; combo: " + Combo.SelectedItem + " = " + ((TComboboxItem)Combo.SelectedItem).Value);
                // Moving the caret to the end makes the picked symbol follow the existing text.
                ETB.Select(ETB.TextLength, 0);
                // The symbol buttons are looked up inside the symbol table form's first child
                // control.
                Application.OpenForms.OfType<TSymbolTable>().First().Controls[0].Controls.OfType<Button>().First(B => B.Text == "τ").PerformClick();
                Console.WriteLine("Editor after picking τ: " + ETB.Text.Replace("\r\n", " "));
                F.Close();
            };
            Application.Run(F);
        }
    }
}
