/*
 * Builds WordprocessingML pieces (text runs, paragraphs, VML text boxes and DrawingML pictures)
 * from System.Drawing fonts, colors and images. Text goes through TextRun, which uses SplitText to
 * cut out page tags and turn them into PAGE or NUMPAGES fields, and uses GetRunProperties to map
 * the font and color. The picture builders first call ImportImage, which stores the image bytes as
 * a new ImagePart under the target part, keyed by an "IMG_n" relationship id. They then reference
 * that same id from the Blip of the drawing they return. The static ImgCounter is shared by every
 * picture call, and it supplies both the relationship ids and the drawing ids.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using System.IO;
using DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml.Vml;

namespace User
{
    public static class OpenXMLTools
    {
        /// <summary>
        /// Shared counter that only ever increases; each Image call advances it twice and each
        /// ImageBehindText call three times, so relationship ids and drawing ids keep changing for
        /// the life of the process.
        /// </summary>
        static int ImgCounter;
        /// <summary>
        /// Matches only these four exact, case-sensitive tags; any other text in angle brackets
        /// stays literal text.
        /// </summary>
        static Regex ActiveFieldRegex = new Regex(@"<GENERAL.PAGE>|<GENERAL.PAGES>|<PAGE>|<PAGES>");

        /// <summary>
        /// Create a text box containing the selected String
        /// </summary>
        /// <param name="Alignment">Left, Right or Center</param>
        public static Run TextBox(string Text, System.Drawing.Font F, System.Drawing.Color TextColor, string Alignment, double X, double Y)
        {
            // The text inside is always centered; Alignment only positions the whole shape through
            // its style.
            return new Run
            (
                new Picture
                (
                    new Shape
                    (
                        new TextBox
                        (
                            new TextBoxContent
                            (
                                new Paragraph
                                (
                                    new ParagraphProperties
                                    (
                                        new Justification() { Val = JustificationValues.Center }
                                    ),
                                    TextRun(Text, F, TextColor)
                                )
                            )
                        )
                        {
                            // A zero inset puts the text at the shape's own position, and
                            // fit-shape-to-text sizes the box, which is why no width or height is
                            // set.
                            Inset = "0,0,0,0",
                            Style = "mso-fit-shape-to-text:t"
                        }
                    )
                    {
                        Style=GetTextBoxStyle(Alignment,X,Y),
                    }
                )
            );
        }

        /// <summary>
        /// Create a multiline text paragraph
        /// </summary>
        public static Paragraph Text(string Text, System.Drawing.Font F)
        {
            // Uses the same run builder as the text box, so page tags in the text also become
            // fields here; the color is always black.
            return new Paragraph(TextRun(Text, F, System.Drawing.Color.Black));
        }

        /// <summary>
        /// Create a text run, replacing page number tags with fields
        /// </summary>
        public static Run TextRun(string Text, System.Drawing.Font F, System.Drawing.Color TextColor)
        {
            Run R = new Run();

            // Run properties must be the first child of a run, so they are appended before any
            // text or field.
            R.Append(GetRunProperties(F, TextColor));

            // Example: "Page <PAGE> of <PAGES>" yields "Page ", "<PAGE>", " of ", "<PAGES>",
            // giving text, field, text, field in one run.
            foreach (string Fragment in SplitText(Text))
            {
                switch (Fragment)
                {
                    case "<PAGE>":
                    case "<GENERAL.PAGE>":
                        // The field is computed by the word processor when it lays out or prints
                        // the document, so the run holds no fixed number. A run can hold a field
                        // only as field characters around its code (a simple field is no run content).
                        R.Append(new FieldChar() { FieldCharType = FieldCharValues.Begin }, new FieldCode(" PAGE   \\* MERGEFORMAT "), new FieldChar() { FieldCharType = FieldCharValues.End });
                        break;

                    case "<PAGES>":
                    case "<GENERAL.PAGES>":
                        // NUMPAGES gives the total page count, while PAGE above gives the current
                        // page.
                        R.Append(new FieldChar() { FieldCharType = FieldCharValues.Begin }, new FieldCode(" NUMPAGES   \\* MERGEFORMAT "), new FieldChar() { FieldCharType = FieldCharValues.End });
                        break;

                    default:
                        // Spaces at the ends of a fragment stand next to a field, so they are kept.
                        R.Append(new Text(Fragment) { Space = SpaceProcessingModeValues.Preserve });
                        break;
                }
            }

            return R;
        }

        public static RunProperties GetRunProperties(System.Drawing.Font F, System.Drawing.Color TextColor)
        {
            RunProperties RProp = new RunProperties();

            // The schema fixes the order of the run properties: fonts, bold, italic, strike,
            // color, size, underline.
            RProp.Append(new RunFonts() { Ascii = F.FontFamily.Name });

            if (F.Bold)
            {
                RProp.Append(new Bold());
            }

            if (F.Italic)
            {
                RProp.Append(new Italic());
            }

            if (F.Strikeout)
            {
                RProp.Append(new Strike());
            }

            RProp.Append(new DocumentFormat.OpenXml.Wordprocessing.Color() { Val = ColorToHEX(TextColor) });
            // Word sizes are in half-points, so a 12 pt font gives "24"; the invariant culture
            // keeps a point as the decimal separator.
            RProp.Append(new FontSize() { Val = (2 * F.SizeInPoints).ToString(System.Globalization.CultureInfo.InvariantCulture) });

            if (F.Underline)
            {
                // Every underline style of the font maps to a single underline.
                RProp.Append(new Underline() { Val = UnderlineValues.Single});
            }

            return RProp;
        }




        /// <summary>
        /// Returns a floating picture anchored behind the text, sized and placed by Rect in pixels;
        /// the caller must put the run in a paragraph of the same part that received the image.
        /// </summary>
        public static Run ImageBehindText(OpenXmlPart TargetPart, Image IMG, System.Drawing.Rectangle Rect)
        {
            long h = 0;
            long w = 0;
            string ImageID = "IMG_" + (ImgCounter++).ToString();

            ImportImage(TargetPart, IMG, ImageID, ref w, ref h);

            // The size from ImportImage is replaced by Rect; 9525 EMU per pixel at 96 dpi, so a
            // 100 px wide rectangle gives 952500 EMU.
            w = 9525 * Rect.Width;
            h = Rect.Height * 9525;

            // The horizontal offset is measured from the margin and the vertical offset from the
            // anchoring paragraph, both in EMU.
            HorizontalPosition hz = new HorizontalPosition(new PositionOffset((Rect.Left * 9525).ToString())) { RelativeFrom = HorizontalRelativePositionValues.Margin };
            VerticalPosition vt = TargetPart is HeaderPart ? new VerticalPosition(new PositionOffset((Rect.Top * 9525).ToString())) { RelativeFrom = VerticalRelativePositionValues.Paragraph } : new VerticalPosition(new PositionOffset((Rect.Top * 9525).ToString())) { RelativeFrom = VerticalRelativePositionValues.Paragraph };

            // BehindDoc with WrapNone draws the picture under the text without pushing text aside.
            // Id and Name each take their own counter value, so they differ by one.
            Anchor objBehindText =
              new Anchor(new SimplePosition() { X = 0L, Y = 0L },
                hz,
                vt,
                new Extent() { Cx = w, Cy = h },
                new EffectExtent() { LeftEdge = 0L, TopEdge = 0L, RightEdge = 0L, BottomEdge = 0L },
                new WrapNone(),
                new DocProperties() { Id = Convert.ToUInt32(ImgCounter++), Name = "Picture " + Convert.ToUInt32(ImgCounter++) },
                new NonVisualGraphicFrameDrawingProperties(new DocumentFormat.OpenXml.Drawing.GraphicFrameLocks() { NoChangeAspect = true })
                )
                { DistanceFromTop = 0U, DistanceFromLeft = 0U, DistanceFromRight = 0U, DistanceFromBottom = 0U, SimplePos = false, RelativeHeight = 1U, BehindDoc = true, Locked = false, LayoutInCell = true, AllowOverlap = true };

            // The graphic must follow the non-visual properties inside the anchor, which is why it
            // is appended afterwards. Its Blip embeds ImageID, the relationship id that
            // ImportImage just created.
            objBehindText.Append(
                new DocumentFormat.OpenXml.Drawing.Graphic(
                 new DocumentFormat.OpenXml.Drawing.GraphicData(
                  new DocumentFormat.OpenXml.Drawing.Pictures.Picture(
                   new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureProperties(
                    new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualDrawingProperties()
                    { Id = 0U, Name = "Image" },
                    new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureDrawingProperties()),
                   new DocumentFormat.OpenXml.Drawing.Pictures.BlipFill(
                    new DocumentFormat.OpenXml.Drawing.Blip() { Embed = ImageID },
                    new DocumentFormat.OpenXml.Drawing.Stretch(new DocumentFormat.OpenXml.Drawing.FillRectangle())),
                   new DocumentFormat.OpenXml.Drawing.Pictures.ShapeProperties(
                    new DocumentFormat.OpenXml.Drawing.Transform2D(
                     new DocumentFormat.OpenXml.Drawing.Offset() { X = 0L, Y = 0L },
                     new DocumentFormat.OpenXml.Drawing.Extents() { Cx = w, Cy = h }),
                    new DocumentFormat.OpenXml.Drawing.PresetGeometry(
                     new DocumentFormat.OpenXml.Drawing.AdjustValueList()
                    )
                    { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle }))
                 )
                { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }));

            return new Run(new Drawing(objBehindText));
        }

        /// <summary>
        /// Create a paragraph containing the picture
        /// </summary>
        /// <param name="TargetPart">Part that receives the image data</param>
        /// <param name="IMG">Picture to insert</param>
        public static Paragraph Image(OpenXmlPart TargetPart, Image IMG)
        {
            // Define the reference of the image.
            long w = 0;
            long h = 0;

            // The relationship id must match the one given to ImportImage, because the Blip below
            // refers to the stored image by this string.
            String impID = "IMG_" + ImgCounter++;

            // w and h come back in EMU, already scaled down if the image is too wide.
            ImportImage(TargetPart, IMG, impID, ref w,ref h);

            // An inline drawing flows with the text like a character, unlike the anchored picture
            // above; Extent and Extents carry the same size.
            var element =
                 new Drawing(
                     new Inline(
                         new Extent() { Cx = w, Cy = h },
                         new EffectExtent() { LeftEdge = 0L, TopEdge= 0L, RightEdge = 0L, BottomEdge = 0L },
                         new DocProperties() { Id = Convert.ToUInt32(ImgCounter++), Name = "Inline Text Wrapping Picture" },
                         new DocumentFormat.OpenXml.Drawing.Graphic(
                             new DocumentFormat.OpenXml.Drawing.GraphicData(
                                 new DocumentFormat.OpenXml.Drawing.Pictures.Picture(
                                      new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureProperties(
                                         new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualDrawingProperties()
                              { Id = (UInt32Value)(0U), Name = "Image" },
                                 new DocumentFormat.OpenXml.Drawing.Pictures.NonVisualPictureDrawingProperties()),
                       new DocumentFormat.OpenXml.Drawing.Pictures.BlipFill(
                            new DocumentFormat.OpenXml.Drawing.Blip() { Embed = impID },

                            new DocumentFormat.OpenXml.Drawing.Stretch(new DocumentFormat.OpenXml.Drawing.FillRectangle())),
                            new DocumentFormat.OpenXml.Drawing.Pictures.ShapeProperties(
                                     new DocumentFormat.OpenXml.Drawing.Transform2D(
                            new DocumentFormat.OpenXml.Drawing.Offset() { X = 0L, Y = 0L },
                            new DocumentFormat.OpenXml.Drawing.Extents() { Cx = w, Cy = h }),

                            new DocumentFormat.OpenXml.Drawing.PresetGeometry(
                            new DocumentFormat.OpenXml.Drawing.AdjustValueList()
                )
                    { Preset = DocumentFormat.OpenXml.Drawing.ShapeTypeValues.Rectangle
                    }))) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" })
                         )
                         {
                         });


            return new Paragraph(new Run(element));
        }


        /// <summary>
        /// Writes the image to a temp file, reads the file back into memory and copies the bytes
        /// into a new ImagePart under TargetPart. The width and height it returns are in EMU.
        /// </summary>
        private static void ImportImage(OpenXmlPart TargetPart, Image IMG, string  ImageID,ref long Widht,ref long Height)
        {
            string tempFile = Ralnotec.CF.GetTempFileName(true);
            // Metafiles go through a separate save routine; all other images use Image.Save.
            if (IMG is System.Drawing.Imaging.Metafile)
            {
                Ralnotec.MetaFiles.SaveToFile(IMG as System.Drawing.Imaging.Metafile, tempFile);
            }
            else
            {
                IMG.Save(tempFile);
            }

            // Caps the width at 604.72… pixels and scales the height by the same factor. The
            // double literal makes this a floating division: a 300 px image keeps factor 1, and a
            // 1000 px image gets about 0.6047.
            double Factor = Math.Min(604.7244094488188 / IMG.Width, 1);

            // Example at factor 1: 300 px gives 300 × 9525 = 2857500 EMU; the cast truncates any
            // fraction.
            Widht = (long)(Factor * IMG.Width * 9525d);
            Height = (long)(Factor * IMG.Height * 9525d);


            using (FileStream IMG_Stream = File.OpenRead(tempFile))
            {
                byte[] imageBuffer = new byte[IMG_Stream.Length];
                IMG_Stream.Read(imageBuffer, 0, imageBuffer.Length);

                // The ImageID passed in becomes the relationship id of the new part, which is what
                // links it to the Blip built by the caller.
                using (BinaryWriter writer = new BinaryWriter(TargetPart.AddNewPart<ImagePart>("image/jpeg", ImageID).GetStream()))
                {
                    writer.Write(imageBuffer);
                }
            }
            // The temp file is only needed to get the encoded bytes, so it is removed once they
            // are copied.
            File.Delete(tempFile);
        }



        // create the  VML Style string.
        private static string GetTextBoxStyle(string Alignment, double X, double Y)
        {
            // Example: X = 12.5, Y = 3, Alignment "center" gives
            // "position:absolute;mso-wrap-style:none;margin-left:12.50px;margin-top:3.00px;mso-position-horizontal:center".
            // A null or empty Alignment leaves that last entry out.
            return "position:absolute;" +
                   "mso-wrap-style:none;" +
                   "margin-left:" + X.ToString("0.00",System.Globalization.CultureInfo.InvariantCulture) + "px;" +
                   "margin-top:" + Y.ToString("0.00",System.Globalization.CultureInfo.InvariantCulture) + "px;" + 
                   ((String.IsNullOrEmpty(Alignment)) ? "" : "mso-position-horizontal:" + Alignment) 
                   ;
        }

       

        private static string ColorToHEX(System.Drawing.Color C)
        {
            // Alpha is dropped; Color.FromArgb(255, 128, 0) gives "FF8000", the six-digit form
            // used by the run color.
            return C.R.ToString("X2") + C.G.ToString("X2")+ C.B.ToString("X2");
        }

        /// <summary>
        /// Lazily yields the plain text between tags and each tag itself. Adjacent tags give no
        /// empty pieces, and an empty string yields nothing, so the run then holds only its
        /// properties.
        /// </summary>
        static IEnumerable<string> SplitText(string Text)
        {
            int L = 0;

            MatchCollection Ms = ActiveFieldRegex.Matches(Text);

            foreach (Match M in Ms)
            {
                // Skips the empty gap when a tag starts the text or directly follows another tag.
                if (L < M.Index)
                {
                    yield return Text.Substring(L, M.Index - L);
                }

                yield return M.Value;

                // Moves the cursor past the tag so the next gap starts right after it.
                L = M.Index+M.Length;
            }

            // Emits the text after the last tag, or the whole string when there is no tag.
            if (L < Text.Length)
            {
                yield return Text.Substring(L, Text.Length - L);
            }
        }

       
    
    }
}
