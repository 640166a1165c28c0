using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Design data of one edge (or corner) of the cross-section; the edge is selected unless told
    /// otherwise, and its point counts only when IsPointPositionValid is set.
    /// </summary>
    public class CAddEdgeData
    {
        public CAddEdgeData()
        {
            IsEdgeSelected = true;
        }

        public int Index;
        public double Ypos;
        public double Zpos;
        public double ReinfRatio;
        public bool IsPointPositionValid;
        public bool IsEdgeSelected;

        public SEP_AddEdgeData Convert()
        {
            return new SEP_AddEdgeData()
            {
                m_index = Index,
                m_yPos = Ypos,
                m_zPos = Zpos,
                m_reinfRatio = ReinfRatio,
                m_isPointPositionValid = IsPointPositionValid ? eEP_Bool.eEP_True : eEP_Bool.eEP_False,
                m_isEdgeSelected = IsEdgeSelected ? eEP_Bool.eEP_True : eEP_Bool.eEP_False,
            };
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
