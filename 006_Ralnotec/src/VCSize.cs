/*
 * Holds a drawn item's width and its extent above and below.
 */
namespace Ralnotec {
	public struct VCSize {
		public float Width;
		public float Up;
		public float Down;
		public void Reset() {
			Width = Up = Down = 0;
		}
	}
}
