/*
 * Holds one integer section id and copies it between the interop SEP_CseIdData struct, which it
 * can read from or build, and the component inputs that supply it through the Prepare overloads.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;

  internal class XEP_CseIdDataWrapper {
    internal XEP_CseIdDataWrapper() {
      CsID = 0;
    }

    internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_CseIdData data) {
      CsID = data.m_cseId;
    }

    internal Interop.EP_ConcreteToolboxLib.SEP_CseIdData Convert() {
      var result = new Interop.EP_ConcreteToolboxLib.SEP_CseIdData();

      result.m_cseId = CsID;

      return result;
    }

    /// <summary>
    /// Both overloads store the input id cast to int, so later Convert calls send that id as
    /// m_cseId.
    /// </summary>
    internal void Prepare(XEP_AddConcreteComponentBase input) {
      CsID = (int)input.CsID;
    }

    internal void Prepare(XEP_AddReinfComponentIn input) {
      CsID = (int)input.CsID;
    }

    internal int CsID { get; set; }
  }
}
