using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Ralnotec.DynamicGraphics
{
    /// <summary>The dimensioning method is the same as in Autocad.</summary>
    public class TDimStyle
    {
        public Font Font = new Font("Arial", 12f);       //Font used for the dimension text
        public Pen Pen = new Pen(Color.DarkBlue, 0f);   //the Pen used to draw the dimensions
        public Brush Brush = new SolidBrush(Color.DarkBlue); //the Brush used to write te dimension text
        public string Format = "0";                             //the text format ("0.0" for 1 digit after decimal point)
        public double Scale = 1;                                //scale used to get the correct measurement (eg. 1:2)
        public float FixedDimLength = 0;                        //the length of the invisible second end of a dimension line
        private float _LineOffset = 30;                         //distance of the dimension line from the accurate line
        public float LineOffset            //distance of the dimension line from the accurate line
        {
            get { return _LineOffset; }
            // Setting LineOffset flips PointOffset and Overlap to the same sign, so both move to
            // the same side as the dimension line. Example: LineOffset = -30 turns PointOffset 5
            // into -5 and Overlap 10 into -10.
            set { _LineOffset = value; PointOffset = Math.Sign(value) * Math.Abs(PointOffset); Overlap = Math.Sign(value) * Math.Abs(Overlap); }
        }
        public float Overlap = 10;                              //overlap of the dimension lines
        public float PointOffset = 5;                           //dimension lines start from this offset
        public float DimArrowSize = 10f;                        //size of the arrow heads of the dimension lines
        public float CaptionArrowSize = 10f;                    //size of the arrow heads of the caption line
        public eArrowShape DimArrowShape = eArrowShape.Line;    //Arrow shapes for the dimension lines
        public eArrowShape CaptionArrowShape = eArrowShape.Triangle2; //Arrow shapes for the caption line

        internal float AbsOverlap { get { return Math.Abs(Overlap); } }

        /// <summary>Creates an identical deep copy.</summary>
        public TDimStyle Clone()
        {
            // A null Font, Pen or Brush is replaced by a default before cloning, so the copy never
            // holds null drawing objects and never shares them with this style.
            return new TDimStyle()
            {
                Font = (Font == null ? new Font("Arial", 12f) : Font).Clone() as Font,
                Pen = (Pen == null ? new Pen(Color.Black, 0f) : Pen).Clone() as Pen,
                Brush = (Brush == null ? new SolidBrush(Color.Black) : Brush).Clone() as Brush,
                Scale = this.Scale,
                Format = this.Format,
                FixedDimLength = this.FixedDimLength,
                LineOffset = this._LineOffset,
                PointOffset = this.PointOffset,
                Overlap = this.Overlap,
                DimArrowSize = DimArrowSize,
                CaptionArrowSize = CaptionArrowSize,
                DimArrowShape = DimArrowShape,
                CaptionArrowShape = CaptionArrowShape
            };
        }
    }

    /// <summary>linear dimension</summary>
    class GO_AlignedDim : GO_Dim
    {
        PointF Start;   //the dimension line joins these points
        PointF End;
        double RadOriginAngle;

        /// <summary>
        /// Create a new dimension
        /// </summary>
        /// <param name="_Start">The dimension line joins these points</param>
        /// <param name="_End">The dimension line joins these points</param>
        /// <param name="_UserText">User defined Text will be measured value is this argument is: "" or "?"</param>
        /// <param name="_DimStyle">As defined by the nominal property value but a Clone of the given value is used</param>
        public GO_AlignedDim(PointF _Start, PointF _End, string _UserText, TDimStyle _DimStyle)
        {
            Start = _Start;
            End = _End;
            UserText = _UserText;
            DimStyle = _DimStyle;
            // Value is the scaled Euclidean length. Example: Start (0,0), End (30,40), Scale 2
            // gives 2 * 50 = 100.
            Value = (float)(DimStyle.Scale * Math.Sqrt(Math.Pow(Start.X - End.X, 2) + Math.Pow(Start.Y - End.Y, 2)));
            Text = GetText(Value);
            // The angle is kept in radians in model space; Draw and GetSize subtract the transform
            // rotation from it.
            RadOriginAngle = Math.Atan2(End.Y - Start.Y, End.X - Start.X);
        }

        /// <summary>Enlarges the Rectangle to encapsulate the dimension</summary>
        internal override void GetSize(System.Drawing.Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // GetSize must compute the same points as Draw, or the bounding rectangle will not
            // contain what is painted.
            double Angle = RadOriginAngle - TM.Angle * Math.PI / 180d;
            PointF Start1 = GO.MovePointP(TM.T(Start), Angle - Math.PI / 2, DimStyle.LineOffset);
            // With FixedDimLength > 0 the extension line has that fixed length measured back from
            // the dimension line; otherwise it runs from PointOffset off the measured point up to
            // the dimension line.
            PointF Start2 = DimStyle.FixedDimLength > 0 ? GO.MovePointP(Start1, Angle + Math.PI / 2, DimStyle.FixedDimLength) : GO.MovePointP(TM.T(Start), Angle - Math.PI / 2, DimStyle.PointOffset);
            PointF StartOv1 = GO.MovePointP(Start1, Angle - Math.PI / 2, DimStyle.Overlap);
            // The Overlap distance is taken backwards along the line at Start and forwards at End,
            // so the dimension line extends past both extension lines.
            PointF StartOv2 = GO.MovePointP(Start1, Angle, -DimStyle.Overlap);
            PointF End1 = GO.MovePointP(TM.T(End), Angle - Math.PI / 2, DimStyle.LineOffset);
            PointF End2 = DimStyle.FixedDimLength > 0 ? GO.MovePointP(End1, Angle + Math.PI / 2, DimStyle.FixedDimLength) : GO.MovePointP(TM.T(End), Angle - Math.PI / 2, DimStyle.PointOffset);
            PointF EndOv1 = GO.MovePointP(End1, Angle - Math.PI / 2, DimStyle.Overlap);
            PointF EndOv2 = GO.MovePointP(End1, Angle, DimStyle.Overlap);
            GO.Enlarge(Rect, Start1);
            GO.Enlarge(Rect, Start2);
            GO.Enlarge(Rect, StartOv1);
            GO.Enlarge(Rect, StartOv2);
            GO.Enlarge(Rect, End1);
            GO.Enlarge(Rect, End2);
            GO.Enlarge(Rect, EndOv1);
            GO.Enlarge(Rect, EndOv2);
        }

        /// <summary>Draws the dimensioning</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            double Angle = RadOriginAngle - TM.Angle * Math.PI / 180d;
            // Start1 and End1 are the ends of the dimension line, shifted LineOffset to one side
            // of the measured line.
            PointF Start1 = GO.MovePointP(TM.T(Start), Angle - Math.PI / 2, DimStyle.LineOffset);//the ends of the dimension lines
            PointF Start2 = DimStyle.FixedDimLength > 0 ? GO.MovePointP(Start1, Angle + Math.PI / 2, DimStyle.FixedDimLength) : GO.MovePointP(TM.T(Start), Angle - Math.PI / 2, DimStyle.PointOffset);
            PointF StartOv1 = GO.MovePointP(Start1, Angle - Math.PI / 2, DimStyle.Overlap);
            PointF StartOv2 = GO.MovePointP(Start1, Angle, -DimStyle.Overlap);
            PointF End1 = GO.MovePointP(TM.T(End), Angle - Math.PI / 2, DimStyle.LineOffset);
            PointF End2 = DimStyle.FixedDimLength > 0 ? GO.MovePointP(End1, Angle + Math.PI / 2, DimStyle.FixedDimLength) : GO.MovePointP(TM.T(End), Angle - Math.PI / 2, DimStyle.PointOffset);
            PointF EndOv1 = GO.MovePointP(End1, Angle - Math.PI / 2, DimStyle.Overlap);
            PointF EndOv2 = GO.MovePointP(End1, Angle, DimStyle.Overlap);
            GO.DrawLine(G, DimStyle.Pen, Start2, StartOv1); //draw the overlines of the dimension
            GO.DrawLine(G, DimStyle.Pen, End2, EndOv1);
            GO.DrawLine(G, DimStyle.Pen, StartOv2, EndOv2);
            GO.DrawArrow(G, Start1, End1, DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);
            GO.DrawArrow(G, End1, Start1, DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);

            //Draws the text inclined
            Matrix M = G.Transform;
            G.TranslateTransform((Start1.X + End1.X) / 2, (Start1.Y + End1.Y) / 2);
            // Folding the angle into (-90°, 90°] keeps the text from appearing upside down.
            // Example: 135° becomes -45°.
            while (Angle < 0) { Angle += Math.PI; }
            while (Angle > Math.PI / 2) { Angle -= Math.PI; }
            if (Angle != 0) G.RotateTransform((float)(-180 * Angle / Math.PI));
            SizeF SZ = CF.MeasureText(Text, DimStyle.Font);
            // The text is centred horizontally on the midpoint and sits above the line, because
            // its bottom edge is at y = 0.
            G.DrawString(Text, DimStyle.Font, DimStyle.Brush, -SZ.Width / 2, -SZ.Height);
            G.Transform = M;
        }
    }

    /// <summary>Dimension of a radius</summary>
    class GO_RadiusDim : GO_Dim
    {
        PointF Center; //center
        PointF End; //end of a radius
        double Angle; //angle of the radius line

        /// <summary>
        /// Create a new dimension
        /// </summary>
        /// <param name="_Center">center of the arc or circle</param>
        /// <param name="_End">end of the radius</param>
        /// <param name="_UserText">User defined Text will be measured value is this argument is: "" or "?"</param>
        /// <param name="_DimStyle">As defined by the nominal property value but a Clone of the given value is used</param>
        public GO_RadiusDim(PointF _Center, PointF _End, string _UserText, TDimStyle _DimStyle)
        {
            Center = _Center;
            End = _End;
            UserText = _UserText;
            DimStyle = _DimStyle;
            Value = (float)(DimStyle.Scale * Math.Sqrt(Math.Pow(Center.X - End.X, 2) + Math.Pow(Center.Y - End.Y, 2)));
            Text = GetText(Value);
            Angle = Math.Atan2(End.Y - Center.Y, End.X - Center.X);
        }

        /// <summary>Enlarges the Rectangle to eincapsulate the dimension</summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // Only the two end points are enlarged, so the rotated text and arrow head can reach
            // outside Rect.
            GO.Enlarge(Rect, TM.T(Center));
            GO.Enlarge(Rect, TM.T(End));
        }

        /// <summary>Draws the dimensioning</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            PointF Center1 = TM.T(Center);
            PointF End1 = TM.T(End);
            GO.DrawLine(G, DimStyle.Pen, Center1, End1);
            // A single arrow head is drawn, at the radius end and pointing outward from the
            // center.
            GO.DrawArrow(G, End1, Center1, DimStyle.CaptionArrowShape, DimStyle.CaptionArrowSize, DimStyle.Pen);
            SizeF SZ = G.MeasureString(Text, DimStyle.Font);
            Matrix M = G.Transform;
            G.TranslateTransform((Center1.X + End1.X) / 2, (Center1.Y + End1.Y) / 2);
            while (Angle < 0) Angle += Math.PI;
            while (Angle > Math.PI / 2) Angle -= Math.PI;
            if (Angle != 0) G.RotateTransform((float)(-180 * Angle / Math.PI));
            G.DrawString(Text, DimStyle.Font, DimStyle.Brush, -SZ.Width / 2, -SZ.Height);
            G.Transform = M;
        }
    }

    /// <summary>Dimension of a diameter</summary>
    class GO_DiameterDim : GO_Dim
    {
        PointF P1;
        PointF P2;
        double Angle;

        /// <summary>
        /// Create a new dimension
        /// </summary>
        /// <param name="_P1">a point of the diameter line</param>
        /// <param name="_P2">a point of the diameter line</param>
        /// <param name="_UserText">User defined Text will be measured value is this argument is: "" or "?"</param>
        /// <param name="_DimStyle">As defined by the nominal property value but a Clone of the given value is used</param>
        public GO_DiameterDim(PointF _P1, PointF _P2, string _UserText, TDimStyle _DimStyle)
        {
            P1 = _P1;
            P2 = _P2;
            UserText = _UserText;
            DimStyle = _DimStyle;
            Value = (float)(DimStyle.Scale * Math.Sqrt(Math.Pow(P1.X - P2.X, 2) + Math.Pow(P1.Y - P2.Y, 2)));
            Text = GetText(Value);
            // The angle runs from P2 to P1; after folding into (-90°, 90°] the direction only
            // decides the tilt of the text.
            Angle = Math.Atan2(P1.Y - P2.Y, P1.X - P2.X);
        }

        /// <summary>Enlarges the Rectangle to eincapsulate the dimension</summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            GO.Enlarge(Rect, TM.T(P1));
            GO.Enlarge(Rect, TM.T(P2));
        }

        /// <summary>Draws the dimensioning</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            PointF P1_1 = TM.T(P1);
            PointF P2_1 = TM.T(P2);
            GO.DrawLine(G, DimStyle.Pen, P1_1, P2_1);
            GO.DrawArrow(G, P2_1, P1_1, DimStyle.CaptionArrowShape, DimStyle.CaptionArrowSize, DimStyle.Pen);
            GO.DrawArrow(G, P1_1, P2_1, DimStyle.CaptionArrowShape, DimStyle.CaptionArrowSize, DimStyle.Pen);

            //draws the inclined text
            SizeF SZ = G.MeasureString(Text, DimStyle.Font);
            Matrix M = G.Transform;
            G.TranslateTransform((P1_1.X + P2_1.X) / 2, (P1_1.Y + P2_1.Y) / 2);
            while (Angle < 0) Angle += Math.PI;
            while (Angle > Math.PI / 2) Angle -= Math.PI;
            if (Angle != 0) G.RotateTransform((float)(-180 * Angle / Math.PI));
            G.DrawString(Text, DimStyle.Font, DimStyle.Brush, -SZ.Width / 2, -SZ.Height);
            G.Transform = M;
        }
    }

    /// <summary>Dimension of an angle</summary>
    class GO_AngleDim : GO_Dim
    {
        PointF Center;  //the center of the angle
        PointF P1;      //end of a ray
        PointF P2;      //end of a ray

        /// <summary>
        /// Create a new dimension
        /// </summary>
        /// <param name="_Center">the center of the angle</param>
        /// <param name="_P1">end of a ray</param>
        /// <param name="_P2">end of a ray</param>
        /// <param name="_UserText">User defined Text will be measured value is this argument is: "" or "?"</param>
        /// <param name="_DimStyle">As defined by the nominal property value but a Clone of the given value is used</param>
        public GO_AngleDim(PointF _Center, PointF _P1, PointF _P2, string _UserText, TDimStyle _DimStyle)
        {
            Center = _Center;
            P1 = _P1;
            P2 = _P2;
            UserText = _UserText;
            // Value and Text are not set here. Draw computes the text from the transformed angles
            // each time it runs.
            DimStyle = _DimStyle;
        }

        /// <summary>Enlarges the Rectangle to eincapsulate the dimension</summary>
        internal override void GetSize(Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            PointF Center1 = TM.T(Center);
            PointF P1_1 = TM.T(P1);
            PointF P2_1 = TM.T(P2);
            // The arc radius is the distance to the nearer ray end, so the arc never passes beyond
            // either ray end point.
            double R = Math.Min(Math.Sqrt(Math.Pow(P1_1.X - Center1.X, 2) + Math.Pow(P1_1.Y - Center1.Y, 2)),
                                   Math.Sqrt(Math.Pow(P2_1.X - Center1.X, 2) + Math.Pow(P2_1.Y - Center1.Y, 2)));
            double Fi1 = Math.Atan2(P1_1.Y - Center1.Y, P1_1.X - Center1.X) * 180 / Math.PI;
            double Fi2 = Math.Atan2(P2_1.Y - Center1.Y, P2_1.X - Center1.X);
            double Fi2_ = Fi2 * 180 / Math.PI;
            // When the sweep from P1 to P2 is more than 180° either way, P2 is moved by a full turn
            // toward P1 so the other, smaller arc is used instead.
            if (Math.Abs(Fi2_ - Fi1) > 180)
            {
                int s = Math.Sign(Fi2_ - Fi1);
                Fi2_ -= s * 360;
                Fi2 -= s * 2 * Math.PI;
            }
            GO.Enlarge(Rect, Center1);
            GO.Enlarge(Rect, P1_1);
            GO.Enlarge(Rect, P2_1);
            // The midpoint of the arc is added because it can lie outside the box spanned by the
            // center and the two ray ends.
            GO.Enlarge(Rect, GO.Move(TM.T(Center), (Fi1 + Fi2_) / 2, R));
        }

        /// <summary>Draws the dimensioning</summary>
        internal override void Draw(Graphics G, TTransformMatrix TM)
        {
            PointF Center1 = TM.T(Center);
            PointF P1_1 = TM.T(P1);
            PointF P2_1 = TM.T(P2);
            float R = (float)Math.Min(Math.Sqrt(Math.Pow(P1_1.X - Center1.X, 2) + Math.Pow(P1_1.Y - Center1.Y, 2)),
                                        Math.Sqrt(Math.Pow(P2_1.X - Center1.X, 2) + Math.Pow(P2_1.Y - Center1.Y, 2)));
            float Fi1 = (float)(Math.Atan2(P1_1.Y - Center1.Y, P1_1.X - Center1.X) * 180 / Math.PI);
            double Fi2 = Math.Atan2(P2_1.Y - Center1.Y, P2_1.X - Center1.X);
            float Fi2_ = (float)(Fi2 * 180 / Math.PI);
            // mirror records that the sweep was reversed; the arrow tangents are then flipped so
            // both heads still point along the arc.
            bool mirror = Math.Abs(Fi2_ - Fi1) > 180;
            if (mirror)
            {
                int s = Math.Sign(Fi2_ - Fi1);
                Fi2_ -= s * 360;
                Fi2 -= s * 2 * Math.PI;
            }
            G.DrawArc(DimStyle.Pen, Center1.X - R, Center1.Y - R, 2 * R, 2 * R, Fi1, Fi2_ - Fi1); //draw the arc
            //draws the first end
            double d = Math.Sqrt(Math.Pow(Center1.X - P1_1.X, 2) + Math.Pow(Center1.Y - P1_1.Y, 2));
            // P1_ is P1 pulled onto the arc, in the direction of the ray at distance R. A ray end
            // that coincides with the center gives d = 0 here.
            PointF P1_ = new PointF(Center1.X + (float)(R * (P1_1.X - Center1.X) / d), Center1.Y + (float)(R * (P1_1.Y - Center1.Y) / d));
            PointF V = mirror ? GO.GetNormalVector(P1_, Center1) : GO.GetNormalVector(Center1, P1_);
            GO.DrawArrow(G, P1_, new PointF(P1_.X - V.X, P1_.Y - V.Y), DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);
            //draws the second end
            d = Math.Sqrt(Math.Pow(Center1.X - P2_1.X, 2) + Math.Pow(Center1.Y - P2_1.Y, 2));
            PointF P2_ = new PointF(Center1.X + (float)(R * (P2_1.X - Center1.X) / d), Center1.Y + (float)(R * (P2_1.Y - Center1.Y) / d));
            PointF V2 = mirror ? GO.GetNormalVector(P2_, Center1) : GO.GetNormalVector(Center1, P2_);
            GO.DrawArrow(G, P2_, new PointF(P2_.X + V2.X, P2_.Y + V2.Y), DimStyle.DimArrowShape, DimStyle.DimArrowSize, DimStyle.Pen);
            //writes the inclined text
            Matrix M = G.Transform;
            // The text is the signed sweep in degrees, Fi1 - Fi2_, formatted through GetText.
            Text = GetText(Fi1 - Fi2_);
            SizeF SZ = G.MeasureString(Text, DimStyle.Font);
            PointF P0 = GO.Move(TM.T(Center), (Fi1 + Fi2_) / 2, R);
            G.TranslateTransform(P0.X, P0.Y);
            // The text is rotated 90° beyond the bisector angle, so it lies along the tangent of
            // the arc at its midpoint.
            G.RotateTransform(90 + (Fi1 + Fi2_) / 2);
            G.DrawString(Text, DimStyle.Font, DimStyle.Brush, -SZ.Width / 2, -SZ.Height, CF.GenericTypographic);
            G.Transform = M;
        }
    }
}
