/*
 * Result holder for a multi-shape cross-section creation, starting with CsID -1 and a NotDone
 * result.
 */
namespace Ralnotec.ConcreteDLL.CsCreator
{
    public class XEP_CreateCs4MoreShapesOut
    {
        public XEP_CreateCs4MoreShapesOut()
        {
            // -1 marks that no cross-section id has been assigned yet.
            CsID = -1;

            Result = XEP_eCreateResult.eCreateResult_NotDone;
        }

        public XEP_eCreateResult Result
        {
            get;
            set;
        }

        public double CsID
        {
            get;
            set;
        }
    }
}
