/*
 * Builds the interop SEP_MoveCseIn struct from a move type and a recalculation flag.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;
  using System.Text;
  using Ralnotec.ConcreteDLL.General;

  internal class XEP_MoveCseInWrapper {
    /// <summary>
    /// Defaults ask for a move to the geometric centre with recalculation on; RecalculatePod has no
    /// access modifier, so it is private and always stays true.
    /// </summary>
    internal XEP_MoveCseInWrapper() {
      RecalculatePod = XEP_BoolWrapper.eEP_True;
      MoveType = XEP_cssMoveType_IDLWrapper.eEP_CssMoveType_Move2GeometricCenter;
    }

    internal Interop.EP_ConcreteToolboxLib.SEP_MoveCseIn Convert() {
      var result = new Interop.EP_ConcreteToolboxLib.SEP_MoveCseIn();

      result.moveType = Conventor.Convert(MoveType);
      result.recalculatePOD = Ralnotec.ConcreteDLL.General.Conventor.Convert(RecalculatePod);

      return result;
    }

    XEP_BoolWrapper RecalculatePod {
      get;
      set;
    }

    internal XEP_cssMoveType_IDLWrapper MoveType { get; set; }
  }
}
