/*
 * Combines a section id and a volume definition into the interop SEP_CsePreparationData struct and
 * reads them back from it. Convert with an argument fills both parts from an existing struct, and
 * Convert without one builds a new struct from them. Each Prepare overload first replaces both
 * parts with fresh wrappers and then fills them from a concrete or reinforcement component input.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;
  using System.Text;

  internal class XEP_CsePreparationDataWrapper {
    internal XEP_CsePreparationDataWrapper() {
      CseIdData = new XEP_CseIdDataWrapper();
      VolumeDefinitionData = new XEP_VolumeDefinitionDataWrapper();
    }

    internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_CsePreparationData data) {
      CseIdData.Convert(data.m_cseInfo);
      VolumeDefinitionData.Convert(data.m_volume);
    }

    internal Interop.EP_ConcreteToolboxLib.SEP_CsePreparationData Convert() {
      var result = new Interop.EP_ConcreteToolboxLib.SEP_CsePreparationData();

      result.m_cseInfo = CseIdData.Convert();
      result.m_volume = VolumeDefinitionData.Convert();

      return result;
    }

    internal void Prepare(XEP_AddConcreteComponentBase input) {
      // Fresh wrappers mean no value left by an earlier Prepare or Convert call carries over.
      CseIdData = new XEP_CseIdDataWrapper();
      VolumeDefinitionData = new XEP_VolumeDefinitionDataWrapper();

      CseIdData.Prepare(input);
      VolumeDefinitionData.Prepare(input);
    }

    internal void Prepare(XEP_AddReinfComponentIn input) {
      CseIdData = new XEP_CseIdDataWrapper();
      VolumeDefinitionData = new XEP_VolumeDefinitionDataWrapper();

      CseIdData.Prepare(input);
      VolumeDefinitionData.Prepare(input);
    }

    internal XEP_CseIdDataWrapper CseIdData { get; private set; }

    internal XEP_VolumeDefinitionDataWrapper VolumeDefinitionData { get; private set; }
  }
}
