namespace Ralnotec.BuiltInObjects.ConcreteDLL.ControlPerimeter
{
	/// <summary>
	/// eRectangle is 1 and eCircle is 0, so a default value reads as circle.
	/// </summary>
	public enum eCssShapeType
	{
		eCircle = 0,
		eRectangle,

	}  // **** End 

	/// <summary>
	/// Undefined is 0; the remaining perimeter kinds run 1 to 5 in declared order.
	/// </summary>
	public enum ePerimeterType
	{
		/// <summary>
		/// undefined
		/// </summary>
		ePerimUndefined = 0,
		/// <summary>
		/// inner critical perimeter
		/// </summary>
		ePerimInner,
		/// <summary>
		/// critical perimeter for edge
		/// </summary>
		ePerimEdge,
		/// <summary>
		/// critical perimeter for corner
		/// </summary>
		ePerimCorner,
		/// <summary>
		/// critical perimeter for opposite edges - specially for box foundations
		/// </summary>
		ePerimOppositeEdges,
		/// <summary>
		/// critical perimeter for opposite edges segment - specially for box foundations
		/// </summary>
		ePerimOppositeEdgesSegment

	} // _ePerimeterType_enum

	/// <summary>
	/// Only two states exist: -1 before calculation and 0 on success.
	/// </summary>
	public enum eCPCalcResult
	{
		eCalcNotStarted = -1,
		eCalcOk = 0
	}
}
