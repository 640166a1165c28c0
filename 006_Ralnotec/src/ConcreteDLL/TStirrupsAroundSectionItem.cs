using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// One stirrup found around a section of the member, as the toolbox gives it.
    /// </summary>
    public class TStirrupsAroundSectionItem
    {
        SEP_StirrupsAroundSectionItem Item;

        public TStirrupsAroundSectionItem(SEP_StirrupsAroundSectionItem item)
        {
            Item = item;
        }

        /// <summary>
        /// The angle comes back in degrees.
        /// </summary>
        public TStructure ConvertSDF()
        {
            return new TStructure("")
            {
                ["XPos"] = Item.m_xPos,
                ["StirrupDiam"] = Item.m_stirrupDiam,
                ["Angle"] = CHelpUtils.ToDeg(Item.m_angle),
                ["StirrupLinks"] = (double)Item.m_stirrupLinks,
            };
        }
    }
}
