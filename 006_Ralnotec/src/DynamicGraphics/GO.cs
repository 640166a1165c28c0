/*
 * Static geometry helpers pair each drawing routine with a bounds routine that grows a TBlockSize
 * from the same points the drawing uses: EnlargeArrow mirrors DrawArrow, and GetTextSize mirrors
 * DrawText. GO_Line, GO_PolyLine and GO_Polygon are TGraphicsOp subclasses that keep raw
 * coordinates and a pen. They pass every point through TM.T both in GetSize, which measures, and
 * in Draw, which paints. Each pair must change together, because a barb angle or alignment offset
 * edited on one side only makes the measured box disagree with what is painted. Text angles and
 * Move use degrees, while arrow math and MovePointP use radians.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using static System.Math;


namespace Ralnotec.DynamicGraphics
{

    internal static class GO
    {
        /// <summary>
        /// A quarter turn in radians, stored as float; the field is writable, so anything that
        /// reassigns it changes it for every reader.
        /// </summary>
        public static float PI2 = (float)(PI / 2);


        public static void Enlarge(TBlockSize Rect, PointF P)
        {
            Rect.Enlarge(P.X, P.Y);
        }

        public static void Enlarge(TBlockSize Rect, float X, float Y)
        {
            Rect.Enlarge(X, Y);
        }

        /// <summary>
        /// Width and Height act as radii, not a box size: the extent reaches from X - Width to X +
        /// Width. Twelve samples are taken at 30-degree steps (0, 30, ..., 330). Because 0, 90, 180
        /// and 270 degrees are among them, the horizontal and vertical extremes are hit exactly.
        /// For example, X=10, Y=20, Width=5, Height=3 gives (15,20) at I=0 and (10,23) at I=3.
        /// </summary>
        public static void EnlargeEllipse(TBlockSize Rect, double X, double Y, double Width, double Height)
        {
            double StepA = PI / 6;

            for (int I = 0; I <= 11; I++)
            {
                Enlarge(Rect,
                    Convert.ToSingle(X + Width * Math.Cos(I * StepA)),
                    Convert.ToSingle(Y + Height * Math.Sin(I * StepA)));
            }

        }

        /// <summary>
        /// Grows Rect by the same barb or triangle points DrawArrow paints, so the two switches
        /// must stay in step. The arrow tip sits at Start, and the barbs open back toward End.
        /// </summary>
        public static void EnlargeArrow(TBlockSize Rect, PointF Start, PointF End, eArrowShape ArrowShape, float ArrowSize)
        {
            double ArrowAngle;

            switch (ArrowShape)
            {
                case eArrowShape.None:
                    return;

                case eArrowShape.Circle:
                    // Radius ArrowSize/2 around Start matches the ArrowSize-wide circle that
                    // DrawArrow fills centred on Start.
                    EnlargeEllipse(Rect, Start.X, Start.Y, ArrowSize / 2, ArrowSize / 2);
                    return;

                case eArrowShape.Arrow1:

                    // Atan2 gives the direction from Start toward End in radians; when Start
                    // equals End it returns 0, so barbs then point along +X. With Start (0,0), End
                    // (10,0) and ArrowSize 10, the two barb ends are about (9.80, 1.99) and (9.80,
                    // -1.99).
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    // Each call hands over the tip and one barb end as a pair, the same segment
                    // DrawArrow strokes.
                    Rect.Enlarge(Convert.ToDouble(Start.X),
                        Convert.ToDouble(Start.Y),
                        Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.2),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.2));

                    Rect.Enlarge(Convert.ToDouble(Start.X),
                        Convert.ToDouble(Start.Y),
                        Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.2),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.2));

                    break;

                case eArrowShape.Arrow2:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    Rect.Enlarge(Convert.ToDouble(Start.X),
                        Convert.ToDouble(Start.Y),
                        Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.4),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.4));

                    Rect.Enlarge(Convert.ToDouble(Start.X),
                        Convert.ToDouble(Start.Y),
                        Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.4),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.4));

                    break;

                case eArrowShape.Arrow3:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    Rect.Enlarge(Convert.ToDouble(Start.X),
                        Convert.ToDouble(Start.Y),
                        Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.7),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.7));

                    Rect.Enlarge(Convert.ToDouble(Start.X),
                        Convert.ToDouble(Start.Y),
                        Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.7),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.7));
                    break;

                // Triangle cases add the tip and the two barb ends one point at a time; these
                // three points are exactly the corners of the polygon DrawArrow fills.
                case eArrowShape.Triangle1:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    Rect.Enlarge(Start.X, Start.Y);

                    Rect.Enlarge(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.2),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.2));

                    Rect.Enlarge(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.2),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.2));

                    break;

                case eArrowShape.Triangle2:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    Rect.Enlarge(Start.X, Start.Y);

                    Rect.Enlarge(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.4),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.4));

                    Rect.Enlarge(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.4),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.4));

                    break;

                case eArrowShape.Triangle3:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    Rect.Enlarge(Start.X, Start.Y);

                    Rect.Enlarge(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.7),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.7));

                    Rect.Enlarge(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.7),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.7));

                    break;

                // The crossbar runs from angle-45 degrees to angle-225 degrees, so it is a segment
                // of length 2*ArrowSize centred on Start. With angle 0 and ArrowSize 10, its ends
                // are about (7.07,-7.07) and (-7.07,7.07).
                case eArrowShape.Line:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    Rect.Enlarge(Start.X + ArrowSize * Math.Cos(ArrowAngle - PI / 4),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - PI / 4),
                        Start.X + ArrowSize * Math.Cos(ArrowAngle - PI - PI / 4),
                        Start.Y + ArrowSize * Math.Sin(ArrowAngle - PI - PI / 4));

                    break;

            }
        }


        /// <summary>
        /// Paints only when CF.Dist returns a positive value for the two points; otherwise nothing
        /// is drawn.
        /// </summary>
        public static void DrawLine(Graphics G, Pen P, PointF P1, PointF P2)
        {
            if (CF.Dist(P1, P2) > 0)
                G.DrawLine(P, P1, P2);
        }

        /// <summary>
        /// Barb half-angles are 0.2, 0.4 or 0.7 radians for shapes 1, 2 and 3. Arrow shapes stroke
        /// two lines with the pen, while Triangle shapes and Circle fill with a brush in the pen's
        /// colour.
        /// </summary>
        public static void DrawArrow(Graphics G, PointF Start, PointF End, eArrowShape ArrowShape, float ArrowSize, Pen P)
        {
            double ArrowAngle;

            switch (ArrowShape)
            {
                case eArrowShape.None:
                    return;

                case eArrowShape.Circle:
                    G.FillEllipse(new SolidBrush(P.Color), Start.X - ArrowSize / 2, Start.Y - ArrowSize / 2, ArrowSize, ArrowSize);
                    break;

                case eArrowShape.Arrow1:

                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    G.DrawLine(P, Start.X, Start.Y,
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.2)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.2)));

                    G.DrawLine(P, Start.X, Start.Y,
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.2)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.2)));

                    break;

                case eArrowShape.Arrow2:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    G.DrawLine(P, Start.X, Start.Y,
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.4)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.4)));

                    G.DrawLine(P, Start.X, Start.Y,
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.4)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.4)));

                    break;

                case eArrowShape.Arrow3:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    G.DrawLine(P, Start.X, Start.Y,
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.7)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.7)));

                    G.DrawLine(P, Start.X, Start.Y,
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.7)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.7)));

                    break;

                case eArrowShape.Triangle1:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);
                    PointF[] Polygon1 = new PointF[3];

                    Polygon1[0] = Start;
                    Polygon1[1] = new PointF((float)(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.2)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.2)));

                    Polygon1[2] = new PointF((float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.2)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.2)));

                    G.FillPolygon(new SolidBrush(P.Color), Polygon1);
                    break;

                case eArrowShape.Triangle2:

                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);
                    PointF[] Polygon2 = new PointF[3];

                    Polygon2[0] = Start;
                    Polygon2[1] = new PointF((float)(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.4)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.4)));

                    Polygon2[2] = new PointF((float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.4)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.4)));

                    G.FillPolygon(new SolidBrush(P.Color), Polygon2);
                    break;

                case eArrowShape.Triangle3:
                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);
                    PointF[] Polygon3 = new PointF[3];

                    Polygon3[0] = Start;
                    Polygon3[1] = new PointF((float)(Start.X + ArrowSize * Math.Cos(ArrowAngle + 0.7)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle + 0.7)));

                    Polygon3[2] = new PointF((float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - 0.7)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - 0.7)));

                    G.FillPolygon(new SolidBrush(P.Color), Polygon3);
                    break;

                case eArrowShape.Line:

                    ArrowAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);

                    G.DrawLine(P,
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - PI / 4)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - PI / 4)),
                        (float)(Start.X + ArrowSize * Math.Cos(ArrowAngle - PI - PI / 4)),
                        (float)(Start.Y + ArrowSize * Math.Sin(ArrowAngle - PI - PI / 4)));

                    break;
            }
        }



        /// <summary>
        /// Moves the origin to the point TM.T gives for (X,Y), rotates by TM.Angle + Angle degrees,
        /// and draws the text shifted by (-AX,-AY) so the chosen alignment anchor lands on that
        /// origin. The saved transform is put back at the end; without that, every later draw on G
        /// would inherit the translation and rotation.
        /// </summary>
        public static void DrawText(Graphics G, string TXT, Font F, Brush B, TTransformMatrix TM, float X, float Y, float Angle, ContentAlignment Alignment)
        {
            SizeF NS = CF.MeasureText(TXT, F);

            Matrix SMatrix = G.Transform;
            PointF NPt = TM.T(X, Y);

            G.TranslateTransform(NPt.X, NPt.Y);

            // The rotation call is skipped when the combined angle is exactly zero.
            if (TM.Angle + Angle != 0) G.RotateTransform((float)TM.Angle + Angle);

            float AX, AY;

            // The anchor offset inside the measured text box is 0, half or full width and height.
            // For example, MiddleCenter on a 40x10 box gives AX=20, AY=5, so the text is drawn
            // from (-20,-5). Unlisted enum values fall back to top-left.
            switch (Alignment)
            {
                case ContentAlignment.TopLeft:
                    AX = 0;
                    AY = 0;
                    break;

                case ContentAlignment.TopCenter:
                    AX = NS.Width / 2;
                    AY = 0;
                    break;

                case ContentAlignment.TopRight:
                    AX = NS.Width;
                    AY = 0;
                    break;

                case ContentAlignment.MiddleLeft:
                    AX = 0;
                    AY = NS.Height / 2;
                    break;

                case ContentAlignment.MiddleCenter:
                    AX = NS.Width / 2;
                    AY = NS.Height / 2;
                    break;

                case ContentAlignment.MiddleRight:
                    AX = NS.Width;
                    AY = NS.Height / 2;
                    break;

                case ContentAlignment.BottomLeft:
                    AX = 0;
                    AY = NS.Height;
                    break;


                case ContentAlignment.BottomCenter:
                    AX = NS.Width / 2;
                    AY = NS.Height;
                    break;


                case ContentAlignment.BottomRight:
                    AX = NS.Width;
                    AY = NS.Height;
                    break;

                default:
                    AX = 0;
                    AY = 0;
                    break;
            }

            // The same typographic format is used here and in GetTextSize so the measured box
            // matches the drawn text.
            G.DrawString(TXT, F, B, -AX, -AY, CF.GenericTypographic);
            G.Transform = SMatrix;
        }


        /// <summary>
        /// Applies the same alignment table as DrawText, then pushes all four corners of the offset
        /// text box through TextBounds into Rect. The result therefore covers rotated text too.
        /// Both switches must stay identical or the bounds drift from the drawing.
        /// </summary>
        public static void GetTextSize(string TXT, Font F, TTransformMatrix TM, float X, float Y, float Angle, ContentAlignment Alignment, TBlockSize Rect)
        {
            SizeF NS = CF.MeasureText(TXT, F);

            float AX, AY;

            switch (Alignment)
            {
                case ContentAlignment.TopLeft:
                    AX = 0;
                    AY = 0;
                    break;

                case ContentAlignment.TopCenter:
                    AX = NS.Width / 2;
                    AY = 0;
                    break;

                case ContentAlignment.TopRight:
                    AX = NS.Width;
                    AY = 0;
                    break;

                case ContentAlignment.MiddleLeft:
                    AX = 0;
                    AY = NS.Height / 2;
                    break;

                case ContentAlignment.MiddleCenter:
                    AX = NS.Width / 2;
                    AY = NS.Height / 2;
                    break;

                case ContentAlignment.MiddleRight:
                    AX = NS.Width;
                    AY = NS.Height / 2;
                    break;

                case ContentAlignment.BottomLeft:
                    AX = 0;
                    AY = NS.Height;
                    break;


                case ContentAlignment.BottomCenter:
                    AX = NS.Width / 2;
                    AY = NS.Height;
                    break;


                case ContentAlignment.BottomRight:
                    AX = NS.Width;
                    AY = NS.Height;
                    break;

                default:
                    AX = 0;
                    AY = 0;
                    break;
            }

            Enlarge(Rect, TextBounds(TM, X, Y, -AX, -AY, Angle));
            Enlarge(Rect, TextBounds(TM, X, Y, -AX + NS.Width, -AY, Angle));
            Enlarge(Rect, TextBounds(TM, X, Y, -AX + NS.Width, -AY + NS.Height, Angle));
            Enlarge(Rect, TextBounds(TM, X, Y, -AX, -AY + NS.Height, Angle));

        }

        /// <summary>
        /// Rotates the offset (dX,dY) by TM.Angle + Angle, converted from degrees to radians, and
        /// adds it to the point TM.T gives for (X,Y). It uses the same turning sense as the
        /// RotateTransform call in DrawText. With a total angle of 90 and (dX,dY) = (40,0), the
        /// corner lands 40 units along +Y from that point.
        /// </summary>
        private static PointF TextBounds(TTransformMatrix TM, float X, float Y, float dX, float dY, float Angle)
        {
            PointF Pt = TM.T(X, Y);

            double ARad = PI * ((double)(TM.Angle + Angle)) / 180;

            double CA = Math.Cos(ARad);
            double SA = Math.Sin(ARad);

            return new PointF((float)(Pt.X + dX * CA - dY * SA), (float)(Pt.Y + dX * SA + dY * CA));
        }

        /// <summary>
        /// Rotates (X,Y) about the origin by Angle degrees. For example, (1,0) at 90 degrees
        /// becomes about (0,1).
        /// </summary>
        public static PointF Rotated(double X, double Y, double Angle)
        {
            double ARad = PI * Angle / 180;
            double CA = Math.Cos(ARad);
            double SA = Math.Sin(ARad);

            return new PointF((float)(X * CA - Y * SA), (float)(X * SA + Y * CA));
        }

        /// <summary>
        /// Returns (dy, -dx) for the direction P1 to P2. The result is perpendicular to it and has
        /// the same length, and it is not normalised: P1(0,0), P2(3,4) gives (4,-3).
        /// </summary>
        public static PointF GetNormalVector(PointF P1, PointF P2)
        {
            return new PointF(P2.Y - P1.Y, -(P2.X - P1.X));
        }

        /// <summary>
        /// Takes radians and subtracts the sine term from Y, so a positive angle lowers Y. This is
        /// the opposite of Move, which adds it: π/2 and Dist 10 moves (0,0) to (0,-10) here.
        /// </summary>
        public static PointF MovePointP(PointF P, double RadAngle, double Dist)
        {
            return new PointF(P.X + (float)(Dist * Math.Cos(RadAngle)),
                P.Y - (float)(Dist * Math.Sin(RadAngle)));
        }

        /// <summary>
        /// Intersects the two infinite lines through P1-P2 and P3-P4; no check limits the result to
        /// the segments. Each line is written as A*x + B*y + C = 0. A zero Den means the lines are
        /// parallel or coincident, and the method then reports false with (0,0). For example,
        /// P1(0,0), P2(2,2), P3(0,2), P4(2,0) gives Den=8, Y=1, then X=1.
        /// </summary>
        public static bool GetIntersection(PointF P1, PointF P2, PointF P3, PointF P4, out PointF Intersection)
        {
            try
            {
                float KA = P2.Y - P1.Y;
                float KB = P1.X - P2.X;
                float KC = -(KA * P1.X + KB * P1.Y);

                float LA = P4.Y - P3.Y;
                float LB = P3.X - P4.X;
                float LC = -(LA * P3.X + LB * P3.Y);

                float Den = KB * LA - LB * KA;

                if (Den == 0)
                {
                    Intersection = new PointF(0, 0);

                    return false;
                }

                float Y = -(KC * LA - LC * KA) / Den;

                // X is solved from whichever line has a non-zero A. If both A values were zero,
                // Den would already be zero, so LA is never zero on the fallback branch.
                float X = KA != 0 ? -(KB * Y + KC) / KA : -(LB * Y + LC) / LA;

                Intersection = new PointF(X, Y);

                return true;
            }
            catch
            {

                Intersection = new PointF(0, 0);

                return false;
            }
        }

        /// <summary>
        /// Extension on PointF that takes degrees and adds the sine term to Y. A 90-degree move of
        /// 10 from (0,0) gives about (0,10), the mirror of MovePointP.
        /// </summary>
        public static PointF Move(this PointF P, double DegAngle, double Dist)
        {
            double RadAngle = DegAngle * PI / 180;

            return new PointF(P.X + (float)(Dist * Math.Cos(RadAngle)),
                P.Y + (float)(Dist * Math.Sin(RadAngle)));
        }
    }

    /// <summary>
    /// Keeps the endpoints untransformed and keeps a reference to the caller's pen. It neither
    /// creates nor disposes that pen.
    /// </summary>
    internal class GO_Line : TGraphicsOp
    {
        float X1, Y1, X2, Y2;

        Pen P;

        public GO_Line(float _X1, float _Y1, float _X2, float _Y2, Pen P)
        {
            X1 = _X1; Y1 = _Y1;
            X2 = _X2; Y2 = _Y2;

            this.P = P;
        }

        /// <summary>
        /// Adds both mapped endpoints to Rect. This happens even when they coincide, in which case
        /// Draw may paint nothing.
        /// </summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            GO.Enlarge(Rect, TM.T(X1, Y1));
            GO.Enlarge(Rect, TM.T(X2, Y2));
        }

        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            GO.DrawLine(G, P, TM.T(X1, Y1), TM.T(X2, Y2));
        }
    }

    /// <summary>
    /// The constructor copies the sequence into its own list, so later changes to the caller's
    /// collection do not reach this object.
    /// </summary>
    internal class GO_PolyLine : TGraphicsOp
    {
        private List<PointF> Points;
        private Pen P;

        public GO_PolyLine(IEnumerable<PointF> Points, Pen P)
        {
            this.P = P;
            this.Points = new List<PointF>(Points);
        }

        /// <summary>
        /// Every point counts toward the bounds, even when there are too few for Draw to paint
        /// anything.
        /// </summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            foreach (PointF Pt in Points)
                GO.Enlarge(Rect, TM.T(Pt));
        }

        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            // Fewer than two points draws nothing. Otherwise each point is mapped through TM.T at
            // draw time, so the stored list stays in its original coordinates.
            if (Points.Count >= 2)
                G.DrawLines(P, Points.Select(Pt => TM.T(Pt)).ToArray());
        }

    }

    /// <summary>
    /// Same storage and measuring as GO_PolyLine, but the outline is closed back to the first point
    /// when drawn.
    /// </summary>
    internal class GO_Polygon : TGraphicsOp
    {
        private List<PointF> Points;
        private Pen P;

        public GO_Polygon(IEnumerable<PointF> Points, Pen P)
        {
            this.P = P;
            this.Points = new List<PointF>(Points);
        }

        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            foreach (PointF Pt in Points)
                GO.Enlarge(Rect, TM.T(Pt));
        }

        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            // Points are mapped through TM.T at draw time, as in GO_PolyLine. Fewer than two
            // points draws nothing.
            if (Points.Count >= 2)
                G.DrawPolygon(P, Points.Select(Pt => TM.T(Pt)).ToArray());
        }

    }
}
