/*
 * Holds one table row: the cells it creates on construction, a lazily created padding, pens, font,
 * background and height. Through IMyList it reports its cell count and returns whole TTableCell
 * objects by index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ralnotec.Table
{
  public class TTableRow : IMyList
  {
    public TTableCell[] Cells;
    public TTableCell this[int Index] { get { return Cells[Index]; } }

    internal TPadding _Padding;
    public TPadding Padding
    {
      get
      {
        // The first read creates padding 10; TTableCell.GlobalPadding checks _Padding, so row
        // padding counts only once it is set or read.
        if (_Padding == null)
          _Padding = new TPadding(10);

        return _Padding;
      }
      set { _Padding = value; }
    }

    public Pen BorderPen;
    public Pen BottomBorderPen;
    public Font Font;
    public Brush BackBrush;
    private Color _BackColor;

    public float Height;
    internal float cY;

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
    private int RowIndex;

    public TTableRow(TTable _Table, int _RowIndex, int Columns)
    {
      Table = _Table;
      RowIndex = _RowIndex;

      // Each cell receives its table, row index and column index here, which its fallbacks and
      // span logic rely on.
      Cells = new TTableCell[Columns];

      for (int i = 0; i < Columns; i++)
        Cells[i] = new TTableCell(Table, RowIndex, i);
    }

    int IMyList.Count => Cells.Length;
    void IMyList.SetValue(int Index, object Value)
    {
    }
    object IMyList.GetValue(int Index)
    {
      return Cells[Index];
    }
  }
}
