/*
 * Holds settings for one table column and enumerates that column's cells by taking the cell at its
 * index from each row, in row order. Each BackColor assignment creates a new SolidBrush.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Ralnotec.Table
{
  public class TTableColumn
  {
    public double Width;
    public bool Wrap;
    public ContentAlignment? Alignment;
    public Brush BackBrush;
    private Color _BackColor;
    internal float cX;

    public Color BackColor
    {
      get => _BackColor;
      set
      {
        _BackColor = value;
        BackBrush = new SolidBrush(value);
      }
    }

    private TTable Table;
    private int ColIndex;

    public IEnumerable<TTableCell> Cells
    {
      get
      {
        foreach (TTableRow Row in Table.Rows)
          yield return Row.Cells[ColIndex];
      }
    }

    public bool Visible = true;

    public TTableColumn(TTable _Table, int _ColIndex)
    {
      Table = _Table;
      ColIndex = _ColIndex;
    }

  }
}
