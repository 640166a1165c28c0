/*
 * Translates the toolbox's perimeter type enumeration into the program's own ePerimeterType by
 * matching members by name. XEP_CPCalculator uses it when it builds each perimeter result.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter
{
    static class Convertor
    {
        static internal ePerimeterType Convert(eEP_PerimeterType data)
        {
            switch (data)
            {
                case eEP_PerimeterType.ePerimCorner:
                    return ePerimeterType.ePerimCorner;
                case eEP_PerimeterType.ePerimEdge:
                    return ePerimeterType.ePerimEdge;
                case eEP_PerimeterType.ePerimInner:
                    return ePerimeterType.ePerimInner;
                case eEP_PerimeterType.ePerimOppositeEdges:
                    return ePerimeterType.ePerimOppositeEdges;
                case eEP_PerimeterType.ePerimOppositeEdgesSegment:
                    return ePerimeterType.ePerimOppositeEdgesSegment;
                // An unknown toolbox value is not an error here; it becomes ePerimUndefined, the
                // same as the explicit undefined case.
                case eEP_PerimeterType.ePerimUndefined:
                default:
                    return ePerimeterType.ePerimUndefined;
            }
        }
    }
}
