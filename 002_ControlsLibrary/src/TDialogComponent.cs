using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using Ralnotec;

namespace ControlsLibrary
{
    /// <summary>
    /// Base of the dialog designer's components: a control of a TDialog that saves its name and
    /// bounds to an XML element named after its type and is loaded back from it.
    /// </summary>
    public class TDialogComponent : UserControl
    {
        public TDialog Dialog;

        public virtual string Identifier { get { return Name; } }

        public TDialogComponent()
        { }
        public TDialogComponent(TDialog Dialog)
        {
            this.Dialog = Dialog;
        }
        public TDialogComponent(TDialog Dialog, XmlNode N, Control _Parent)
            : this(Dialog)
        {
            Name = N.Attributes["Name"].Value;
            Bounds = (Rectangle)new RectangleConverter().ConvertFromInvariantString(N.Attributes["Bounds"].Value);
            Parent = _Parent;
        }

        public virtual XmlElement SaveToXML(XmlElement ParentElement, TSaveContext SaveContext)
        {
            XmlElement E = (XmlElement)ParentElement.AppendChild(ParentElement.OwnerDocument.CreateElement(GetType().Name));
            E.SetAttribute("Name", Name);
            E.SetAttribute("Bounds", new RectangleConverter().ConvertToInvariantString(Bounds));
            return E;
        }

        /// <summary>
        /// Default has no localized text.
        /// </summary>
        internal virtual void SetLanguage(int NewLanguage)
        { }

        /// <summary>
        /// Applies the resources of every child control, by its Name, depth first; the caller
        /// applies "$this" for the control itself.
        /// </summary>
        public static void ApplyResourceToControl(ComponentResourceManager Resources, Control Control, CultureInfo CI)
        {
            foreach (Control C in Control.Controls)
            {
                ApplyResourceToControl(Resources, C, CI);
                Resources.ApplyResources(C, C.Name, CI);
            }
        }
    }
}
