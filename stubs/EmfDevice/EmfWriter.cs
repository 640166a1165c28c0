// Stand-in for the Windows enhanced-metafile device (gdi32/user32: the screen DC as reference
// device, GDI+ recording into a Metafile, GetEnhMetaFileBits / CopyEnhMetaFile). Mono's libgdiplus
// records nothing into a Metafile and has none of those entry points. Here a drawing is played
// onto a 96 dpi bitmap and written as a real EMF: EMR_HEADER, one EMR_STRETCHDIBITS, EMR_EOF.
// Used by MetaFiles and TParagraph only where IsNeeded (not on Windows).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Runtime.CompilerServices;

namespace Ralnotec.EmfDevice
{
    public static class EmfWriter
    {
        /// <summary>
        /// Resolution of the reference device: report coordinates are pixels of it.
        /// </summary>
        public const float Dpi = 96;

        public static bool IsNeeded
        {
            get { return Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX; }
        }

        /// <summary>
        /// EMF bytes of the metafiles made by Create, for MetaFiles' Save functions.
        /// </summary>
        private static readonly ConditionalWeakTable<Metafile, byte[]> Bits = new ConditionalWeakTable<Metafile, byte[]>();

        public static byte[] GetBits(Metafile MF)
        {
            byte[] B;
            return MF != null && Bits.TryGetValue(MF, out B) ? B : null;
        }

        /// <summary>
        /// A Metafile holding the EMF of Draw over Bounds (pixels); GetBits gives its bytes.
        /// </summary>
        public static Metafile Create(Action<Graphics> Draw, RectangleF Bounds)
        {
            byte[] EMF = Write(Draw, Bounds);
            Metafile MF = new Metafile(new MemoryStream(EMF));
            Bits.Add(MF, EMF);
            return MF;
        }

        /// <summary>
        /// Stands in for drawing into a recording metafile: Measure runs on the reference device
        /// and gives the size, then Draw paints a transparent bitmap of that size.
        /// </summary>
        public static Bitmap Picture(Func<Graphics, SizeF> Measure, Action<Graphics> Draw)
        {
            SizeF S;
            using (Bitmap Ref = new Bitmap(1, 1))
            using (Graphics G = Graphics.FromImage(Ref))
                S = Measure(Setup(G));
            Bitmap BM = new Bitmap(Math.Max(1, (int)Math.Ceiling(S.Width) + 1), Math.Max(1, (int)Math.Ceiling(S.Height) + 1), PixelFormat.Format32bppArgb);
            BM.SetResolution(Dpi, Dpi);
            using (Graphics G = Graphics.FromImage(BM))
                Draw(Setup(G));
            return BM;
        }

        private static Graphics Setup(Graphics G)
        {
            G.PageUnit = GraphicsUnit.Pixel;
            G.SmoothingMode = SmoothingMode.AntiAlias;
            G.TextRenderingHint = TextRenderingHint.AntiAlias;
            return G;
        }

        /// <summary>
        /// EMF of Draw: the bitmap covers Bounds rounded out to whole pixels on a white ground.
        /// </summary>
        public static byte[] Write(Action<Graphics> Draw, RectangleF Bounds)
        {
            int L = (int)Math.Floor(Bounds.Left), T = (int)Math.Floor(Bounds.Top);
            int W = Math.Max(1, (int)Math.Ceiling(Bounds.Right) - L), H = Math.Max(1, (int)Math.Ceiling(Bounds.Bottom) - T);
            using (Bitmap BM = new Bitmap(W, H, PixelFormat.Format24bppRgb))
            {
                BM.SetResolution(Dpi, Dpi);
                using (Graphics G = Setup(Graphics.FromImage(BM)))
                {
                    G.Clear(Color.White);
                    G.TranslateTransform(-L, -T);
                    Draw(G);
                }
                return Write(BM, L, T);
            }
        }

        private static byte[] Write(Bitmap BM, int L, int T)
        {
            int W = BM.Width, H = BM.Height, Stride = (W * 3 + 3) & ~3;
            byte[] DIB = new byte[Stride * H];
            BitmapData D = BM.LockBits(new Rectangle(0, 0, W, H), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                // A DIB with positive height is stored bottom-up.
                for (int y = 0; y < H; y++)
                    System.Runtime.InteropServices.Marshal.Copy(D.Scan0 + y * D.Stride, DIB, (H - 1 - y) * Stride, W * 3);
            }
            finally { BM.UnlockBits(D); }

            const int HeaderSize = 108, StretchSize = 80 + 40, EofSize = 20;
            int Total = HeaderSize + StretchSize + DIB.Length + EofSize;
            var MS = new MemoryStream(Total);
            var BW = new BinaryWriter(MS);
            // Reference device: 1440 x 960 pixels at 96 dpi (381 x 254 mm).
            const int DevW = 1440, DevH = 960;

            // EMR_HEADER
            BW.Write(1); BW.Write(HeaderSize);
            WriteRect(BW, L, T, L + W - 1, T + H - 1);                       // rclBounds, pixels, inclusive
            WriteRect(BW, HiMetric(L), HiMetric(T), HiMetric(L + W), HiMetric(T + H)); // rclFrame, 0.01 mm
            BW.Write(0x464D4520);                                            // " EMF"
            BW.Write(0x10000);                                               // nVersion
            BW.Write(Total);                                                 // nBytes
            BW.Write(3);                                                     // nRecords
            BW.Write((short)1); BW.Write((short)0);                          // nHandles, reserved
            BW.Write(0); BW.Write(0); BW.Write(0);                           // description, palette
            BW.Write(DevW); BW.Write(DevH);                                  // szlDevice
            BW.Write(DevW * 254 / 960); BW.Write(DevH * 254 / 960);          // szlMillimeters
            BW.Write(0); BW.Write(0); BW.Write(0);                           // pixel format, OpenGL
            BW.Write(DevW * 254000 / 960); BW.Write(DevH * 254000 / 960);    // szlMicrometers

            // EMR_STRETCHDIBITS
            BW.Write(81); BW.Write(StretchSize + DIB.Length);
            WriteRect(BW, L, T, L + W - 1, T + H - 1);
            BW.Write(L); BW.Write(T);                                        // xDest, yDest
            BW.Write(0); BW.Write(0); BW.Write(W); BW.Write(H);              // xSrc, ySrc, cxSrc, cySrc
            BW.Write(80); BW.Write(40); BW.Write(120); BW.Write(DIB.Length); // offBmi, cbBmi, offBits, cbBits
            BW.Write(0);                                                     // DIB_RGB_COLORS
            BW.Write(0x00CC0020);                                            // SRCCOPY
            BW.Write(W); BW.Write(H);                                        // cxDest, cyDest
            // BITMAPINFOHEADER
            BW.Write(40); BW.Write(W); BW.Write(H); BW.Write((short)1); BW.Write((short)24);
            BW.Write(0); BW.Write(DIB.Length);
            int PelsPerMeter = (int)Math.Round(Dpi / 0.0254);
            BW.Write(PelsPerMeter); BW.Write(PelsPerMeter); BW.Write(0); BW.Write(0);
            BW.Write(DIB);

            // EMR_EOF
            BW.Write(14); BW.Write(EofSize); BW.Write(0); BW.Write(16); BW.Write(EofSize);
            BW.Flush();
            return MS.ToArray();
        }

        private static int HiMetric(int Pixels)
        {
            return (int)Math.Round(Pixels * 2540 / Dpi);
        }

        private static void WriteRect(BinaryWriter BW, int L, int T, int R, int B)
        {
            BW.Write(L); BW.Write(T); BW.Write(R); BW.Write(B);
        }
    }
}
