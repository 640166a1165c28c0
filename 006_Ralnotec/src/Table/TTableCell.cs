/*
 * Represents one table cell: its position, value, formatting overrides, span and measured size.
 * Font and padding fall back from cell to row to table when unset. GetSize turns the value, or
 * text from a prior WrapText call, into a string, measures it, and spreads the size over the cells
 * that the span covers. Changing Value or Padding clears Drawn.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Ralnotec.Table
{
  public class TTableCell
  {
    internal TTable Table;
    internal TMetafile MF;


    internal int RowIndex;
    internal int ColIndex;

    internal RectangleF CellRectangle;
    internal RectangleF ContentRectangle = new RectangleF(0, 0, 0, 0);
    internal string Txt = "";

    internal bool Drawn;
    internal bool HiddenBySpan;
    internal VCSize Size;

    public Font Font;
    public Brush BackBrush;
    private Color _BackColor;
    public Color BackColor
    {
      get => _BackColor;
      set
      {
        _BackColor = value;
        BackBrush = new SolidBrush(value);
      }
    }


    private object _Value;
    public object Value
    {
      get => _Value;
      set { _Value = value; Drawn = false; }
    }

    public ContentAlignment? Alignment;
    internal TPadding _Padding;
    public TPadding Padding
    {
      get
      {
        // The first read creates padding 5, after which GlobalPadding stops falling back to the
        // row or the table.
        if (_Padding == null)
          _Padding = new TPadding(5);
        return _Padding;
      }
      set
      {
        _Padding = value;
        Drawn = false;
      }
    }

    private string WrapedText;

    public int ColSpan = 1;
    public int RowSpan = 1;

    /// <summary>
    /// Reads the backing fields, not the Padding properties, so no default padding is created by
    /// this check.
    /// </summary>
    internal TPadding GlobalPadding => _Padding ?? Table[RowIndex]._Padding ?? Table.Padding;

    public TTableCell(TTable _Table, int _RowIndex, int _ColIndex)
    {
      Table = _Table;
      RowIndex = _RowIndex;
      ColIndex = _ColIndex;
    }

    /// <summary>
    /// Yields the other cells covered by the span, clipped to the table's size and excluding this
    /// cell. For example, cell (2,1) with ColSpan 2 and RowSpan 1 yields only (2,2).
    /// </summary>
    internal IEnumerable<TTableCell> SpanCells
    {
      get
      {
        for (int C = ColIndex; C < Math.Min(ColIndex + ColSpan, Table.Columns.Length); C++)
          for (int R = RowIndex; R < Math.Min(RowIndex + RowSpan, Table.Rows.Count); R++)
            if (C > ColIndex || R > RowIndex)
              yield return Table[R][C];
      }
    }

    internal void GetSize()
    {
      if (!HiddenBySpan)
      {
        // Text already wrapped by WrapText takes precedence over the raw value.
        Txt = CF.ObjectToCompString(WrapedText ?? Value ?? "", eOpType.Undefined);
        Size = CF.GetTextSize(Font ?? Table.Rows[RowIndex].Font ?? Table.Font, Txt);
        ContentRectangle = new RectangleF(0, 0, Size.Width + 1, Size.Up + Size.Down);
        ResizeSpanCells();
      }
    }

    /// <summary>
    /// Splits this cell's size evenly among the covered cells; for example, width 120 with ColSpan
    /// 3 gives each covered cell 40. This cell keeps its full ContentRectangle.
    /// </summary>
    internal void ResizeSpanCells()
    {
      RectangleF R = new RectangleF(0, 0, Size.Width / ColSpan, (Size.Up + Size.Down) / RowSpan);
      foreach (TTableCell C in SpanCells)
        C.ContentRectangle = R;
    }

    /// <summary>
    /// The usable width is the column width minus left and right padding; the result stays in
    /// WrapedText and is used by later GetSize calls.
    /// </summary>
    internal void WrapText(double Width)
    {
      WrapedText = CF.WrapText(CF.ObjectToCompString(Value ?? "", eOpType.Undefined), Font ?? Table.Rows[RowIndex].Font ?? Table.Font, Width - (GlobalPadding.Left + GlobalPadding.Right));
    }

  }
}
