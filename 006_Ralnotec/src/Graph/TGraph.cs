/*
 * Draws a chart of polylines and single markers into a Width x Height picture, with two axes,
 * dotted grids, a caption above and a legend of the lines. TGraph.Draw runs everything in order:
 * data items widen the axes' DataMin and DataMax, SetRange applies explicit limits, each axis
 * picks a step and rounds its range to it, and label sizes fix the Canvas. Then grids, data, axes,
 * caption and legend are painted with the origin at the canvas's bottom-left. DataMin, DataMax,
 * Steps and Canvas are shared state that WtoG, the grids and the legend read, so they hold only
 * after that layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace Ralnotec.Graph
{
    /// <summary>
    /// The script object "Graph": lines and points drawn in a Width x Height box with axes, grid,
    /// caption and legend. The origin of the drawing is the bottom-left of Canvas, y up negative.
    /// </summary>
    public class TGraph : IVisualComponent
    {
        public TGraph_Axis XAxis, YAxis;
        public TGraph_Grid XGrid, YGrid;
        public TGraph_Caption Caption;
        public TGraph_Legend Legend;
        /// <summary>
        /// Drawn in list order, so later items paint over earlier ones; every item also widens the
        /// axis ranges through GetExtremes, even when explicit Min or Max then override them.
        /// </summary>
        public List<TGraph_Data> Data = new List<TGraph_Data>();
        /// <summary>
        /// Size of the whole picture, axes, labels and caption included; the plot Canvas is what is
        /// left after the margins, and ExportToXML writes this size out.
        /// </summary>
        public float Width = 400, Height = 300;
        /// <summary>
        /// The plot area (axes and labels around it); set by Draw.
        /// </summary>
        public RectangleF Canvas;
        /// <summary>
        /// The canvas in the translated coordinates Draw uses: x from 0 to Canvas.Width, y from
        /// -Canvas.Height up to 0.
        /// </summary>
        public RectangleF ClipRect { get { return new RectangleF(0, -Canvas.Height, Canvas.Width, Canvas.Height); } }

        /// <summary>
        /// The X axis is the non-vertical one; the grid flags are the other way round, since XGrid
        /// draws vertical lines at the X ticks and YGrid horizontal lines at the Y ticks.
        /// </summary>
        public TGraph()
        {
            XAxis = new TGraph_Axis(this, false);
            YAxis = new TGraph_Axis(this, true);
            XGrid = new TGraph_Grid(this, true);
            YGrid = new TGraph_Grid(this, false);
            Caption = new TGraph_Caption(this);
            Legend = new TGraph_Legend(this);
        }

        /// <summary>
        /// World (data) point to drawing coordinates.
        /// </summary>
        public PointF WtoG(PointF P)
        {
            // Scales linearly from the axis range to the canvas size and negates y so larger
            // values go up. Example: X range 0..10 on a 300-wide canvas maps 5 to 150; Y range
            // 0..100 on a 200-high canvas maps 25 to -50. Meaningful only after Draw has set the
            // ranges and Canvas.
            return new PointF((float)((P.X - XAxis.DataMin) / (XAxis.DataMax - XAxis.DataMin) * Canvas.Width),
                              (float)(-(P.Y - YAxis.DataMin) / (YAxis.DataMax - YAxis.DataMin) * Canvas.Height));
        }

        /// <summary>
        /// An explicit Min or Max (NaN means automatic) replaces the end found in the data.
        /// </summary>
        private static void SetRange(TGraph_Axis A)
        {
            if (!double.IsNaN(A.Min)) A.DataMin = A.Min;
            if (!double.IsNaN(A.Max)) A.DataMax = A.Max;
            // An inverted range falls back to 0..1. This happens when there is no data, since the
            // MaxValue start stays above the MinValue start, or when an explicit limit passes the
            // data, e.g. Min 5 with data only up to 3.
            if (A.DataMin > A.DataMax) { A.DataMin = 0; A.DataMax = 1; }
            // A single value gets a range around it, so steps and scales stay finite.
            if (A.DataMin == A.DataMax) { A.DataMin -= 1; A.DataMax += 1; }
        }

        /// <summary>
        /// Lays out and draws the graph into the box 0, 0, Width, Height of G.
        /// </summary>
        internal void Draw(Graphics G)
        {
            // Starts with an inverted range so the first point of any data item sets both ends
            // through Math.Min and Math.Max.
            XAxis.DataMin = YAxis.DataMin = double.MaxValue;
            XAxis.DataMax = YAxis.DataMax = double.MinValue;
            foreach (TGraph_Data D in Data)
                D.GetExtremes();
            SetRange(XAxis);
            SetRange(YAxis);
            // The steps are found twice: first for the whole box, so the label sizes are known,
            // then for the canvas left over. 25 is the overshoot of the axis arrows.
            float Top = 25 + (Caption.Visible && Caption.Caption != "" ? G.MeasureString(Caption.Caption, Caption.Font).Height + 25 : 0);
            XAxis.GetSteps(Width);
            YAxis.GetSteps(Height);
            float Left = YAxis.GetSize(G), Bottom = XAxis.GetSize(G);
            // The left margin holds the Y labels and caption, the bottom margin the X ones; 30 is
            // kept free on the right, where the X arrow reaches 25 past the canvas. Math.Max keeps
            // the canvas at least 1 by 1 when the margins eat the whole box.
            Canvas = new RectangleF(Left, Top, Math.Max(1, Width - Left - 30), Math.Max(1, Height - Top - Bottom));
            // GetSteps rounds DataMin and DataMax out to whole steps, so after this second pass
            // WtoG, the grid lines and the tick labels all fall on the same positions.
            XAxis.GetSteps(Canvas.Width);
            YAxis.GetSteps(Canvas.Height);

            // The saved state undoes the translation at the end, so the caller's Graphics is left
            // as it came.
            var State = G.Save();
            G.TranslateTransform(Canvas.Left, Canvas.Bottom);
            // Painting order sets the stacking: grids lowest, then data, then axes, with caption
            // and legend on top.
            if (XGrid.Visible) XGrid.Draw(G);
            if (YGrid.Visible) YGrid.Draw(G);
            foreach (TGraph_Data D in Data)
                D.Draw(G);
            // An axis crosses the other one at zero when the range holds zero.
            YAxis.Draw(G, XAxis.ContainZero ? WtoG(new PointF(0, 0)).X : 0, Canvas.Height);
            // XAxis.Draw takes Delta as a positive height above the canvas bottom and negates it
            // itself, hence the minus on the y from WtoG.
            XAxis.Draw(G, YAxis.ContainZero ? -WtoG(new PointF(0, 0)).Y : 0, Canvas.Width);
            if (Caption.Visible && Caption.Caption != "") Caption.Draw(G);
            if (Legend.Visible) Legend.Draw(G, Canvas);
            G.Restore(State);
        }

        void IVisualComponent.Calculate(TContext Context)
        {
        }

        void IVisualComponent.DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent Container)
        {
            // The picture is built by calling Draw for a Width x Height size, then placed at the
            // container's position, and the page size grows to cover it.
            Image MF = MetaFiles.CreatePicture(G => new SizeF(Width, Height), Draw);
            Context.MF.DrawImage(MF, Container.X, Container.Y);
            Context.SizeStack.Enlarge(Container.X + Width, Container.Y + Height);
        }

        void IVisualComponent.ExportToXML(TContext Context, int ActiveSet, int Language, XmlElement E)
        {
            E.SetAttribute("ContentType", "Graph");
            // Only the content type and the rounded size are exported, e.g. Size "400|300"; the
            // data itself is not written.
            E.SetAttribute("Size", Width.ToString("0") + '|' + Height.ToString("0"));
        }

        void IVisualComponent.Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
        }

        void IVisualComponent.GetSchemaSize(Font F, TContainer Container)
        {
            Container.InstInfo.SchemaSize = new TSchemaSize("Graph", F);
        }

        void IVisualComponent.DrawSchema(Graphics G, Font F, float X, float Y, TContainer Container)
        {
            Container.DrawSchema(G, F, X, Y, "Graph");
        }
    }
    /// <summary>
    /// Box listing each TGraph_Line with a 30-wide sample of its pen and its Description;
    /// TGraph_Point items are left out. Alignment and the Spacing values place the box inside the
    /// canvas.
    /// </summary>
    public class TGraph_Legend : Graph_Object
    {
        public double SpacingX, SpacingY;
        public Brush BackBrush;
        private Color _BackColor;
        public Color BackColor
        {
            get { return _BackColor; }
            set
            {
                // Setting the colour makes a new fill brush; until BackColor is set, BackBrush
                // stays null and the box is not filled.
                BackBrush = new SolidBrush(value);
                _BackColor = value;
            }
        }
        public Font Font = new Font("Arial", 10f);
        public Pen BorderPen = new Pen(Color.Black, 0);
        public ContentAlignment Alignment = ContentAlignment.TopLeft;
        public bool Visible;

        /// <summary>
        /// Filled by Draw; GetSize depends on Draw having set it first.
        /// </summary>
        private TGraph_Line[] Lines;
        /// <summary>
        /// A lazy query: each enumeration measures the descriptions again.
        /// </summary>
        private IEnumerable<SizeF> TextSizes;

        public TGraph_Legend(TGraph Parent)
        {
            this.Parent = Parent;
        }
        /// <summary>
        /// Width is a 10 margin + 30 sample + 10 gap + widest text + 10 margin = 60 + text; each
        /// row takes 1.5 times the first row's text height. Example: 3 lines of height 12 with the
        /// widest 80 give 140 x 54.
        /// </summary>
        internal SizeF GetSize()
        {
            if (Lines.Length == 0)
                return new SizeF(0, 0);
            TextSizes = Lines.Select(L => CF.MeasureText(L.Description, Font));
            return new SizeF(60 + TextSizes.Max(S => S.Width), 1.5f * TextSizes.First().Height * Lines.Length);
        }
        internal void Draw(Graphics G, RectangleF Canvas)
        {
            // Only TGraph_Line items are listed, in Data order; with none, nothing is drawn.
            Lines = Parent.Data.Where(D => D is TGraph_Line).Cast<TGraph_Line>().ToArray();
            if (Lines.Length == 0)
                return;
            RectangleF Rect = GetLegendRect(Canvas, GetSize());
            float H = TextSizes.First().Height;
            if (BackBrush != null)
                G.FillRectangle(BackBrush, Rect);
            G.DrawRectangle(BorderPen, Rect.Left, Rect.Top, Rect.Width, Rect.Height);
            // Rows start a quarter line below the top, and with 1.5-line spacing the last text
            // ends a quarter line above the bottom; the sample stroke sits at mid text height.
            float X = Rect.Left + 10, Y = Rect.Top + 0.25f * H;
            foreach (TGraph_Line L in Lines)
            {
                G.DrawLine(L.Pen, X, Y + (H / 2), X + 30, Y + (H / 2));
                G.DrawString(L.Description, Font, CF.BlackBrush.Value, X + 40, Y);
                Y += 1.5f * H;
            }
        }
        /// <summary>
        /// Returns the box in canvas coordinates, where the top edge is y = -Canvas.Height and the
        /// bottom y = 0. SpacingX insets from the left or right side and shifts the centre cases
        /// right; SpacingY insets from the top or bottom and moves the middle row up. Example:
        /// TopRight on a 300 x 200 canvas, spacing 5 and 5, box 140 x 54 gives 155, -195.
        /// </summary>
        private RectangleF GetLegendRect(RectangleF Canvas, SizeF S)
        {
            switch (Alignment)
            {
                case ContentAlignment.TopLeft:
                    return new RectangleF((float)SpacingX, (float)SpacingY - Canvas.Height, S.Width, S.Height);
                case ContentAlignment.TopCenter:
                    return new RectangleF((float)SpacingX + (Canvas.Width / 2) - (S.Width / 2), (float)SpacingY - Canvas.Height, S.Width, S.Height);
                case ContentAlignment.TopRight:
                    return new RectangleF(Canvas.Width - (float)SpacingX - S.Width, (float)SpacingY - Canvas.Height, S.Width, S.Height);
                case ContentAlignment.MiddleLeft:
                    return new RectangleF((float)SpacingX, -Canvas.Height / 2 - (float)SpacingY - S.Height / 2, S.Width, S.Height);
                case ContentAlignment.MiddleCenter:
                    return new RectangleF((float)SpacingX + (Canvas.Width / 2) - (S.Width / 2), -Canvas.Height / 2 - (float)SpacingY - S.Height / 2, S.Width, S.Height);
                case ContentAlignment.MiddleRight:
                    return new RectangleF(Canvas.Width - (float)SpacingX - S.Width, -Canvas.Height / 2 - (float)SpacingY - S.Height / 2, S.Width, S.Height);
                case ContentAlignment.BottomLeft:
                    return new RectangleF((float)SpacingX, -(float)SpacingY - S.Height, S.Width, S.Height);
                case ContentAlignment.BottomCenter:
                    return new RectangleF((float)SpacingX + (Canvas.Width / 2) - (S.Width / 2), -(float)SpacingY - S.Height, S.Width, S.Height);
                case ContentAlignment.BottomRight:
                    return new RectangleF(Canvas.Width - (float)SpacingX - S.Width, -(float)SpacingY - S.Height, S.Width, S.Height);
                default:
                    // Reached only by a value outside the nine named alignments.
                    throw new Exception("Internal exception in GetLegendRect function.");
            }
        }

    }
    public abstract class Graph_Object
    {
        protected TGraph Parent;
    }
    /// <summary>
    /// One axis, holding the working range and label texts between GetSteps and Draw. DataMin and
    /// DataMax are rewritten in every TGraph.Draw: first the data extremes, then SetRange, then
    /// rounding in GetSteps.
    /// </summary>
    public class TGraph_Axis : Graph_Object
    {
        private bool Vertical;
        internal double DataMin, DataMax;
        /// <summary>
        /// True when zero lies in the range, ends included, e.g. -2 * 5 &lt;= 0; TGraph.Draw then
        /// makes the other axis cross at zero instead of at the canvas edge.
        /// </summary>
        internal bool ContainZero { get { return DataMin * DataMax <= 0; } }
        public double Min = double.NaN, Max = double.NaN;
        public string Format = "0.##";
        /// <summary>
        /// Scale changes only the label text, not where anything is drawn; MajorStep 0 lets
        /// GetSteps choose the step.
        /// </summary>
        public double Scale = 1, MajorStep;
        private double Step;
        public Pen Pen = new Pen(Color.Black, 0);
        public Font Font = new Font("Arial", 10);
        public string Caption = "";
        internal string[] Steps;
        public TGraph_Axis(TGraph Parent, bool Vertical)
        {
            this.Parent = Parent;
            this.Vertical = Vertical;
        }
        /// <summary>
        /// Room the axis needs beside the canvas: widest label, caption height and 5 for the tick.
        /// X labels are drawn rotated, so there their width is vertical extent too.
        /// </summary>
        internal float GetSize(Graphics G)
        {
            float Max = 0;
            foreach (string Step in Steps)
                Max = Math.Max(Max, G.MeasureString(Step, Font).Width);
            return Max + G.MeasureString(Caption, Font).Height + 5;
        }
        internal void Draw(Graphics G, float Delta, float Length)
        {
            Matrix m = G.Transform;
            // Spacing between ticks along the axis. The X axis is drawn after a -90 degree
            // rotation, where the label code's negative y would run leftward, so its step is
            // negated to place labels left to right.
            float Step = Length / (Steps.Length - 1) * (Vertical ? 1 : -1);
            if (Vertical)
            {
                G.DrawLine(Pen, Delta, 0, Delta, -Length - 25);
                DynamicGraphics.GO.DrawArrow(G, new PointF(Delta, -Length - 25), new PointF(Delta, 0), DynamicGraphics.eArrowShape.Arrow1, 15, Pen);
            }
            else
            {
                DynamicGraphics.GO.DrawArrow(G, new PointF(Length + 25, -Delta), new PointF(0, -Delta), DynamicGraphics.eArrowShape.Arrow1, 15, Pen);
                G.DrawLine(Pen, 0, -Delta, Length + 25, -Delta);
                // From here the same label and tick code serves both axes; under this rotation the
                // X labels end up below the axis, reading bottom to top.
                G.RotateTransform(-90);
            }
            // Tracks the label edge farthest from the axis so the caption can be placed beyond the
            // labels.
            float Min = Delta;
            for (int n = 0; n < Steps.Length; n++)
            {
                SizeF s = G.MeasureString(Steps[n], Font);
                Min = Math.Min(Min, Delta - s.Width - 5);
                G.DrawString(Steps[n], Font, CF.BlackBrush.Value, Delta - s.Width - 5, -n * Step - s.Height / 2);
                G.DrawLine(Pen, Delta - 5, -n * Step, Delta + 5, -n * Step);
            }
            // Vertical: a second -90 rotation sets the caption reading upward, left of the labels,
            // ending 20 past the axis length. Horizontal: +90 cancels the earlier rotation and
            // puts it below the labels, right-aligned 20 past the axis end.
            SizeF CaptionSize = CF.MeasureText(Caption, Font);
            if (Vertical)
            {
                G.RotateTransform(-90);
                G.DrawString(Caption, Font, CF.BlackBrush.Value, 20 + Length - CaptionSize.Width, Min - CaptionSize.Height);
            }
            else
            {
                G.RotateTransform(90);
                G.DrawString(Caption, Font, CF.BlackBrush.Value, 20 + Length - CaptionSize.Width, -Min);
            }
            // Restores the transform saved at the start, so the rotations do not leak into later
            // drawing.
            G.Transform = m;
        }
        /// <summary>
        /// Picks a tick step, rounds DataMin and DataMax out to multiples of it and fills Steps
        /// with one label per tick. Example: range 0..37, Length 300, text height 15 give n0 = 20;
        /// the step starts at 10 and halves to 5, then 2.5, until the range holds at least 10
        /// steps; the range rounds to 0..37.5, giving 16 labels 0, 2.5, ... 37.5.
        /// </summary>
        internal void GetSteps(float Length)
        {
            int n;
            if (MajorStep == 0)
            {
                SizeF sz = CF.MeasureText("X", Font);
                // Roughly how many label heights fit along the axis; the loops below keep the tick
                // count between half and twice that.
                int n0 = Convert.ToInt32(Length / sz.Height);
                // A zero-width range is widened by its own size, or by 1 at zero, so Log10 below
                // gets a positive value; e.g. 4..4 becomes 0..8.
                if (DataMax == DataMin)
                {
                    double d = DataMin == 0 ? 1 : Math.Abs(DataMin);
                    DataMin -= d;
                    DataMax += d;
                }
                Step = Math.Pow(10, Math.Floor(Math.Log10(DataMax - DataMin)));
                while ((DataMax - DataMin) / Step < n0 / 2.0)
                    Step /= 2;
                while ((DataMax - DataMin) / Step > 2 * n0)
                    Step *= 2;
            }
            else
                Step = MajorStep;
            DataMin = Math.Floor(DataMin / Step) * Step;
            DataMax = Math.Ceiling(DataMax / Step) * Step;
            // After the rounding this is close to whole; Convert.ToInt32 rounds to nearest,
            // absorbing floating error such as 14.999999.
            n = Convert.ToInt32((DataMax - DataMin) / Step);
            Steps = new string[n + 1];
            for (int i = 0; i <= n; i++)
                Steps[i] = ((DataMin + i * Step) * Scale).ToString(Format);
        }
    }
    /// <summary>
    /// Dotted lines across the canvas at each tick of one axis; Vertical lines follow the X ticks.
    /// </summary>
    public class TGraph_Grid : Graph_Object
    {
        bool Vertical;
        public bool Visible = true;
        public Pen Pen;
        public TGraph_Grid(TGraph Parent, bool Vertical)
        {
            this.Parent = Parent;
            this.Vertical = Vertical;
            Pen = new Pen(Color.Silver, 0)
            {
                DashStyle = System.Drawing.Drawing2D.DashStyle.Dot
            };
        }
        internal void Draw(Graphics G)
        {
            if (Vertical)
            {
                // Matches the tick spacing in TGraph_Axis.Draw, since both divide the same canvas
                // size by the number of gaps.
                float Step = Parent.Canvas.Width / (Parent.XAxis.Steps.Length - 1);
                for (int i = 0; i < Parent.XAxis.Steps.Length; i++)
                    G.DrawLine(Pen, i * Step, 0, i * Step, -Parent.Canvas.Height);
            }
            else
            {
                float Step = -Parent.Canvas.Height / (Parent.YAxis.Steps.Length - 1);
                for (int i = 0; i < Parent.YAxis.Steps.Length; i++)
                    G.DrawLine(Pen, 0, i * Step, Parent.Canvas.Width, i * Step);
            }
        }

    }
    public class TGraph_Caption : Graph_Object
    {
        public string Caption = "";
        public Font Font = new Font("Arial Black", 14);
        public bool Visible = true;

        public TGraph_Caption(TGraph Parent)
        {
            this.Parent = Parent;
        }
        /// <summary>
        /// Centred over the canvas with its bottom 25 above the canvas top, inside the margin
        /// TGraph.Draw reserved.
        /// </summary>
        internal void Draw(Graphics G)
        {
            SizeF s = G.MeasureString(Caption, Font);
            G.DrawString(Caption, Font, CF.BlackBrush.Value, (Parent.Canvas.Width - s.Width) / 2, -Parent.Canvas.Height - s.Height - 25);
        }

    }
    /// <summary>
    /// Contract for plotted items: GetExtremes widens the parent's axis ranges before layout, and
    /// Draw paints in canvas coordinates after it.
    /// </summary>
    public abstract class TGraph_Data : Graph_Object
    {
        public abstract void Draw(Graphics G);
        public abstract void GetExtremes();
    }
    public class TGraph_Line : TGraph_Data
    {
        /// <summary>
        /// Enumerated once by GetExtremes and again by Draw, so a lazy sequence is evaluated twice.
        /// </summary>
        public IEnumerable<PointF> Points;
        public Pen Pen;
        public string Description;
        public TGraph_Line(TGraph Parent, IEnumerable<PointF> Pts, string Description, Pen Pen)
        {
            this.Parent = Parent;
            this.Points = Pts;
            this.Description = Description;
            this.Pen = Pen;
        }
        public override void Draw(Graphics G)
        {
            // Points beyond explicit axis limits still join the polyline, which is cut at the
            // canvas edge.
            G.SetClip(Parent.ClipRect);
            PointF[] Pts = Points.Select(P => Parent.WtoG(P)).ToArray();
            // DrawLines needs at least two points, so a single point draws nothing.
            if (Pts.Length > 1)
                G.DrawLines(Pen, Pts);
            G.ResetClip();
        }
        public override void GetExtremes()
        {
            foreach (PointF P in Points)
            {
                Parent.XAxis.DataMin = Math.Min(Parent.XAxis.DataMin, P.X);
                Parent.XAxis.DataMax = Math.Max(Parent.XAxis.DataMax, P.X);
                Parent.YAxis.DataMin = Math.Min(Parent.YAxis.DataMin, P.Y);
                Parent.YAxis.DataMax = Math.Max(Parent.YAxis.DataMax, P.Y);
            }
        }
    }
    public class TGraph_Point : TGraph_Data
    {
        public PointF Point;
        public Pen Pen;
        /// <summary>
        /// Fill made from the pen's colour at construction; used by every style except Cross.
        /// </summary>
        Brush Brush;
        public ePointStyle Style;
        public TGraph_Point(TGraph Parent, PointF Point, Pen Pen, ePointStyle Style)
        {
            this.Parent = Parent;
            this.Point = Point;
            this.Pen = Pen;
            this.Style = Style;
            Brush = new SolidBrush(Pen.Color);
        }
        public override void Draw(Graphics G)
        {
            // Markers are not clipped: a point beyond an explicit axis limit is skipped whole. A
            // NaN limit means no bound.
            if (double.IsNaN(Parent.XAxis.Min) || Point.X >= Parent.XAxis.Min)
                if (double.IsNaN(Parent.XAxis.Max) || Point.X <= Parent.XAxis.Max)
                    if (double.IsNaN(Parent.YAxis.Min) || Point.Y >= Parent.YAxis.Min)
                        if (double.IsNaN(Parent.YAxis.Max) || Point.Y <= Parent.YAxis.Max)
                        {
                            PointF W = Parent.WtoG(Point);
                            switch (Style)
                            {
                                // Markers are centred on the point: an 8 x 8 circle, cross and
                                // square, and a 10-wide diamond; any other style draws nothing.
                                case ePointStyle.Circle:
                                    G.FillEllipse(Brush, W.X - 4, W.Y - 4, 8, 8);
                                    break;
                                case ePointStyle.Cross:
                                    G.DrawLine(Pen, W.X - 4, W.Y - 4, W.X + 4, W.Y + 4);
                                    G.DrawLine(Pen, W.X + 4, W.Y - 4, W.X - 4, W.Y + 4);
                                    break;
                                case ePointStyle.Diamond:
                                    G.FillPolygon(Brush, new[] { new PointF(W.X - 5, W.Y), new PointF(W.X, W.Y - 5), new PointF(W.X + 5, W.Y), new PointF(W.X, W.Y + 5) });
                                    break;
                                case ePointStyle.Rect:
                                    G.FillRectangle(Brush, W.X - 4, W.Y - 4, 8, 8);
                                    break;
                            }
                        }
        }

        public override void GetExtremes()
        {
            Parent.XAxis.DataMin = Math.Min(Parent.XAxis.DataMin, Point.X);
            Parent.XAxis.DataMax = Math.Max(Parent.XAxis.DataMax, Point.X);
            Parent.YAxis.DataMin = Math.Min(Parent.YAxis.DataMin, Point.Y);
            Parent.YAxis.DataMax = Math.Max(Parent.YAxis.DataMax, Point.Y);
        }
    }
}
