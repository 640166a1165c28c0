/*
 * Three-state availability, where 0, the default value, means Undefined.
 */
namespace Ralnotec.ConcreteDLL
{
	public enum eAvailable
	{
		Undefined = 0,
		Available = 1,
		Unavailable = 2
	}

} // Namespace end
