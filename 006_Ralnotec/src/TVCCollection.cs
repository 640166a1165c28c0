/*
 * Maps VC_ID to VisualComponent, building each entry from an XML child node and saving all entries
 * under one VisualComponents element. A repeated ID in XML keeps only the last component.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Ralnotec
{
  public class TVCCollection : Dictionary<string, VisualComponent>
  {
    public TVCCollection() {}
    public TVCCollection(XmlNode VCNode, TUserStyles UserStyles)
    {
      foreach (XmlNode N in VCNode.ChildNodes)
      {
        VisualComponent VC = new VisualComponent(N, UserStyles);
        this[VC.VC_ID] = VC;
      }
    }

    public void SaveToXml(XmlNode CalculationNode, TUserStyles UserStyles)
    {
      XmlNode N = CalculationNode.AppendChild(CalculationNode.OwnerDocument.CreateElement("VisualComponents"));
      // Sorting by ID makes the XML order independent of dictionary order.
      foreach (VisualComponent VC in Values.OrderBy(VC => VC.VC_ID))
        VC.SaveToXml(N, UserStyles);
    }

    /// <summary>
    /// Each copy carries only VC_ID and a deep copy of Settings; every other member of the new
    /// component keeps its default.
    /// </summary>
    public TVCCollection Clone()
    {
      TVCCollection Copy = new TVCCollection();
      foreach (VisualComponent VC in Values)
        Copy[VC.VC_ID] = new VisualComponent { VC_ID = VC.VC_ID, Settings = VC.Settings.Clone() };

      return Copy;
    }

  }

}
