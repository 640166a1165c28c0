using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Text;
using System.Threading;

namespace Ralnotec
{
    /// <summary>
    /// Drawing members of CF: text measurement and drawing, shared brushes and pens. GDI+ objects
    /// must not be used by two threads at once and the server draws on several, so each thread
    /// gets its own (read them through .Value).
    /// </summary>
    public static partial class CF
    {
        /// <summary>
        /// Unit of all report coordinates (metafile bounds are read in it).
        /// </summary>
        public static GraphicsUnit GrUnit = GraphicsUnit.Pixel;

        /// <summary>
        /// Smallest height of a page: a page break nearer than this to the top or to another
        /// break is dropped.
        /// </summary>
        public const float MinParHeight = 50;

        public static readonly ThreadLocal<Brush> BlackBrush = new ThreadLocal<Brush>(() => new SolidBrush(Color.Black));
        public static readonly ThreadLocal<Brush> RedBrush = new ThreadLocal<Brush>(() => new SolidBrush(Color.Red));
        public static readonly ThreadLocal<Pen> BlackPen = new ThreadLocal<Pen>(() => new Pen(Color.Black, 1));

        private static readonly ThreadLocal<StringFormat> TypographicFormat = new ThreadLocal<StringFormat>(() =>
        {
            StringFormat SF = (StringFormat)StringFormat.GenericTypographic.Clone();
            SF.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            return SF;
        });

        /// <summary>
        /// The format all report text is measured and drawn with (no padding, trailing spaces
        /// counted), so a drawn text fills exactly its measured size.
        /// </summary>
        public static StringFormat GenericTypographic { get { return TypographicFormat.Value; } }

        private static readonly ThreadLocal<Graphics> MeasureGraphics = new ThreadLocal<Graphics>(() =>
        {
            Graphics G = Graphics.FromImage(new Bitmap(1, 1));
            G.PageUnit = GrUnit;
            G.TextRenderingHint = TextRenderingHint.AntiAlias;
            return G;
        });

        /// <summary>
        /// Size of a one-line text in GrUnit. The height is the font's line height even for an
        /// empty text, so empty items still take a line.
        /// </summary>
        public static SizeF MeasureText(string S, Font F)
        {
            Graphics G = MeasureGraphics.Value;
            float H = F.GetHeight(G);
            if (string.IsNullOrEmpty(S)) return new SizeF(0, H);
            return new SizeF(G.MeasureString(S, F, PointF.Empty, GenericTypographic).Width, H);
        }

        private static string[] Lines(string S)
        {
            return (S ?? "").Replace("\r\n", "\n").Split('\n');
        }

        /// <summary>
        /// Size of a text of one or more lines placed on the centre line of its first line: Up is
        /// half a line, Down the rest of all lines, Width the widest line.
        /// </summary>
        public static VCSize GetTextSize(Font F, string S)
        {
            VCSize Result = new VCSize();
            string[] L = Lines(S);
            float H = 0;
            foreach (string Line in L)
            {
                SizeF Sz = MeasureText(Line, F);
                Result.Width = Math.Max(Result.Width, Sz.Width);
                H = Sz.Height;
            }
            Result.Up = H / 2;
            Result.Down = L.Length * H - Result.Up;
            return Result;
        }

        /// <summary>
        /// Draws a text of one or more lines; the first line is centred on Y (as GetTextSize
        /// measures it), each further line one line height lower.
        /// </summary>
        public static void DrawText(TMetafile G, Font F, string S, float X, float Y, Brush B)
        {
            foreach (string Line in Lines(S))
            {
                SizeF Sz = MeasureText(Line, F);
                G.DrawStringCL(Line, F, B, X, Y, Sz);
                Y += Sz.Height;
            }
        }

        public static void DrawText(Graphics G, Font F, string S, float X, float Y, Brush B)
        {
            foreach (string Line in Lines(S))
            {
                SizeF Sz = MeasureText(Line, F);
                G.DrawString(Line, F, B, X, Y - Sz.Height / 2, GenericTypographic);
                Y += Sz.Height;
            }
        }

        /// <summary>
        /// Font of indices and exponents: 0.7 of F.
        /// </summary>
        public static Font GetIndexFont(Font F)
        {
            return new Font(F.FontFamily, F.Size * 0.7f, F.Style, F.Unit);
        }

        /// <summary>
        /// Breaks the text into lines no wider than Width, at spaces; a word wider than Width
        /// keeps a line of its own. Existing line ends are kept.
        /// </summary>
        public static string WrapText(string S, Font F, double Width)
        {
            var Result = new List<string>();
            foreach (string Paragraph in Lines(S))
            {
                string Line = null;
                foreach (string Word in Paragraph.Split(' '))
                {
                    string Longer = Line == null ? Word : Line + " " + Word;
                    if (Line != null && MeasureText(Longer, F).Width > Width)
                    {
                        Result.Add(Line);
                        Line = Word;
                    }
                    else Line = Longer;
                }
                Result.Add(Line);
            }
            return string.Join("\n", Result);
        }

        /// <summary>
        /// Picture shown where an image is missing.
        /// </summary>
        public static Bitmap NoImage { get { return Images.NoImage; } }
    }
}
