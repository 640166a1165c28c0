using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Ralnotec
{
    /// <summary>
    /// Drawing surface of a report. Every call is kept as a record (see eMetafileRecord), so the
    /// recording can be cut into pages at PageBreaks and each page played onto a real metafile.
    /// Coordinates are in CF.GrUnit, Y down.
    /// </summary>
    public class TMetafile
    {
        internal List<TMFRecord> Records = new List<TMFRecord>();
        public List<float> PageBreaks = new List<float>();

        /// <summary>
        /// The recording cut into pages at the sorted page breaks. A record goes to the page on
        /// which its top lies; each page is shifted up so it starts at its break. Every paragraph
        /// holds its own copies (pens, brushes, fonts and images cloned), so it stays valid after
        /// this metafile is cleared or drawn again on another thread.
        /// </summary>
        public List<TParagraph> Pars
        {
            get
            {
                float[] Breaks = PageBreaks.Distinct().OrderBy(B => B).ToArray();
                var Result = new List<TParagraph>();
                for (int i = 0; i <= Breaks.Length; i++)
                    Result.Add(new TParagraph());
                var Copies = new Dictionary<object, object>();
                foreach (TMFRecord R in Records)
                {
                    int Page = Breaks.Count(B => B <= R.Bounds.Top);
                    Result[Page].Records.Add(R.Copy(Copies, Page == 0 ? 0 : -Breaks[Page - 1]));
                }
                return Result;
            }
        }

        public void Clear()
        {
            // New lists, so paragraphs or cell recordings handed out earlier keep their content.
            Records = new List<TMFRecord>();
            PageBreaks = new List<float>();
        }

        /// <summary>
        /// Union of the bounds of all records; empty when nothing was drawn.
        /// </summary>
        public RectangleF GetBounds()
        {
            return TMFRecord.Union(Records);
        }

        /// <summary>
        /// Text vertically centred on Y: its top is Y - Size.Height / 2.
        /// </summary>
        public void DrawStringCL(string S, Font F, Brush B, float X, float Y, SizeF Size)
        {
            Records.Add(new TMFRecord(eMetafileRecord.String) { Text = S, Font = F, Brush = B, Bounds = new RectangleF(X, Y - Size.Height / 2, Size.Width, Size.Height) });
        }

        /// <summary>
        /// Text placed on the centre line Y of an equation size: its top is Y - Size.Up.
        /// </summary>
        public void DrawStringCL(string S, Font F, Brush B, float X, float Y, VCSize Size)
        {
            Records.Add(new TMFRecord(eMetafileRecord.String) { Text = S, Font = F, Brush = B, Bounds = new RectangleF(X, Y - Size.Up, Size.Width, Size.Up + Size.Down) });
        }

        public void DrawLine(Pen P, float X1, float Y1, float X2, float Y2)
        {
            DrawLines(P, new PointF[] { new PointF(X1, Y1), new PointF(X2, Y2) }, eMetafileRecord.Line);
        }

        public void DrawLines(Pen P, PointF[] Points)
        {
            DrawLines(P, Points, eMetafileRecord.Lines);
        }

        private void DrawLines(Pen P, PointF[] Points, eMetafileRecord Kind)
        {
            float W = P.Width / 2;
            float L = Points.Min(Pt => Pt.X), T = Points.Min(Pt => Pt.Y);
            Records.Add(new TMFRecord(Kind) { Pen = P, Points = (PointF[])Points.Clone(),
                Bounds = RectangleF.FromLTRB(L - W, T - W, Points.Max(Pt => Pt.X) + W, Points.Max(Pt => Pt.Y) + W) });
        }

        public void DrawArc(Pen P, float X, float Y, float Width, float Height, float StartAngle, float SweepAngle)
        {
            Records.Add(new TMFRecord(eMetafileRecord.Arc) { Pen = P, Bounds = new RectangleF(X, Y, Width, Height), StartAngle = StartAngle, SweepAngle = SweepAngle });
        }

        /// <summary>
        /// The image at its natural size (a bitmap at its resolution, a metafile at its bounds).
        /// </summary>
        public void DrawImage(Image I, float X, float Y)
        {
            SizeF S = NaturalSize(I);
            DrawImage(I, X, Y, S.Width, S.Height);
        }

        public void DrawImage(Image I, float X, float Y, float Width, float Height)
        {
            Records.Add(new TMFRecord(eMetafileRecord.Image) { Image = I, Bounds = new RectangleF(X, Y, Width, Height) });
        }

        /// <summary>
        /// Pastes another recording (a table cell's own) with its origin at X, Y.
        /// </summary>
        public void DrawMetafile(TMetafile MF, float X, float Y)
        {
            RectangleF B = MF.GetBounds();
            B.Offset(X, Y);
            Records.Add(new TMFRecord(eMetafileRecord.Metafile) { Metafile = MF.Records.ToArray(), Origin = new PointF(X, Y), Bounds = B });
        }

        public void DrawRectangle(Pen P, float X, float Y, float Width, float Height)
        {
            float W = P.Width / 2;
            Records.Add(new TMFRecord(eMetafileRecord.DrawRectangle) { Pen = P, Rect = new RectangleF(X, Y, Width, Height), Bounds = new RectangleF(X - W, Y - W, Width + 2 * W, Height + 2 * W) });
        }

        public void FillRectangle(Brush B, float X, float Y, float Width, float Height)
        {
            Records.Add(new TMFRecord(eMetafileRecord.FillRectangle) { Brush = B, Rect = new RectangleF(X, Y, Width, Height), Bounds = new RectangleF(X, Y, Width, Height) });
        }

        public void FillRectangle(Brush B, RectangleF R)
        {
            FillRectangle(B, R.X, R.Y, R.Width, R.Height);
        }

        internal static SizeF NaturalSize(Image I)
        {
            if (I is Metafile)
            {
                MetafileHeader H = (I as Metafile).GetMetafileHeader();
                return new SizeF(H.Bounds.Width * 96f / H.DpiX, H.Bounds.Height * 96f / H.DpiY);
            }
            return new SizeF(I.Width * 96f / I.HorizontalResolution, I.Height * 96f / I.VerticalResolution);
        }
    }

    /// <summary>
    /// One drawing call of a TMetafile. Bounds is the area it covers, used for cutting pages.
    /// </summary>
    internal class TMFRecord
    {
        public readonly eMetafileRecord Kind;
        public RectangleF Bounds, Rect;
        public string Text;
        public Font Font;
        public Brush Brush;
        public Pen Pen;
        public PointF[] Points;
        public float StartAngle, SweepAngle;
        public Image Image;
        public TMFRecord[] Metafile;
        public PointF Origin;

        public TMFRecord(eMetafileRecord _Kind)
        {
            Kind = _Kind;
        }

        internal static RectangleF Union(IEnumerable<TMFRecord> Records)
        {
            RectangleF R = RectangleF.Empty;
            bool First = true;
            foreach (TMFRecord Rec in Records)
            {
                R = First ? Rec.Bounds : RectangleF.Union(R, Rec.Bounds);
                First = false;
            }
            return R;
        }

        /// <summary>
        /// A copy moved down by DY whose GDI+ objects are clones, one clone per original object.
        /// </summary>
        internal TMFRecord Copy(Dictionary<object, object> Copies, float DY)
        {
            TMFRecord C = (TMFRecord)MemberwiseClone();
            C.Bounds.Offset(0, DY);
            C.Rect.Offset(0, DY);
            C.Origin.Y += DY;
            if (Points != null) C.Points = Points.Select(P => new PointF(P.X, P.Y + DY)).ToArray();
            C.Font = Clone(Copies, Font);
            C.Brush = Clone(Copies, Brush);
            C.Pen = Clone(Copies, Pen);
            C.Image = Clone(Copies, Image);
            if (Metafile != null) C.Metafile = Metafile.Select(R => R.Copy(Copies, 0)).ToArray();
            return C;
        }

        private static T Clone<T>(Dictionary<object, object> Copies, T O) where T : class, ICloneable
        {
            if (O == null) return null;
            object C;
            if (!Copies.TryGetValue(O, out C))
                Copies[O] = C = O.Clone();
            return (T)C;
        }

        internal static void Play(Graphics G, IEnumerable<TMFRecord> Records)
        {
            foreach (TMFRecord R in Records)
                R.Play(G);
        }

        internal void Play(Graphics G)
        {
            switch (Kind)
            {
                case eMetafileRecord.String:
                    G.DrawString(Text, Font, Brush, Bounds.X, Bounds.Y, CF.GenericTypographic);
                    break;
                case eMetafileRecord.Line:
                case eMetafileRecord.Lines:
                    G.DrawLines(Pen, Points);
                    break;
                case eMetafileRecord.Image:
                    G.DrawImage(Image, Bounds);
                    break;
                case eMetafileRecord.Arc:
                    G.DrawArc(Pen, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height, StartAngle, SweepAngle);
                    break;
                case eMetafileRecord.Metafile:
                    var State = G.Save();
                    G.TranslateTransform(Origin.X, Origin.Y);
                    Play(G, Metafile);
                    G.Restore(State);
                    break;
                case eMetafileRecord.DrawRectangle:
                    G.DrawRectangle(Pen, Rect.X, Rect.Y, Rect.Width, Rect.Height);
                    break;
                case eMetafileRecord.FillRectangle:
                    G.FillRectangle(Brush, Rect);
                    break;
            }
        }
    }
}
