using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// One bar of an array of reinforcement, between the toolbox item and the script's
    /// ReinfBar structure (X, Y, D, Area).
    /// </summary>
    public class TArrayOfReinforcementItem
    {
        SEP_ArrayOfReinforcementItem Item;

        public TArrayOfReinforcementItem(SEP_ArrayOfReinforcementItem item)
        {
            Item = item;
        }

        public TArrayOfReinforcementItem(TReinfBar bar)
        {
            Item = new SEP_ArrayOfReinforcementItem()
            {
                m_point = new SEP_Point2D() { dX = bar.X, dY = bar.Y },
                m_barDiam = bar.D,
                m_barArea = bar.Area,
            };
        }

        public SEP_ArrayOfReinforcementItem GetArrayOfReinf()
        {
            return Item;
        }

        public TStructure ConvertSDF()
        {
            return new TStructure("")
            {
                ["X"] = Item.m_point.dX,
                ["Y"] = Item.m_point.dY,
                ["D"] = Item.m_barDiam,
                ["Area"] = Item.m_barArea,
            };
        }
    }
}
