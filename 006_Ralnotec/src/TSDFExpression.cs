/*
 * Abstract base for expression nodes. It keeps the last evaluated Result and two measured sizes,
 * and declares evaluation, return type, priority, sizing and drawing for each node to implement.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Linq.Expressions;

namespace Ralnotec
{
    public abstract class TSDFExpression : TOperation
    {
        /// <summary>
        /// Filled by GetSize, with the Dosadit flag deciding which one a node sets.
        /// </summary>
        public VCSize Subs, Form;
        public object Result;

        public abstract int Priority { get; }
        public abstract Type ReturnType { get; }
        public abstract object GetResult(TContext Context);
        internal abstract void GetSize(Font F, bool Dosadit, eDrawStyle DrawStyle);
        internal abstract void DrawBMP(TMetafile G, Font F, bool Dosadit, float X, float Y, eDrawStyle DrawStyle);
    }
}
