/*
 * Carries one reinforcement bar's position, diameter and area between the interop SEP_CseReinfItem
 * struct and a TReinfBar input.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;
  using System.Text;

  internal class XEP_CseReinfItemWrapper {
    internal XEP_CseReinfItemWrapper() {
      PointData = new XEP_Point2DWrapper();
      BarDiam = 0.0;
      BarArea = 0.0;
    }

    internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_CseReinfItem data) {
      PointData.Convert(data.m_point);

      BarDiam = data.m_barDiam;
      BarArea = data.m_barArea;
    }

    internal Interop.EP_ConcreteToolboxLib.SEP_CseReinfItem Convert() {
      var result = new Interop.EP_ConcreteToolboxLib.SEP_CseReinfItem();

      result.m_point = PointData.Convert();

      result.m_barDiam = BarDiam;
      result.m_barArea = BarArea;

      return result;
    }

    internal void Prepare(TReinfBar item) {
      // The bar's X and Y become the point's Y and Z, which Point2D Convert writes out as dX and
      // dY, so a bar at (0.05, 0.30) ends up with dX 0.05 and dY 0.30.
      PointData = new XEP_Point2DWrapper();
      PointData.Y = item.X;
      PointData.Z = item.Y;

      BarDiam = item.D;
      BarArea = item.Area;
    }

    internal XEP_Point2DWrapper PointData { get; private set; }

    internal double BarDiam { get; private set; }

    internal double BarArea { get; private set; }
  }
}
