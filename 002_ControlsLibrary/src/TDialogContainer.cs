/*
 * Dialog component whose constructors simply forward to TDialogComponent, adding one overridable
 * lookup of a parent control at a point.
 */
using Ralnotec;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

namespace ControlsLibrary
{
    public class TDialogContainer : TDialogComponent
    {
        public TDialogContainer()
            : base()
        { }
        public TDialogContainer(TDialog Dialog)
            : base(Dialog)
        { }
        public TDialogContainer(TDialog Dialog, XmlNode N, Control _Parent)
            : base(Dialog, N, _Parent)
        { }
        /// <summary>
        /// Returns null here, meaning no parent control at P; derived types may override it.
        /// </summary>
        public virtual Control GetParentAt(Point P)
        {
            return null;
        }
    }
}
