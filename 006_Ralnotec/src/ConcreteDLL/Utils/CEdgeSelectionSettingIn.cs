/*
 * Wraps the one flag that turns edge selection on for the toolbox and converts it into the toolbox
 * struct, mapping the bool to the toolbox's true/false enum.
 */
using Interop.EP_ConcreteToolboxLib;

namespace Ralnotec.ConcreteDLL.Utils
{
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

    /// <summary>
    /// Setting of the general design algorithm that switches the edge selection on.
    /// </summary>
    public class CEdgeSelectionSettingIn
    {
        public CEdgeSelectionSettingIn()
        {
            // Selection is on unless the script switches it off.
            UseEdgeSelection = true;
        }

        public bool UseEdgeSelection;

        public SEP_EdgeSelectionSettingIn Convert()
        {
            return new SEP_EdgeSelectionSettingIn()
            {
                m_useEdgeSelection = UseEdgeSelection ? eEP_Bool.eEP_True : eEP_Bool.eEP_False,
            };
        }
    }

#pragma warning restore CS1591 // Missing XML comment for publicly visible type or member
}
