/*
 * Public result of a section move, which reads NotDone until Convert copies the result from the
 * interop struct.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  using System;
  using Interop.EP_ConcreteToolboxLib;

  public class XEP_MoveCseOut {
    public XEP_MoveCseOut() {
      Result = XEP_cssMoveResult_IDLWrapper.eEP_MoveCseResult_NotDone;
    }

    public void Convert(SEP_MoveCseOut data) {
      Result = Conventor.Convert(data.result);
    }

    public XEP_cssMoveResult_IDLWrapper Result { get; set; }
  }
}
