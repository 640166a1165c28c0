/*
 * Holds one stress and strain pair of a work diagram and copies it to and from the interop
 * SEP_CseWDItem struct.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;

  internal class XEP_CseWDItemWrapper {
    internal XEP_CseWDItemWrapper() {
      Stress = 0.0;
      Strain = 0.0;
    }

    internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_CseWDItem data) {
      Stress = data.m_stress;
      Strain = data.m_strain;
    }

    internal Interop.EP_ConcreteToolboxLib.SEP_CseWDItem Convert() {
      var result = new Interop.EP_ConcreteToolboxLib.SEP_CseWDItem {
        m_stress = Stress,
        m_strain = Strain
      };

      return result;
    }

    internal double Stress { get; set; }

    internal double Strain { get; set; }

    internal void Prepare(PointD item) {
      // Input points hold strain on X and stress on Y, so (0.002, 20) gives strain 0.002 and
      // stress 20.
      Stress = item.Y;
      Strain = item.X;
    }
  }
}
