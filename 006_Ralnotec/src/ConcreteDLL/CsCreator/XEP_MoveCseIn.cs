/*
 * Public input for a section move, naming the section by a double id and the kind of move.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  public class XEP_MoveCseIn {
    public XEP_MoveCseIn(double csID, XEP_cssMoveType_IDLWrapper moveType) {
      CsID = csID;
      MoveType = moveType;
    }

    public double CsID { get; set; }

    public XEP_cssMoveType_IDLWrapper MoveType { get; set; }

    /// <summary>
    /// Accepts every input and checks neither CsID nor MoveType.
    /// </summary>
    internal bool IsCorrect() {
      return true;
    }
  }
}
