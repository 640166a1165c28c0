// Stand-in for the native concrete cross-section engine (COM interop assembly Interop.EP_ConcreteToolboxLib).
// It declares the engine's namespaces; it computes nothing of the engine's.
namespace Interop.EP_ConcreteToolboxLib { }
namespace EP_ConcreteToolboxLib { }
