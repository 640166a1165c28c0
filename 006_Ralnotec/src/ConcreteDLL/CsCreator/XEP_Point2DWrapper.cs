/*
 * Maps a 2D point between the interop SEP_Point2D struct and the section's Y and Z axes. Reading
 * puts dX into Y and dY into Z, and Convert writes them back the same way, so a round trip keeps
 * both values.
 */
namespace Ralnotec.ConcreteDLL.CsCreator {
  public class XEP_Point2DWrapper {
    internal XEP_Point2DWrapper() {
      Y = 0.0;
      Z = 0.0;
    }

    internal void Convert(Interop.EP_ConcreteToolboxLib.SEP_Point2D data) {
      Y = data.dX;
      Z = data.dY;
    }

    internal Interop.EP_ConcreteToolboxLib.SEP_Point2D Convert() {
      var result = new Interop.EP_ConcreteToolboxLib.SEP_Point2D();
      result.dX = Y;
      result.dY = Z;

      return result;
    }

    /// <summary>
    /// Code outside this assembly can read these coordinates but cannot set them.
    /// </summary>
    public double Y { get; internal set; }

    public double Z { get; internal set; }
  }
}
