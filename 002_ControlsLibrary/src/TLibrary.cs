/*
 * Dialog component bound to a target IO node path: reads it from the TargetNodeURL attribute when
 * built from XML, writes it back under that attribute on save, and reports it as its identifier.
 */
using System.ComponentModel;
using Ralnotec;
using System.Windows.Forms;
using System.Xml;

namespace ControlsLibrary
{
    public class TLibrary : TDialogComponent
    {
        /// <summary>
        /// Identifier equals the target path, so it stays empty until TargetNodeIO is assigned.
        /// </summary>
        public override string Identifier { get { return TargetNodeIO; } }
        string _TargetNodeIO = "";
        [SDF]
        [Category("Appearance")]
        [DisplayName("Target IO node")]
        [Browsable(true)]
        public string TargetNodeIO {
            get { return _TargetNodeIO; }
            set { _TargetNodeIO = value; }
        }
        public TLibrary()
            : base()
        { }
        public TLibrary(TDialog Dialog)
            : base(Dialog)
        { }
        public TLibrary(TDialog Dialog, XmlNode N, Control _Parent)
            : base(Dialog, N, _Parent)
        {
            // The node must carry TargetNodeURL; otherwise the attribute indexer yields null and
            // reading Value throws.
            TargetNodeIO = N.Attributes["TargetNodeURL"].Value;
        }
        public override System.Xml.XmlElement SaveToXML(System.Xml.XmlElement ParentElement, TSaveContext SaveContext)
        {
            System.Xml.XmlElement E = base.SaveToXML(ParentElement, SaveContext);
            E.SetAttribute("TargetNodeURL", TargetNodeIO);
            return E;
        }
        internal override void SetLanguage(int NewLanguage)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(this.GetType());
            ApplyResourceToControl(resources, this, Dialog.CI);
            // The "$this" resources are applied after ApplyResourceToControl, both using the
            // dialog's culture.
            resources.ApplyResources(this, "$this", Dialog.CI);
        }

        internal virtual void SaveValuesToDB(TStructure IO)
        { }
    }
}
