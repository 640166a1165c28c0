using System.Collections;

namespace Ralnotec.ConcreteDLL.CsCreator
{
    /// <summary>
    /// Data need to recreate cross-section after addition in other xep subcomponents.
    /// </summary>
    [IsConstAttribute]
    public class XEP_CreateCs4MoreShapesIn : XEP_AddConcreteComponentBase
    {

        /// <summary>
        /// Only passes the cross-section key, shape and diagram on to the base, which handles the
        /// rest.
        /// </summary>
        public XEP_CreateCs4MoreShapesIn(double csID, IList shape, IList diagram)
            : base(csID, shape, diagram)
        {
            
        }
    }
}
