/*
 * Internal form of the move result that starts as NotDone; only Convert can change Result, because
 * its setter is private.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;
  using System.Text;

  internal class XEP_MoveCseOutWrapper {
    internal XEP_MoveCseOutWrapper() {
      Result = XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NotDone;
    }

    internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_MoveCseOut data) {
      Result = Conventor.Convert(data.result);
    }

    internal XEP_cssMoveResult_IDLWrapper Result { get; private set; }
  }
}
