using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using Ralnotec.EmfDevice;

namespace Ralnotec
{
    /// <summary>
    /// One page of a report: the records of TMetafile.Pars that fall between two page breaks,
    /// moved up so the page starts at 0.
    /// </summary>
    public class TParagraph
    {
        internal List<TMFRecord> Records = new List<TMFRecord>();

        public RectangleF Bounds { get { return TMFRecord.Union(Records); } }

        /// <summary>
        /// Plays the page onto a new enhanced metafile for MetaFiles. Where the Windows metafile
        /// device is missing, the stand-in in stubs/EmfDevice writes the EMF.
        /// </summary>
        public Metafile GetMF()
        {
            if (EmfWriter.IsNeeded)
                return EmfWriter.Create(G => TMFRecord.Play(G, Records), Bounds);
            Metafile MF = MetaFiles.CreateMF();
            using (Graphics G = Graphics.FromImage(MF))
            {
                G.PageUnit = CF.GrUnit;
                TMFRecord.Play(G, Records);
            }
            return MF;
        }
    }
}
