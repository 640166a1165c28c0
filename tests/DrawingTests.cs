/*
 * Tests of the drawing side: page breaks recorded in a metafile and the paragraphs cut at them,
 * text measured and centred on its Y, word wrapping, block sizes gathered by TSizeManager, and
 * draw errors during export. Each test builds its own objects and shares only the font F.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ralnotec;
using Xunit;

namespace Tests
{
    public class DrawingTests
    {
        static readonly Font F = new Font("Arial", 12);

        [Fact]
        public void Pages_CutAtSortedBreaks_AndOutliveTheRecording()
        {
            var M = new TMasterCLC();
            TMetafile MF = M.Context.MF;
            // TPageBreak keeps only breaks farther than MinParHeight from the top and from others.
            var Breaks = new[] { CF.MinParHeight / 2, 400f, 200f, 200f + CF.MinParHeight / 2 }
                .Select(Y => new TPageBreak(1, "", null) { Y = Y }.DrawBMP(M.Context, 0, 0, null)).ToArray();
            // Only 400 and 200 yield a bitmap: the first lies within MinParHeight of the top, the
            // last within MinParHeight / 2 of the break at 200.
            Assert.Equal(new[] { false, true, true, false }, Breaks.Select(B => B != null));
            // The breaks stay in the order they were drawn, not sorted.
            Assert.Equal(new[] { 400f, 200f }, MF.PageBreaks);

            MF.FillRectangle(Brushes.Black, 10, 20, 30, 10);
            MF.FillRectangle(Brushes.Black, 10, 200, 30, 10);   // top on a break: next page
            MF.FillRectangle(Brushes.Black, 10, 450, 30, 10);
            // Pars is taken before Clear, so this list must still hold the three paragraphs after
            // the metafile is reused.
            var Pars = MF.Pars;
            MF.Clear();
            MF.FillRectangle(Brushes.Black, 0, 0, 5, 5);

            Assert.Equal(3, Pars.Count);
            // The tops are measured from their page's break: 200 sits on a break and starts at 0,
            // and 450 - 400 gives 50.
            Assert.Equal(new[] { 20f, 0f, 50f }, Pars.Select(P => P.Bounds.Top));
            Assert.Empty(MF.PageBreaks);
        }

        [Fact]
        public void Text_IsCentredOnY_AsMeasured()
        {
            SizeF S = CF.MeasureText("Ab", F);
            VCSize One = CF.GetTextSize(F, "Ab"), Two = CF.GetTextSize(F, "Ab\r\nlonger line");
            Assert.Equal(S.Width, One.Width);
            // Up is half the measured height and Down equals it, so a single line is centred on Y.
            Assert.Equal(S.Height / 2, One.Up);
            Assert.Equal(One.Up, One.Down);
            Assert.Equal(CF.MeasureText("longer line", F).Width, Two.Width);
            // Two lines give twice one line's height, compared to 3 decimals.
            Assert.Equal(2 * S.Height, Two.Up + Two.Down, 3);
            Assert.Equal(S.Height, CF.MeasureText("", F).Height);

            var MF = new TMetafile();
            MF.DrawStringCL("Ab", F, CF.BlackBrush.Value, 0, 100, S);
            MF.DrawStringCL("Ab", F, CF.BlackBrush.Value, 0, 300, new VCSize { Width = 10, Up = 4, Down = 20 });
            MF.PageBreaks.Add(200);
            CF.DrawText(MF, F, "Ab\nlonger line", 0, 50, CF.BlackBrush.Value);
            var B = MF.Pars.Select(P => P.Bounds).ToArray();
            // Everything above the break at 200 forms one paragraph, from the top of the two-line
            // text at 50 down to the bottom of the line centred at 100.
            Assert.Equal(50 - Two.Up, B[0].Top, 3);
            Assert.Equal(100 + S.Height / 2, B[0].Bottom, 3);
            // The given size is used as is: 300 - 4 - 200 = 96 from the break, and 4 + 20 = 24
            // high.
            Assert.Equal(new RectangleF(0, 96, 10, 24), B[1]);
        }

        [Fact]
        public void WrapText_KeepsLinesWithinWidth()
        {
            // The width fits "aaa bbb" exactly, so that pair stays on one line.
            float W = CF.MeasureText("aaa bbb", F).Width;
            string S = CF.WrapText("aaa bbb ccc verylongwordthatdoesnotfit d\nx", F, W);
            // The long word is not split, and the existing newline is kept.
            Assert.Equal(new[] { "aaa bbb", "ccc", "verylongwordthatdoesnotfit", "d", "x" }, S.Split('\n'));
        }

        [Fact]
        public void SizeManager_BlockSizeFromOrigin()
        {
            var SM = new TSizeManager();
            var Root = new TBlockSize();
            SM.Reset(Root);
            SM.PushBlock(10, 50);
            SM.Enlarge(12, 40, 30, 65);
            VCSize Size = new VCSize { Width = 50, Up = 0, Down = 5 };
            SM.PopBlock(ref Size, false);                    // widens what is there
            // Relative to the block origin (10, 50), y 40..65 gives Up 10 and Down 15. The x
            // extent of 30 - 10 = 20 is less than 50, so the width stays 50.
            Assert.Equal(new[] { 50f, 10f, 15f }, new[] { Size.Width, Size.Up, Size.Down });
            SM.PushBlock(10, 50);
            SM.Enlarge(12, 40);
            SM.PopBlock(ref Size, true);                     // replaces
            // A single point (12, 40) gives width 12 - 10 = 2, Up 10 and Down 0.
            Assert.Equal(new[] { 2f, 10f, 0f }, new[] { Size.Width, Size.Up, Size.Down });
            Root.ClearOnError();                             // nothing reached the root
            Assert.Equal(0, Root.Width);
        }

        [Fact]
        public void DrawError_WhenExporting_GoesToTrace_NotToMessageBox()
        {
            using (var Form = new Form())
            {
                Form.Show();
                var M = new TMasterCLC();
                M.Context.IsExporting = true;
                M.ParentCalc.Program = null;
                // A message box would block until clicked; the draw must come back on its own.
                Assert.True(Task.Run(() => M.Draw(0, 0)).Wait(20000));
                Assert.True(M.Context.Trace.HasErrors);
            }
        }
    }
}
