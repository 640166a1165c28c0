/*
 * Defines drawable operations that each answer two calls with the same TTransformMatrix: GetSize
 * grows a shared TBlockSize with the shape's transformed extent (GO_Clip instead sets its Clip),
 * and Draw renders the shape onto a Graphics. Coordinates pass through TM.T before drawing. Arcs,
 * ellipses and dimension text also translate and rotate the Graphics themselves and put its saved
 * Transform back afterwards. Dimension ops derive one baseline from their point list and offset it
 * by the TDimStyle distances. They then label each gap between neighbouring points with a scaled,
 * formatted value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralnotec.DynamicGraphics
{
  #region Geometry


  /// <summary>
  /// Sets or clears the clip region used by whatever is drawn on the Graphics after it; the two
  /// corners may be given in any order.
  /// </summary>
  internal class GO_Clip : TGraphicsOp
  {
    private float X1, Y1, X2, Y2;

    public GO_Clip(float _X1, float _Y1, float _X2, float _Y2)
    {
      X1 = _X1;
      Y1 = _Y1;
      X2 = _X2;
      Y2 = _Y2;
    }

    internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
    {
      // All four coordinates being zero means "no clip". GetSize then stores an empty rectangle
      // and Draw resets the clip, rather than clipping to a zero-size area.
      if (X1 == 0 && X2 == 0 && Y1 == 0 && Y2 == 0)
        Rect.Clip = RectangleF.Empty;
      else
      {
        PointF P1 = TM.T(X1, Y1);
        PointF P2 = TM.T(X2, Y2);
        // Min and Abs normalize the corners. For example, transformed P1 = (10, 40) and P2 = (30,
        // 5) give the rectangle at (10, 5) with width 20 and height 35.
        Rect.Clip = new RectangleF(Math.Min(P1.X, P2.X), Math.Min(P1.Y, P2.Y),
          Math.Abs(P1.X - P2.X), Math.Abs(P1.Y - P2.Y));
      }
    }

    internal override void Draw(Graphics G, TTransformMatrix TM)
    {
      if (X1 == 0 && X2 == 0 && Y1 == 0 && Y2 == 0)
        G.ResetClip();
      else
      {
        PointF P1 = TM.T(X1, Y1);
        PointF P2 = TM.T(X2, Y2);
        G.SetClip(new RectangleF(Math.Min(P1.X, P2.X), Math.Min(P1.Y, P2.Y),
          Math.Abs(P1.X - P2.X), Math.Abs(P1.Y - P2.Y)));
      }
    }
  }


  /// <summary>
  /// Elliptical arc in the box at (X, Y) of size Width by Height, starting at StartAngle and
  /// sweeping Angle degrees.
  /// </summary>
  internal class GO_Arc : TGraphicsOp
  {
    private float X, Y, Width, Height, StartAngle, Angle;
    private Pen P;

    public GO_Arc(float X, float Y, float Width, float Height, float StartAngle, float Angle, Pen P)
    {
      this.X = X;
      this.Y = Y;
      this.Width = Width;
      this.Height = Height;
      this.StartAngle = StartAngle;
      this.Angle = Angle;
      this.P = P;
    }

    /// <summary>
    /// Samples seven points along the arc, at StartAngle and then every Angle/6 degrees, and grows
    /// Rect by each transformed point; the bulge between samples is not covered.
    /// </summary>
    internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
    {
      double a = Width / 2.0;
      double b = Height / 2.0;
      double centerX = X + a;
      double centerY = Y + b;

      // Step in radians; with Angle = 90 each step is 15 degrees, so samples fall at StartAngle +
      // 0, 15, ..., 90.
      double dPhi = Angle / 6f * (Math.PI / 180);
      for (int i = 0; i <= 6; ++i)
      {
        // Only values above 2π are wrapped. A negative start stays negative, and for it the dX
        // test below yields +1.
        double phi = StartAngle * Math.PI / 180 + i * dPhi;
        while (phi > 2.0 * Math.PI)
          phi -= 2.0 * Math.PI;
        // Tan loses the quadrant, so dX picks the left half of the ellipse for angles in (90°,
        // 270°] and the right half otherwise.
        int dX = phi > Math.PI * 0.5 && phi <= Math.PI * 1.5 ? -1 : 1;
        double T = Math.Tan(phi);
        // Here X is the local x offset on the ellipse, not the field. It comes from solving x²/a²
        // + (x·tan φ)²/b² = 1. For example, a = 10 at φ = 0 gives X = 10 and the point (centerX +
        // 10, centerY).
        double X = Math.Sqrt(1 / (1 / (a * a) + Math.Pow(T / b, 2)));
        GO.Enlarge(Rect, TM.T(centerX + dX * X, centerY + dX * X * T));
      }
    }

    internal override void Draw(Graphics G, TTransformMatrix TM)
    {
      // The origin is the transformed corner (X, Y + Height). The Graphics is moved there and
      // rotated by TM.Angle, so the arc call itself only needs the zoom factors.
      PointF center = TM.T(X, Y + Height);
      Matrix saveMatrix = G.Transform;
      G.TranslateTransform(center.X, center.Y);
      if (TM.Angle != 0)
        G.RotateTransform((float)TM.Angle);
      // Height and both angles are passed negated, so the arc's box spans from the translated
      // origin in the negative y direction.
      G.DrawArc(P, 0, 0, Width * (float)TM.ZoomX, -Height * (float)TM.ZoomY, -StartAngle, -Angle);
      // Restoring the saved Transform keeps the translate and rotate from carrying over into later
      // operations drawn on the same Graphics.
      G.Transform = saveMatrix;
    }
  }

  #endregion

  #region Graphics

  /// <summary>
  /// Leader with text: a line from Start to End with an arrow, and the text placed at End according
  /// to Alignment.
  /// </summary>
  internal class GO_Caption : TGraphicsOp
  {
    private PointF Start, End;
    private TDimStyle DimStyle;
    private string Text;
    private ContentAlignment Alignment;

    private SizeF TextSize;

    public GO_Caption(PointF _Start, PointF _End,
      string _Text, ContentAlignment _Alignment, TDimStyle _DimStyle)
    {
      Start = _Start;
      End = _End;
      Text = _Text;
      Alignment = _Alignment;
      DimStyle = _DimStyle;
    }

    internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
    {
      GO.Enlarge(Rect, TM.T(Start));
      GO.Enlarge(Rect, TM.T(End));
      GO.GetTextSize(Text, DimStyle.Font, TM, End.X, End.Y, 0, Alignment, Rect);
    }

    internal override void Draw(Graphics G, TTransformMatrix TM)
    {
      PointF sP = TM.T(Start);
      PointF eP = TM.T(End);
      // Measured on every Draw; its width sets the length of the line drawn under the text.
      TextSize = CF.MeasureText(Text, DimStyle.Font);

      GO.DrawLine(G, DimStyle.Pen, sP, eP);
      PointF base_offset;
      // Left alignments extend that line by the full text width, center ones by half the width,
      // and right ones by the width in the negative direction; each offset is rotated by TM.Angle.
      // Any middle alignment leaves the offset at (0, 0).
      if (Alignment == ContentAlignment.TopLeft || Alignment == ContentAlignment.BottomLeft)
        base_offset = GO.Rotated(TextSize.Width, 0, TM.Angle);
      else if (Alignment == ContentAlignment.TopCenter || Alignment == ContentAlignment.BottomCenter)
        base_offset = GO.Rotated(TextSize.Width / 2, 0, TM.Angle);
      else if (Alignment == ContentAlignment.TopRight || Alignment == ContentAlignment.BottomRight)
        base_offset = GO.Rotated(-TextSize.Width, 0, TM.Angle);
      else
        base_offset = new PointF(0f, 0f);

      // A zero offset skips the line, so middle-aligned captions get no underline.
      if (!base_offset.IsEmpty)
        G.DrawLine(DimStyle.Pen, eP.X, eP.Y, eP.X + base_offset.X, eP.Y + base_offset.Y);

      GO.DrawArrow(G, sP, eP, DimStyle.CaptionArrowShape, DimStyle.CaptionArrowSize, DimStyle.Pen);

      // The text is positioned from the untransformed End together with TM, whereas the line ends
      // above are transformed here first.
      GO.DrawText(G, Text, DimStyle.Font, DimStyle.Brush, TM, End.X, End.Y, 0, Alignment);
    }
  }


  /// <summary>
  /// Straight line from Start to End with an arrowhead shaped by ArrowShape and ArrowSize.
  /// </summary>
  internal class GO_Arrow : TGraphicsOp
  {
    private PointF Start, End;
    private eArrowShape ArrowShape;
    private float ArrowSize;
    private Pen Pen;
    private Brush Brush;

    public GO_Arrow(PointF _Start, PointF _End, eArrowShape _ArrowShape, float _ArrowSize, Pen _Pen)
    {
      Start = _Start;
      End = _End;
      ArrowShape = _ArrowShape;
      ArrowSize = _ArrowSize;
      Pen = _Pen;
      Brush = new SolidBrush(Pen.Color);
    }

    internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
    {
      GO.EnlargeArrow(Rect, TM.T(Start), TM.T(End), ArrowShape, ArrowSize);
      GO.Enlarge(Rect, TM.T(End));
    }

    internal override void Draw(Graphics G, TTransformMatrix TM)
    {
      GO.DrawLine(G, Pen, TM.T(Start), TM.T(End));
      GO.DrawArrow(G, TM.T(Start), TM.T(End), ArrowShape, ArrowSize, Pen);
    }
  }


  /// <summary>
  /// Ellipse centred on (X1, Y1) with full Width and Height.
  /// </summary>
  internal class GO_Ellipse : TGraphicsOp
  {
    private float X1, Y1, Width, Height;
    private Pen P;

    public GO_Ellipse(float _X1, float _Y1, float _Width, float _Height, Pen _P)
    {
      X1 = _X1;
      Y1 = _Y1;
      Width = _Width;
      Height = _Height;
      P = _P;
    }

    /// <summary>
    /// Grows Rect by twelve points on the ellipse, one every 30 degrees around (X1, Y1), using the
    /// same tangent formula as GO_Arc.GetSize.
    /// </summary>
    internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
    {
      double a = Width / 2.0;
      double b = Height / 2.0;

      double dPhi = Math.PI / 6;  // 30°
      for (int i = 0; i < 12; ++i)
      {
        double phi = i * dPhi;
        // Example: i = 0 gives φ = 0, dX = 1 and the point (X1 + a, Y1); i = 6 gives φ = π, dX =
        // -1 and (X1 - a, Y1).
        int dX = phi > Math.PI * 0.5 && phi <= Math.PI * 1.5 ? -1 : 1;
        double T = Math.Tan(phi);
        double X = Math.Sqrt(1 / (1 / (a * a) + Math.Pow(T / b, 2)));
        GO.Enlarge(Rect, TM.T(X1 + dX * X, Y1 + dX * X * T));
      }
    }

    internal override void Draw(Graphics G, TTransformMatrix TM)
    {
      // The top-left corner is found in model units (centre minus half the size) before
      // transforming. The Graphics is then moved there and rotated, so DrawEllipse draws from (0,
      // 0).
      PointF center = TM.T(X1 - Width / 2.0f, Y1 - Height / 2.0f);
      Matrix saveMatrix = G.Transform;
      G.TranslateTransform(center.X, center.Y);
      if (TM.Angle != 0)
        G.RotateTransform((float)TM.Angle);
      // Width and Height are scaled by the zoom factors here because the translate and rotate
      // above do not scale.
      G.DrawEllipse(P, 0, 0, Width * (float)TM.ZoomX, Height * (float)TM.ZoomY);
      G.Transform = saveMatrix;
    }
  }

  #endregion

  #region Dimensions

  /// <summary>
  /// Base for the dimension ops: holds the shared style, the optional user text template and the
  /// last formatted Text.
  /// </summary>
  internal abstract class GO_Dim : TGraphicsOp
  {
    protected TDimStyle DimStyle;
    protected float Value;
    protected string Text;
    protected string UserText;

    /// <summary>
    /// Without UserText, the value is formatted with DimStyle.Format. Otherwise "&lt;VAL&gt;" is
    /// replaced by that string and "&lt;BR&gt;" by a newline; for example, template "L=&lt;VAL&gt;"
    /// with format "0" and value 12.6 gives "L=13".
    /// </summary>
    protected string GetText(double Value)
    {
      return string.IsNullOrEmpty(UserText) ?
        Value.ToString(DimStyle.Format) :
        UserText.Replace("<VAL>", Value.ToString(DimStyle.Format)).Replace("<BR>", "\n");
    }
  }


  /// <summary>
  /// Horizontal chain dimension: every point is projected onto one baseline, and each gap between
  /// consecutive points gets arrows and a label with its length.
  /// </summary>
  internal class GO_DimX : GO_Dim
  {
    private List<PointF> Pts;
    private bool Reverse;
    /// <summary>
    /// Sign is +1 or -1 and flips every perpendicular offset, so Reverse puts the dimension on the
    /// opposite side.
    /// </summary>
    private int Sign;

    public GO_DimX(IEnumerable<PointF> Points, string _UserText,
                     TDimStyle DimStyle, bool Reverse)
      : base()
    {
      Pts = new List<PointF>(Points);
      UserText = _UserText;
      this.DimStyle = DimStyle;
      this.Reverse = Reverse;
      Sign = Reverse ? -1 : 1;
    }

    internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
    {
      // The baseline is the smallest Y, or the largest when Reverse is set. Min and Max throw on
      // an empty point list.
      float Y = Reverse ? Pts.Max(Pt => Pt.Y) : Pts.Min(Pt => Pt.Y);

      // Only the first and last points are added, pushed out to the ends of the extension lines,
      // so Rect relies on those two being the horizontal extremes.
      GO.Enlarge(Rect, GO.Move(TM.T(Pts[0].X, Y), TM.Angle + 90, Sign * (DimStyle.LineOffset + DimStyle.AbsOverlap)));
      GO.Enlarge(Rect, GO.Move(TM.T(Pts[Pts.Count - 1].X, Y), TM.Angle + 90, Sign * (DimStyle.LineOffset + DimStyle.AbsOverlap)));
    }

    internal override void Draw(Graphics G, TTransformMatrix TM)
    {
      float Y = Reverse ? Pts.Max(Pt => Pt.Y) : Pts.Min(Pt => Pt.Y);

      // Start of each extension line. With a positive FixedDimLength it sits that far back from
      // the dimension line, measured from the baseline; otherwise it is PointOffset away from the
      // actual point.
      PointF[] P = Pts.Select(x => DimStyle.FixedDimLength > 0 ?
        GO.Move(TM.T(x.X, Y), TM.Angle + 90, Sign * (DimStyle.LineOffset - DimStyle.FixedDimLength))
        : GO.Move(TM.T(x), TM.Angle + 90, Sign * DimStyle.PointOffset)).ToArray();

      // arD holds the points on the dimension line, LineOffset from the baseline; arE holds the
      // extension line ends, AbsOverlap beyond it.
      PointF[] arD = Pts.Select(x => GO.Move(TM.T(x.X, Y), TM.Angle + 90, Sign * DimStyle.LineOffset)).ToArray();
      PointF[] arE = Pts.Select(x => GO.Move(TM.T(x.X, Y), TM.Angle + 90, Sign * (DimStyle.LineOffset + DimStyle.AbsOverlap))).ToArray();


      for (int i = 0; i < Pts.Count; ++i)
      {
        GO.DrawLine(G, DimStyle.Pen, P[i], arE[i]);
        // Each neighbouring pair gets two arrows, one pointing each way, so every gap is marked at
        // both ends; a single point draws no arrow.
        if (i > 0)
        {
          GO.DrawArrow(G, arD[i], arD[i - 1], DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);
          GO.DrawArrow(G, arD[i - 1], arD[i], DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);
        }
      }
      // The dimension line runs from the first to the last point and is lengthened by Overlap at
      // each end along TM.Angle.
      GO.DrawLine(G, DimStyle.Pen, GO.Move(arD[0], TM.Angle, -DimStyle.Overlap), GO.Move(arD[arD.Length - 1], TM.Angle, DimStyle.Overlap));

      //Dim-Line schreiben
      Matrix save = G.Transform;
      // Text is laid out in a frame whose origin is the first dimension point and whose x axis
      // follows TM.Angle.
      G.TranslateTransform(arD[0].X, arD[0].Y);
      if (TM.Angle != 0)
        G.RotateTransform((float)TM.Angle);

      float cX = 0;
      // cX advances half a gap, the text is drawn centred there just above the line (at
      // -S.Height), and then cX advances the other half. For example, X = 0, 100, 250 at ZoomX 1
      // centres the labels at 50 and 175.
      for (int i = 1; i < Pts.Count; ++i)
      {
        // The label value is Scale times the absolute X gap; after the loop, Text keeps the last
        // label.
        Text = GetText(DimStyle.Scale * Math.Abs(Pts[i - 1].X - Pts[i].X));
        SizeF S = CF.MeasureText(Text, DimStyle.Font);
        cX = cX + (float)((Pts[i].X - Pts[i - 1].X) * TM.ZoomX / 2f);
        G.DrawString(Text, DimStyle.Font, DimStyle.Brush, cX - S.Width / 2, -S.Height);
        cX = cX + (float)((Pts[i].X - Pts[i - 1].X) * TM.ZoomX / 2f);
      }

      G.Transform = save;
    }
  }


  /// <summary>
  /// Vertical counterpart of GO_DimX: the baseline is a common X, and offsets run along TM.Angle
  /// instead of perpendicular to it.
  /// </summary>
  internal class GO_DimY : GO_Dim
  {
    private List<PointF> Pts;
    private bool Reverse;
    private int Sign;

    public GO_DimY(IEnumerable<PointF> Points, string _UserText,
                     TDimStyle DimStyle, bool Reverse)
      : base()
    {
      Pts = new List<PointF>(Points);
      UserText = _UserText;
      this.DimStyle = DimStyle;
      this.Reverse = Reverse;
      Sign = Reverse ? -1 : 1;
    }

    internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
    {
      // The baseline is the largest X, or the smallest when Reverse is set.
      float X = Reverse ? Pts.Min(Pt => Pt.X) : Pts.Max(Pt => Pt.X);
      GO.Enlarge(Rect, GO.Move(TM.T(X, Pts[0].Y), TM.Angle, Sign * (DimStyle.LineOffset + DimStyle.AbsOverlap)));
      GO.Enlarge(Rect, GO.Move(TM.T(X, Pts[Pts.Count - 1].Y), TM.Angle, Sign * (DimStyle.LineOffset + DimStyle.AbsOverlap)));
    }

    internal override void Draw(Graphics G, TTransformMatrix TM)
    {
      float X = Reverse ? Pts.Min(Pt => Pt.X) : Pts.Max(Pt => Pt.X);

      PointF[] P = Pts.Select(x => DimStyle.FixedDimLength > 0 ?
        GO.Move(TM.T(X, x.Y), TM.Angle, Sign * (DimStyle.LineOffset - DimStyle.FixedDimLength))
        : GO.Move(TM.T(x), TM.Angle, Sign * DimStyle.PointOffset)).ToArray();

      PointF[] arD = Pts.Select(x => GO.Move(TM.T(X, x.Y), TM.Angle, Sign * DimStyle.LineOffset)).ToArray();
      PointF[] arE = Pts.Select(x => GO.Move(TM.T(X, x.Y), TM.Angle, Sign * (DimStyle.LineOffset + DimStyle.AbsOverlap))).ToArray();

      for (int i = 0; i < Pts.Count; ++i)
      {
        GO.DrawLine(G, DimStyle.Pen, P[i], arE[i]);
        if (i > 0)
        {
          GO.DrawArrow(G, arD[i], arD[i - 1], DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);
          GO.DrawArrow(G, arD[i - 1], arD[i], DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);
        }
      }

      // Overlap is applied along the perpendicular, with the signs opposite to GO_DimX: positive
      // at the first point and negative at the last.
      GO.DrawLine(G, DimStyle.Pen, GO.Move(arD[0], TM.Angle + 90, DimStyle.Overlap), GO.Move(arD[arD.Length - 1], TM.Angle + 90, -DimStyle.Overlap));

      //Dim-Line schreiben
      Matrix save = G.Transform;
      G.TranslateTransform(arD[0].X, arD[0].Y);
      // Rotating by TM.Angle - 90 makes the text run along the vertical line; at exactly 90 that
      // rotation would be zero, so it is skipped.
      if (TM.Angle != 90)
        G.RotateTransform((float)TM.Angle - 90);

      float cY = 0;
      for (int i = 1; i < Pts.Count; ++i)
      {
        Text = GetText(DimStyle.Scale * Math.Abs(Pts[i - 1].Y - Pts[i].Y));
        SizeF S = CF.MeasureText(Text, DimStyle.Font);
        // cY moves by half of each negated Y step, so labels are centred between points. For Y = 0
        // and 40 at ZoomY 1, the first label is centred at -20.
        cY = cY - (float)((Pts[i].Y - Pts[i - 1].Y) * TM.ZoomY / 2);
        G.DrawString(Text, DimStyle.Font, DimStyle.Brush, cY - S.Width / 2, -S.Height);
        cY = cY - (float)((Pts[i].Y - Pts[i - 1].Y) * TM.ZoomY / 2);
      }

      G.Transform = save;
    }
  }
  #endregion
}
