// Stand-in for the native concrete cross-section engine (COM interop assembly Interop.EP_ConcreteToolboxLib).
// It declares the engine's namespaces; it computes nothing of the engine's. Everything lives in Interop.EP_ConcreteToolboxLib;
// the older namespace EP_ConcreteToolboxLib holds only what TGraphics names from it.
namespace Interop.EP_ConcreteToolboxLib { }

namespace EP_ConcreteToolboxLib
{
    /// <summary>Named by TGraphics' alias only.</summary>
    public class Rebar { }
}
