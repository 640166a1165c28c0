/*
 * Adds per-column value filters to a DataGridView bound to a DataTable. Each header gets a small
 * triangle at its left edge, painted red while the column's Tag holds a filter clause. A click on
 * that edge opens a shared checked list of the column's distinct values. When the list loses
 * focus, the checked values become an OR clause stored in the column's Tag. Clauses from every
 * filtered column are then ANDed into the table's DefaultView.RowFilter, so the column Tags carry
 * filter state between calls.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace ControlsLibrary
{
	public class TFilteredGrid : DataGridView
	{
		/// <summary>
		/// One list serves every column; its Tag records which column it is open for.
		/// </summary>
		private CheckedListBox ListBox = new CheckedListBox() { Height = 200 };

		public TFilteredGrid()
		{
			this.CellPainting += new DataGridViewCellPaintingEventHandler(TFilteredGrid_CellPainting);

			ListBox.Parent = this;
			ListBox.Visible = false;
			ListBox.CheckOnClick = true;
			// Closing by focus loss is the only path that applies the chosen filter.
			ListBox.LostFocus += (Sender, EventArg) => ApplyFilter();
		}

		private void TFilteredGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// Row -1 is the header row; column -1 is the top-left corner cell, which is painted
			// normally.
			if (e.RowIndex == -1 && e.ColumnIndex >= 0)
			{
				e.PaintBackground(e.ClipBounds, true);

				e.Graphics.DrawString(Columns[e.ColumnIndex].HeaderText, e.CellStyle.Font, new SolidBrush(e.CellStyle.ForeColor), e.CellBounds.Left + 15, e.CellBounds.Top + 3);
				PointF[] TrianglePoints = new PointF[3]
				{
					new PointF(e.CellBounds.Left+2, e.CellBounds.Top+5),
					new PointF(e.CellBounds.Left+12, e.CellBounds.Top+5),
					new PointF(e.CellBounds.Left+7, e.CellBounds.Top+15)
				};
				bool flag = Columns[e.ColumnIndex].Tag != null && Columns[e.ColumnIndex].Tag.ToString() != "";//Filter ON/OFF
				e.Graphics.FillPolygon(flag ? Brushes.Red : Brushes.DarkGray, TrianglePoints);

				e.Handled = true;
			}
			else
				e.Paint(e.ClipBounds, e.PaintParts);
		}

		protected override void OnColumnHeaderMouseClick(DataGridViewCellMouseEventArgs e)
		{
			// The 15-pixel zone matches the triangle drawn in the header; clicks to its right keep
			// normal header behaviour, such as sorting.
			if (e.X < 15)
				ShowFilter(e.ColumnIndex);
			else
				base.OnColumnHeaderMouseClick(e);
		}

		private void ShowFilter(int ColIndex)
		{
			ListBox.Items.Clear();
			int MaxLength = 0;
			// Expects DataSource to be a DataTable whose column order matches the grid, since the
			// grid index is used as the row index.
			foreach (DataRow R in (DataSource as DataTable).Rows)
				if (!ListBox.Items.Contains(R[ColIndex].ToString()))
				{
					ListBox.Items.Add(R[ColIndex].ToString());
					MaxLength = Math.Max(MaxLength, R[ColIndex].ToString().Length);
				}
			// An item is checked when its quote-doubled text appears in the saved clause as a whole
			// quoted value; the closing bracket becomes " OR " so the last value is found alike.
			string Clause = (Columns[ColIndex].Tag ?? "").ToString().TrimEnd(')') + " OR ";
			for (int i = 0; i < ListBox.Items.Count; i++)
				ListBox.SetItemChecked(i, Clause.Contains("='" + ListBox.Items[i].ToString().Replace("'", "''") + "' OR "));

			ListBox.Location = new Point(GetColumnDisplayRectangle(ColIndex, true).Left, 20);
			// Roughly 5 pixels per character: a 30-character value gives 180; anything under 24
			// characters stays at 150.
			ListBox.Width = Math.Max(150, 30 + 5 * MaxLength);
			ListBox.Visible = true;
			ListBox.Focus();
			ListBox.Tag = ColIndex;
		}

		private void ApplyFilter()
		{
			ListBox.Visible = false;
			int ColIndex = (int)ListBox.Tag;
			string ColName = Columns[ColIndex].Name;
			if (ListBox.CheckedItems.Count > 0)
			{
				string CI = "";
				// Brackets and backslashes in the name are escaped for the filter syntax, and
				// quotes in values are doubled.
				foreach (Object O in ListBox.CheckedItems)
					CI += " OR [" + ColName.Replace("\\", "\\\\").Replace("]", "\\]") + "]='" + O.ToString().Replace("'", "''") + "'";
				// Substring(4) strips the leading " OR ", so values a and b give ([Col]='a' OR
				// [Col]='b').
				Columns[ColIndex].Tag = "(" + CI.Substring(4) + ")";
				Columns[ColIndex].HeaderCell.Style.Font = new Font(Font, FontStyle.Bold);
				Columns[ColIndex].HeaderCell.Style.ForeColor = Color.Red;
			}
			else
			{
				Columns[ColIndex].Tag = "";
				Columns[ColIndex].HeaderCell.Style.Font = new Font(Font, FontStyle.Regular);
				Columns[ColIndex].HeaderCell.Style.ForeColor = DefaultCellStyle.ForeColor;
			}

			string Filter = "";
			foreach (DataGridViewColumn col in Columns)
				if ((col.Tag ?? "").ToString() != "")
					Filter += " AND " + col.Tag.ToString();
			// Substring(5) strips the leading " AND ".
			if (Filter != "")
				(DataSource as DataTable).DefaultView.RowFilter = Filter.Substring(5);
			else
				(DataSource as DataTable).DefaultView.RowFilter = "";
		}
	}
}
