/*
 * Tests TFilteredGrid's column filters by driving a subclass. A header click opens the filter's
 * CheckedListBox, the wanted items are checked, and the private ApplyFilter is invoked by
 * reflection. Each result is read from the bound DataTable's DefaultView.
 */
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControlsLibrary;
using Xunit;

namespace Tests
{
    public class ControlsLibraryTests
    {
        /// <summary>
        /// Exposes the filter list, which is the first CheckedListBox among the grid's child
        /// controls.
        /// </summary>
        private class TGrid : TFilteredGrid
        {
            public CheckedListBox List { get { return Controls.OfType<CheckedListBox>().First(); } }

            public void Open(int Column)
            {
                // Row index -1 makes the click a column-header click.
                OnColumnHeaderMouseClick(new DataGridViewCellMouseEventArgs(Column, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
            }

            /// <summary>
            /// Clicks the filter triangle of a column, checks the given values and lets the list lose focus.
            /// </summary>
            public void Filter(int Column, params string[] Values)
            {
                Open(Column);
                for (int i = 0; i < List.Items.Count; i++)
                    List.SetItemChecked(i, Values.Contains(List.Items[i].ToString()));
                // Stands in for the list losing focus. It depends on the private method keeping
                // the name ApplyFilter.
                typeof(TFilteredGrid).GetMethod("ApplyFilter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            }
        }

        private static TGrid Grid()
        {
            DataTable T = new DataTable();
            T.Columns.Add("City");
            // The space in this name shows why the filter clause brackets column names.
            T.Columns.Add("Kind of");
            T.Rows.Add("Brno", "a");
            T.Rows.Add("O'Hara", "b");
            T.Rows.Add("Brno", "b");
            T.Rows.Add("Praha", "a");
            // The BindingContext lets the DataSource bind without a parent form.
            TGrid G = new TGrid() { BindingContext = new BindingContext(), DataSource = T };
            return G;
        }

        [Fact]
        public void ColumnFiltersNarrowTheTableAndCombineWithAnd()
        {
            TGrid G = Grid();
            DataTable T = (DataTable)G.DataSource;
            // Two Brno rows plus O'Hara leave 3 rows.
            G.Filter(0, "Brno", "O'Hara");
            // The list holds each value once; quotes in values are doubled in the clause.
            Assert.Equal(new[] { "Brno", "O'Hara", "Praha" }, G.List.Items.Cast<string>());
            Assert.Equal("([City]='Brno' OR [City]='O''Hara')", T.DefaultView.RowFilter);
            Assert.Equal(3, T.DefaultView.Count);

            // The second column's clause is joined with AND, leaving Brno/b and O'Hara/b, so 2
            // rows.
            G.Filter(1, "b");
            Assert.Equal("([City]='Brno' OR [City]='O''Hara') AND ([Kind of]='b')", T.DefaultView.RowFilter);
            Assert.Equal(2, T.DefaultView.Count);

            // Reopening a filtered column checks its values again; unchecking all drops that column's clause.
            G.Filter(0, "Brno", "O'Hara");
            // Reopening column 0 checks Brno and O'Hara, matching its current filter.
            G.Open(0);
            Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => G.List.GetItemChecked(i)));
            G.Filter(0);
            Assert.Equal("([Kind of]='b')", T.DefaultView.RowFilter);
            G.Filter(1);
            // Once both columns are cleared, the filter is the empty string.
            Assert.Equal("", T.DefaultView.RowFilter);
        }
    }
}
