/*
 * Builds flat lists of interop SEP_CseItem records from shape outlines, reinforcement bars and
 * work-diagram points. Each static Prepare method converts its untyped list through CF, creates a
 * fresh wrapper per element, sets the component index, component type and item type, fills the
 * matching sub-wrapper, and appends the result of Convert. The other two sub-wrappers keep their
 * default values, so every record carries all three payloads and ItemType decides which one
 * applies. A null input list returns an empty list rather than throwing.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Text;

  internal class XEP_CseItemWrapper {
    /// <summary>
    /// CompIndex stays at -1 until a static Prepare method sets it, and all three sub-wrappers
    /// exist so Convert can always build every nested struct.
    /// </summary>
    internal XEP_CseItemWrapper() {
      CompIndex = -1;
      ItemType = XEP_itemType_IDLWrapper.eEP_itemType_concrete;
      CompType = XEP_compType_IDLWrapper.eEP_compType_Concrete;
      CseWDItemData = new XEP_CseWDItemWrapper();
      CseConcreteShapeItemData = new XEP_CseConcreteShapeItemWrapper();
      CseReinfItemData = new XEP_CseReinfItemWrapper();
    }

    internal Interop.EP_ConcreteToolboxLib.SEP_CseItem Convert() {
      var result = new Interop.EP_ConcreteToolboxLib.SEP_CseItem {
        m_compIndex = CompIndex,
        m_itemType = Conventor.Convert(ItemType),
        m_compType = Conventor.Convert(CompType),
        m_workDiagramItem = CseWDItemData.Convert(),
        m_concreteItem = CseConcreteShapeItemData.Convert(),
        m_reinfItem = CseReinfItemData.Convert()
      };

      return result;
    }

    /// <summary>
    /// Every outline point gets CompIndex 0, so all the points form one concrete component, kept in
    /// input order.
    /// </summary>
    internal static List<Interop.EP_ConcreteToolboxLib.SEP_CseItem> PrepareShapePoints(IList shape) {
      var result = new List<Interop.EP_ConcreteToolboxLib.SEP_CseItem>();
      if (shape == null) return result;

      var points = CF.ToPointD(shape);
      foreach (var point in points) {
        var item = new XEP_CseItemWrapper();
        item.CompIndex = 0;
        item.CompType = XEP_compType_IDLWrapper.eEP_compType_Concrete;
        item.ItemType = XEP_itemType_IDLWrapper.eEP_itemType_concrete;

        item.CseConcreteShapeItemData.Prepare(point);

        result.Add(item.Convert());
      }

      return result;
    }

    internal static List<Interop.EP_ConcreteToolboxLib.SEP_CseItem> PrepareReinfBars(IList reinfBars) {
      var result = new List<Interop.EP_ConcreteToolboxLib.SEP_CseItem>();
      if (reinfBars == null) return result;

      var bars = CF.ToReinfBar(reinfBars);
      var index = 0;
      foreach (var bar in bars) {
        var item = new XEP_CseItemWrapper();
        // Bars get consecutive indices, so three bars yield CompIndex 0, 1 and 2, one component
        // per bar.
        item.CompIndex = index;
        item.CompType = XEP_compType_IDLWrapper.eEP_compType_Reinforcement;
        item.ItemType = XEP_itemType_IDLWrapper.eEP_itemType_reinforcement;

        item.CseReinfItemData.Prepare(bar);

        result.Add(item.Convert());
        index++;
      }

      return result;
    }

    /// <summary>
    /// Diagram points take the caller's compType, so one routine serves either component kind,
    /// while CompIndex stays 0.
    /// </summary>
    internal static List<Interop.EP_ConcreteToolboxLib.SEP_CseItem> PrepareDiagPoints(IList diagramInput, XEP_compType_IDLWrapper compType) {
      var result = new List<Interop.EP_ConcreteToolboxLib.SEP_CseItem>();
      if (diagramInput == null) return result;
      var diagram = CF.ToPointD(diagramInput);

      foreach (var point in diagram) {
        var item = new XEP_CseItemWrapper();
        item.CompIndex = 0;
        item.CompType = compType;
        item.ItemType = XEP_itemType_IDLWrapper.eEP_itemType_WorkDiagram;

        item.CseWDItemData.Prepare(point);

        result.Add(item.Convert());
      }

      return result;
    }

    /// <summary>
    /// The setters are private, so only this class, through its static Prepare methods, can change
    /// these values.
    /// </summary>
    internal int CompIndex { get; private set; }

    internal XEP_itemType_IDLWrapper ItemType { get; private set; }

    internal XEP_compType_IDLWrapper CompType { get; private set; }

    internal XEP_CseWDItemWrapper CseWDItemData { get; private set; }

    internal XEP_CseConcreteShapeItemWrapper CseConcreteShapeItemData { get; private set; }

    internal XEP_CseReinfItemWrapper CseReinfItemData { get; private set; }
  }
}
