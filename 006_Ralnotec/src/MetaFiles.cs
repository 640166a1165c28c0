/*
 * Creates, copies, serializes and rasterizes GDI+ metafiles, reaching the Win32 clipboard and
 * enhanced-metafile API through P/Invoke. Recording uses a screen device context held per thread
 * as its reference. Each export method first asks EmfWriter.GetBits for bytes and, when none come
 * back, clones the Metafile and works on the clone's enhanced-metafile handle. The clone matters
 * because Metafile.GetHenhmetafile leaves the object it is called on unusable, so the caller's
 * Metafile stays intact. The Base64 text produced by SaveToString is the format LoadFromString
 * reads back.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.IO;
using System.Threading;
using Ralnotec.EmfDevice;

namespace Ralnotec
{
    public static class MetaFiles
    {
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "OpenClipboard")]
        static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "EmptyClipboard")]
        static extern bool EmptyClipboard();

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetClipboardData")]
        static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "CloseClipboard")]
        static extern bool CloseClipboard();

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CopyEnhMetaFile")]
        static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "CopyEnhMetaFile")]
        static extern IntPtr CopyEnhMetaFile(IntPtr SourceMetaFile, string TargetFile);

        [System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteEnhMetaFile")]
        static extern bool DeleteEnhMetaFile(IntPtr hemf);

        [System.Runtime.InteropServices.DllImport("gdi32", EntryPoint = "GetEnhMetaFileBits")]
        static extern uint GetEnhMetaFileBits(IntPtr hemf, uint cbBuffer, byte[] lpbBuffer);

        [System.Runtime.InteropServices.DllImport("gdi32", EntryPoint = "SetEnhMetaFileBits")]
        static extern IntPtr SetEnhMetaFileBits(uint cbBuffer, byte[] lpbBuffer);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hwnd);

        public static Metafile CreateMF()
        {
            // Records against this thread's screen DC; EmfPlusDual stores both GDI+ and plain GDI
            // records, so players without GDI+ support can still render it.
            Metafile MF = new Metafile(hDC.Value, EmfType.EmfPlusDual);
            return MF;
        }

        /// <summary>
        /// A picture drawn by Draw after Measure has given its size: a recorded metafile, or where
        /// the Windows metafile device is missing a bitmap (stubs/EmfDevice).
        /// </summary>
        public static Image CreatePicture(Func<Graphics, SizeF> Measure, Action<Graphics> Draw)
        {
            // Measure's returned size is discarded on the metafile path below; Measure and Draw
            // run on the same Graphics, in that order.
            if (EmfWriter.IsNeeded) return EmfWriter.Picture(Measure, Draw);
            Metafile MF = CreateMF();
            using (Graphics G = Graphics.FromImage(MF))
            {
                Measure(G);
                Draw(G);
            }
            return MF;
        }

        /// <summary>
        /// One screen DC per thread, fetched lazily the first time hDC.Value is read on that
        /// thread.
        /// </summary>
        private static ThreadLocal<IntPtr> hDC = new ThreadLocal<IntPtr>(() =>
        {
            return GetDC(IntPtr.Zero);
        });

        public static bool SavetoClipBoard(Metafile MF)
        {
            bool FunctionReturnValue = false;

            // Works on a clone because GetHenhmetafile invalidates the Metafile it is called on;
            // MF itself stays usable for the caller.
            using (Metafile mfCopy = MF.Clone() as Metafile)
            {
                IntPtr hEmf;

                hEmf = mfCopy.GetHenhmetafile();
                //check for valid meta handle
                if (hEmf != IntPtr.Zero)
                {
                    // The clipboard gets an independent copy because hEmf is deleted further down
                    // in every case. Format 14 is the standard enhanced-metafile clipboard format,
                    // and SetClipboardData returns the handle it was given when it accepts the
                    // data, so equality is the success test. After that success the clipboard owns
                    // hEMFMeta.
                    IntPtr hEMFMeta = CopyEnhMetaFile(hEmf, IntPtr.Zero);
                    //Check success
                    if (hEMFMeta != IntPtr.Zero)
                    {
                        //Open Clipboard
                        if (OpenClipboard(IntPtr.Zero))
                        {
                            //Clear

                            if (EmptyClipboard())
                            {
                                //Set Data
                                FunctionReturnValue = (SetClipboardData(14U, hEMFMeta) == hEMFMeta);
                            }
                            //Close Clipboard
                            CloseClipboard();
                        }
                    }
                    //cleanup
                    DeleteEnhMetaFile(hEmf);
                }
            }

            // Stays false if the handle, the copy, opening, emptying or setting the clipboard
            // failed.
            return FunctionReturnValue;

        }

        public static bool SaveToFile(Metafile MF, string FileName)
        {
            try
            {
                // A metafile of the stand-in device (TParagraph.GetMF on Mono) keeps its own bytes.
                byte[] Bits = EmfWriter.GetBits(MF);
                // Only when GetBits yields null does the handle-based path below run.
                if (Bits != null)
                {
                    File.WriteAllBytes(FileName, Bits);
                    return true;
                }
                using (Metafile mfCopy = MF.Clone() as Metafile)
                {
                    IntPtr hEmf = mfCopy.GetHenhmetafile();
                    // hEmfF is non-zero only when GDI wrote the file; both handles are released
                    // before the result is returned, so nothing stays open on success or failure.
                    IntPtr hEmfF = CopyEnhMetaFile(hEmf, FileName);
                    DeleteEnhMetaFile(hEmf);
                    DeleteEnhMetaFile(hEmfF);
                    return hEmfF != IntPtr.Zero;
                }
            }
            catch
            {
                // Any exception, for example from an unwritable path or a failed clone, is
                // reported as false rather than thrown.
                return false;
            }

        }

        /// <summary>
        /// Both branches return the stream positioned at its end after Write, so a reader must seek
        /// to 0 before reading.
        /// </summary>
        public static MemoryStream SaveToStream(Metafile MF)
        {
            byte[] Bits = EmfWriter.GetBits(MF);
            if (Bits != null)
            {
                MemoryStream BS = new MemoryStream();
                BS.Write(Bits, 0, Bits.Length);
                return BS;
            }
            using (Metafile mfCopy = MF.Clone() as Metafile)
            {
                IntPtr Henh = mfCopy.GetHenhmetafile();
                // First call measures, second fills the buffer of exactly that size.
                UInt32 Size = GetEnhMetaFileBits(Henh, 0, null);
                byte[] MFData = new byte[Size];
                GetEnhMetaFileBits(Henh, Size, MFData);
                DeleteEnhMetaFile(Henh);

                MemoryStream MS = new MemoryStream();
                MS.Write(MFData, 0, MFData.Length);
                return MS;
            }
        }

        public static string SaveToString(Metafile MF)
        {
            byte[] Bits = EmfWriter.GetBits(MF);
            // The Base64 text holds the raw EMF bytes, the same bytes SaveToStream would write.
            if (Bits != null) return Convert.ToBase64String(Bits);
            using (Metafile mfCopy = MF.Clone() as Metafile)
            {
                IntPtr Henh = mfCopy.GetHenhmetafile();
                UInt32 Size = GetEnhMetaFileBits(Henh, 0, null);
                byte[] MFData = new byte[Size];
                GetEnhMetaFileBits(Henh, Size, MFData);
                DeleteEnhMetaFile(Henh);

                return Convert.ToBase64String(MFData);
            }
        }

        public static Metafile LoadFromString(string S)
        {
            // Convert.FromBase64String throws FormatException on text that is not valid Base64.
            byte[] MFData = Convert.FromBase64String(S);
            // Passing true makes the Metafile own the new handle and delete it when disposed.
            return new Metafile(SetEnhMetaFileBits((uint)MFData.Length, MFData), true);
        }

        public static Bitmap ConvertToBMP(Metafile MF)
        {
            return ConvertToBMP(MF, 1.0f);
        }

        public static Bitmap ConvertToBMP(Metafile MF, float Zoom)
        {
            // Bounds are measured in the unit held by CF.GrUnit, which GetBounds receives by
            // reference.
            RectangleF MFB = MF.GetBounds(ref CF.GrUnit);
            // Convert.ToInt16 rounds to nearest with ties to even and throws OverflowException
            // above 32767; Zoom 2 on bounds 100.3 x 50 gives 200.6 -> 201 and 100.
            int X = Convert.ToInt16(Zoom * MFB.Width);
            int Y = Convert.ToInt16(Zoom * MFB.Height);


            // The Bitmap constructor throws ArgumentException when X or Y is zero, as with empty
            // bounds or a tiny zoom.
            Bitmap BM = new Bitmap(X, Y);
            using (Graphics MF_gr = Graphics.FromImage(BM))
                MF_gr.DrawImage(MF, 0, 0, X, Y);
            return BM;
        }
    }
}
