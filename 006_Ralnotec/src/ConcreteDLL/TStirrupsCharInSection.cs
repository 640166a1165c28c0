using Ralnotec.ConcreteDLL.Utils;
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL
{
    /// <summary>
    /// Stirrup characteristics of a section of the member, as the toolbox gives them.
    /// </summary>
    public class TStirrupsCharInSection
    {
        SEP_StirrupsCharInSection Item;

        public TStirrupsCharInSection(SEP_StirrupsCharInSection item)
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
                ["AswPerLength"] = Item.m_aswPerLength,
                ["Spacing"] = Item.m_spacing,
                ["Angle"] = CHelpUtils.ToDeg(Item.m_angle),
                ["StirrupsCount"] = (double)Item.m_stirrupsCount,
            };
        }
    }
}
