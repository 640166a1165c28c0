/*
 * Lays out and paints a grid of cells with spanning, padding, alignment and backgrounds. DrawBMP
 * works in order: it marks cells covered by spans, wraps and measures cell contents, sizes rows
 * and columns and their offsets, then paints column and row backgrounds, each cell's content and
 * grid box, the outer border and row borders. Calculate evaluates cell values that are instruction
 * lists. Rows come into being on demand through the indexer, while the constructor fixes the
 * column count.
 */
using Ralnotec.DynamicGraphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml;

namespace Ralnotec.Table
{
    public class TTable : IVisualComponent, IMyList
    {
        public TTableColumn[] Columns;
        /// <summary>
        /// Reading a row past the end appends empty rows up to it, each with one cell per column;
        /// e.g. this[4] on a 2-row table adds rows 2, 3 and 4.
        /// </summary>
        public TTableRow this[int Index]
        {
            get
            {
                while (Index >= Rows.Count)
                    Rows.Add(new TTableRow(this, Rows.Count, Columns.Length));
                return Rows[Index];
            }
        }
        public List<TTableRow> Rows = new List<TTableRow>();
        /// <summary>
        /// Row by row, left to right; a lazy sequence over the rows as they are when enumerated.
        /// </summary>
        public IEnumerable<TTableCell> Cells
        {
            get
            {
                foreach (TTableRow R in Rows)
                    foreach (TTableCell C in R.Cells)
                        yield return C;
            }
        }
        /// <summary>
        /// Set by DrawBMP; cell rectangles are placed from its top-left.
        /// </summary>
        public RectangleF TableRect;
        /// <summary>
        /// Last fallback font, after the cell's and the row's own.
        /// </summary>
        public Font Font = new Font("Arial", 13, FontStyle.Regular, GraphicsUnit.Pixel);
        public TPadding Padding = new TPadding(10);
        public Pen BorderPen = new Pen(Color.Black, 2);
        /// <summary>
        /// Box drawn round every shown cell; BorderPen outlines the whole table.
        /// </summary>
        public Pen GridPen = new Pen(Color.Silver, 1);



        #region public methods
        public TTable(int _Columns)
        {
            Columns = new TTableColumn[_Columns];
            for (int C = 0; C < _Columns; C++)
                Columns[C] = new TTableColumn(this, C);
        }
        /// <summary>
        /// Returns the table itself as the component to lay out and draw.
        /// </summary>
        public IVisualComponent Draw()
        {
            return this;
        }
        #endregion

        #region IVisualComponent methods
        /// <summary>
        /// Only cells holding an instruction list need work here; other values are used as they
        /// stand.
        /// </summary>
        void IVisualComponent.Calculate(TContext Context)
        {
            foreach (TTableRow R in Rows)
                foreach (TTableCell C in R.Cells)
                    if (C.Value is InstructionList)
                        (C.Value as InstructionList).Calculate(Context);
        }
        void IVisualComponent.DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent Container)
        {
            GetHiddenCells();
            // Only wrapping columns with a set width wrap, and only their cells that are not
            // instruction lists.
            foreach (TTableColumn C in Columns.Where(c => c.Wrap && c.Width > 0))
                foreach (TTableCell Cell in C.Cells.Where(C0 => !(C0.Value is InstructionList)))
                    Cell.WrapText(C.Width);
            // Every cell not marked Drawn is measured before GetGridSize sizes rows and columns
            // from the cells' content rectangles.
            foreach (TTableCell Cell in Cells.Where(C => !C.Drawn))
                Cell.GetSize();
            GetGridSize();
            // Table size is the right edge of the last column and the bottom of the last row, so
            // at least one row must exist. Example: columns at cX 0 and 80 with widths 80 and 120
            // give width 200.
            TableRect = new RectangleF(Container.X, Container.Y, Columns[Columns.Length - 1].cX + Convert.ToSingle(Columns[Columns.Length - 1].Width), Rows[Rows.Count - 1].cY + Rows[Rows.Count - 1].Height);
            // Column backgrounds first, then row backgrounds over them, then cell backgrounds over
            // both in PasteCell.
            foreach (TTableColumn C in Columns.Where(c => c.BackBrush != null))
                Context.MF.FillRectangle(C.BackBrush, TableRect.Left + C.cX, TableRect.Top, (float)C.Width, TableRect.Height);
            foreach (TTableRow R in Rows.Where(r => r.BackBrush != null))
                Context.MF.FillRectangle(R.BackBrush, TableRect.Left, TableRect.Top + R.cY, TableRect.Width, R.Height);
            // Every cell gets its rectangle, hidden columns included, but only cells of visible
            // columns are painted.
            for (int R = 0; R < Rows.Count; R++)
                for (int C = 0; C < Columns.Length; C++)
                {
                    Rows[R].Cells[C].CellRectangle = GetCellRectangle(R, C);
                    if (Columns[C].Visible)
                        PasteCell(Context, Rows[R].Cells[C]);
                }
            // Outer border and row borders come after the cells so the cell backgrounds do not
            // paint over them.
            Context.MF.DrawRectangle(BorderPen, TableRect.Left, TableRect.Top, TableRect.Width, TableRect.Height);
            foreach (TTableRow r in Rows)
            {
                if (r.BorderPen != null)
                    Context.MF.DrawRectangle(r.BorderPen, TableRect.Left, TableRect.Top + r.cY, TableRect.Width, r.Height);
                if (r.BottomBorderPen != null)
                    Context.MF.DrawLine(r.BottomBorderPen, TableRect.Left, TableRect.Top + r.cY + r.Height, TableRect.Right, TableRect.Top + r.cY + r.Height);
            }
            Context.SizeStack.Enlarge(TableRect.Left, TableRect.Top, TableRect.Right + 1, TableRect.Bottom + 1);
            // In the Builder application, the visual components inside cell instruction lists get
            // zero width once the table is drawn.
            if (Constants.App == eApplication.Builder)
                HideVCs();
        }
        /// <summary>
        /// Exports column widths and each cell's value as text, row by row; spans, fonts and
        /// colours are not written.
        /// </summary>
        void IVisualComponent.ExportToXML(TContext Context, int ActiveSet, int Language, XmlElement E)
        {
            E.SetAttribute("ContentType", "Table");
            foreach (TTableColumn c in this.Columns)
                (E.AppendChild(E.OwnerDocument.CreateElement("Col")) as XmlElement).SetAttribute("Width", c.Width.ToString("0"));
            foreach (TTableRow r in this.Rows)
            {
                XmlElement row = E.AppendChild(E.OwnerDocument.CreateElement("Row")) as XmlElement;
                foreach (TTableCell C in r.Cells)
                    (row.AppendChild(E.OwnerDocument.CreateElement("Cell")) as XmlElement).InnerText = CF.ObjectToString(C.Value, eOpType.Undefined);
            }
        }
        void IVisualComponent.Visit(Func<Object, TStack<TOperation>, Object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, Object[] ActionParams)
        {
        }
        void IVisualComponent.GetSchemaSize(Font F, TContainer Container)
        {
            Container.InstInfo.SchemaSize = new TSchemaSize("Table [" + Columns.Length.ToString() + ", " + Rows.Count.ToString() + "]", F);
        }
        void IVisualComponent.DrawSchema(Graphics G, Font F, float X, float Y, TContainer Container)
        {
            Container.DrawSchema(G, F, X, Y, "Table [" + Columns.Length.ToString() + ", " + Rows.Count.ToString() + "]");
        }
        #endregion

        #region IMyList methods
        /// <summary>
        /// Rows act as the list items.
        /// </summary>
        int IMyList.Count
        {
            get
            {
                return Rows.Count;
            }
        }
        void IMyList.SetValue(int Index, object Value)
        {
        }
        /// <summary>
        /// Goes through the indexer, so reading beyond Count adds rows.
        /// </summary>
        object IMyList.GetValue(int Index)
        {
            return this[Index];
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Clears every flag first, so a span removed since the last draw no longer hides cells,
        /// then hides each cell listed in a spanning cell's SpanCells.
        /// </summary>
        private void GetHiddenCells()
        {
            foreach (TTableCell C in Cells)
                C.HiddenBySpan = false;
            foreach (TTableCell C in Cells.Where(C => (C.ColSpan > 1) || (C.RowSpan > 1)))
                foreach (TTableCell sC in C.SpanCells)
                    sC.HiddenBySpan = true;
        }
        /// <summary>
        /// A size of 0 means automatic and is filled from the content; once set it is no longer 0,
        /// so later draws keep it.
        /// </summary>
        private void GetGridSize()
        {
            foreach (TTableRow R in Rows)
                if (R.Height == 0)
                    R.Height = R.Cells.Max(C => (C.ContentRectangle.Height / C.RowSpan) + C.GlobalPadding.Top + C.GlobalPadding.Bottom);
            foreach (TTableColumn c in Columns)
                if (c.Visible)
                    if (c.Width == 0) c.Width = c.Cells.Max(C => (C.ContentRectangle.Width / C.ColSpan) + C.GlobalPadding.Left + C.GlobalPadding.Right);
                    else { } else c.Width = 0;
            // Offsets are running sums starting from the first row's cY and the first column's cX
            // as they stand; e.g. heights 20 and 30 after cY 0 give 0, 20, 50.
            for (int r = 1; r < Rows.Count; r++)
                Rows[r].cY = Rows[r - 1].cY + Rows[r - 1].Height;
            for (int c = 1; c < Columns.Length; c++)
                Columns[c].cX = Columns[c - 1].cX + Convert.ToSingle(Columns[c - 1].Width);
        }
        /// <summary>
        /// A cell hidden by a span draws nothing, as the spanning cell's rectangle covers it. Drawn
        /// cells paste their metafile at the aligned content position; other cells draw Txt.
        /// </summary>
        private void PasteCell(TContext Context, TTableCell Cell)
        {
            PointF ContentLocation = GetContentLocation(Cell);
            if (!Cell.HiddenBySpan)
            {
                if (Cell.Drawn)
                {
                    if (Cell.BackBrush != null)
                        Context.MF.FillRectangle(Cell.BackBrush, Cell.CellRectangle);
                    Context.MF.DrawMetafile(Cell.MF, Cell.CellRectangle.Left + ContentLocation.X, Cell.CellRectangle.Top + ContentLocation.Y);
                }
                else
                {
                    if (Cell.BackBrush != null)
                        Context.MF.FillRectangle(Cell.BackBrush, Cell.CellRectangle);
                    // Font is the cell's, else the row's, else the table's; the y is shifted down
                    // by the cell's Size.Up.
                    CF.DrawText(Context.MF, Cell.Font ?? Rows[Cell.RowIndex].Font ?? Font, Cell.Txt, Cell.CellRectangle.X + ContentLocation.X, Cell.CellRectangle.Y + ContentLocation.Y + Cell.Size.Up, CF.BlackBrush.Value);
                }
                Context.MF.DrawRectangle(GridPen, Cell.CellRectangle.Left, Cell.CellRectangle.Top, Cell.CellRectangle.Width, Cell.CellRectangle.Height);
            }
        }
        /// <summary>
        /// A spanning cell takes the summed widths and heights of the columns and rows it covers,
        /// stopped at the table edge. Example: ColSpan 3 at column 3 of 5 sums columns 3 and 4
        /// only.
        /// </summary>
        private RectangleF GetCellRectangle(int R, int C)
        {
            TTableCell Cell = Rows[R].Cells[C];
            if ((Cell.ColSpan > 1) || (Cell.RowSpan > 1))
            {
                double ColSpanWidth = 0, RowSpanHeight = 0;
                for (int sC = C; sC < Math.Min(C + Cell.ColSpan, Columns.Length); sC++)
                    ColSpanWidth += Columns[sC].Width;
                for (int sR = R; sR < Math.Min(R + Cell.RowSpan, Rows.Count); sR++)
                    RowSpanHeight += Rows[sR].Height;
                return new RectangleF(TableRect.Left + Columns[C].cX, TableRect.Top + Rows[R].cY, Convert.ToSingle(ColSpanWidth), Convert.ToSingle(RowSpanHeight));
            }
            else return new RectangleF(TableRect.Left + Columns[C].cX, TableRect.Top + Rows[R].cY, Convert.ToSingle(Columns[C].Width), Rows[R].Height);
        }
        /// <summary>
        /// Alignment comes from the cell, else its column, else MiddleLeft. The result is the
        /// content's offset from the cell's top-left, inside the padding. Example: MiddleCenter
        /// with cell width 100, paddings 10 and 10 and content 40 wide gives left 10 + (100 - 20 -
        /// 40) / 2 = 30.
        /// </summary>
        private PointF GetContentLocation(TTableCell Cell)
        {
            float left, top;
            switch (Cell.Alignment != null ? Cell.Alignment.Value : (Columns[Cell.ColIndex].Alignment != null ? Columns[Cell.ColIndex].Alignment.Value : ContentAlignment.MiddleLeft))
            {
                case ContentAlignment.TopLeft:
                    left = Cell.GlobalPadding.Left; top = Cell.GlobalPadding.Top;
                    break;
                case ContentAlignment.TopCenter:
                    left = Cell.GlobalPadding.Left + ((Cell.CellRectangle.Width - Cell.GlobalPadding.Left - Cell.GlobalPadding.Right - Cell.ContentRectangle.Width) / 2);
                    top = Cell.GlobalPadding.Top;
                    break;
                case ContentAlignment.TopRight:
                    left = Cell.CellRectangle.Width - Cell.ContentRectangle.Width - Cell.GlobalPadding.Right; top = Cell.GlobalPadding.Top;
                    break;
                case ContentAlignment.MiddleLeft:
                    left = Cell.GlobalPadding.Left; top = Cell.GlobalPadding.Top + ((Cell.CellRectangle.Height - Cell.GlobalPadding.Top - Cell.GlobalPadding.Bottom - Cell.ContentRectangle.Height) / 2);
                    break;
                case ContentAlignment.MiddleCenter:
                    left = Cell.GlobalPadding.Left + ((Cell.CellRectangle.Width - Cell.GlobalPadding.Left - Cell.GlobalPadding.Right - Cell.ContentRectangle.Width) / 2);
                    top = Cell.GlobalPadding.Top + ((Cell.CellRectangle.Height - Cell.GlobalPadding.Top - Cell.GlobalPadding.Bottom - Cell.ContentRectangle.Height) / 2);
                    break;
                case ContentAlignment.MiddleRight:
                    left = Cell.CellRectangle.Width - Cell.ContentRectangle.Width - Cell.GlobalPadding.Right;
                    top = Cell.GlobalPadding.Top + ((Cell.CellRectangle.Height - Cell.GlobalPadding.Top - Cell.GlobalPadding.Bottom - Cell.ContentRectangle.Height) / 2);
                    break;
                case ContentAlignment.BottomLeft:
                    left = Cell.GlobalPadding.Left;
                    top = Cell.CellRectangle.Height - Cell.ContentRectangle.Height - Cell.GlobalPadding.Bottom;
                    break;
                case ContentAlignment.BottomCenter:
                    left = Cell.GlobalPadding.Left + ((Cell.CellRectangle.Width - Cell.GlobalPadding.Left - Cell.GlobalPadding.Right - Cell.ContentRectangle.Width) / 2);
                    top = Cell.CellRectangle.Height - Cell.ContentRectangle.Height - Cell.GlobalPadding.Bottom;
                    break;
                case ContentAlignment.BottomRight:
                    left = Cell.CellRectangle.Width - Cell.ContentRectangle.Width - Cell.GlobalPadding.Right;
                    top = Cell.CellRectangle.Height - Cell.ContentRectangle.Height - Cell.GlobalPadding.Bottom;
                    break;
                default:
                    throw new Exception("Internal error - GetContentLocation");
            }
            return new PointF(left, top);
        }
        /// <summary>
        /// Collects the visual components inside cell instruction lists, once each by VC_ID, and
        /// sets each one's width to 0.
        /// </summary>
        private void HideVCs()
        {
            TVCCollection VCs = new TVCCollection();
            foreach (TTableRow R in Rows)
                foreach (TTableCell C in R.Cells)
                    if (C.Value is InstructionList)
                        (C.Value as InstructionList).Visit(GetVCList, new TStack<TOperation>(), new List<string>(), new object[] { VCs });
            foreach (VisualComponent VC in VCs.Values)
                VC.Size.Width = 0;
        }
        /// <summary>
        /// Visitor callback: stores the op in the collection passed as the first action parameter
        /// when it is a visual component, a later one with the same VC_ID replacing the earlier.
        /// Returns whether the op is an Instruction.
        /// </summary>
        private bool GetVCList(object Op, TStack<TOperation> Parents, params object[] ActionParams)
        {
            if (Op is VisualComponent)
            {
                VisualComponent VC = Op as VisualComponent;
                (ActionParams[0] as TVCCollection)[VC.VC_ID] = VC;
            }
            return Op is Instruction;
        }
        #endregion
    }
    /// <summary>
    /// Inner spacing on four sides; the constructor sets every side to the value it is given.
    /// </summary>
    public class TPadding
    {
        public float All
        {
            get { return 0; }
            // Setting All sets all four sides at once.
            set { Left = Top = Right = Bottom = value; }
        }

        public float Left = 5, Top = 5, Right = 5, Bottom = 5;
        public TPadding(float _All)
        {
            Left = Top = Right = Bottom = _All;
        }
        public override string ToString()
        {
            return (Left.ToString("0") + Top.ToString("0") + Right.ToString("0") + Bottom.ToString("0"));
        }
    }

}
