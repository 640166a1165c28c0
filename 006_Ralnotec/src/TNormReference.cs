/*
 * Draws a short reference text next to a visual component and exports it as a "Ref" XML element.
 * Position follows the style's alignment rules, much like VisualComponent.ReCalculatePosition but
 * anchored to the owning component. DrawBMP measures, positions, draws and then widens the current
 * SizeStack block so the reference counts toward its parent's extent. Contains hit-tests against
 * the last drawn box.
 */
using System.Drawing;
using System.Xml;

namespace Ralnotec
{
  public class TNormReference
  {
    public string Text;             //Prirazeny text odkazu
    /// <summary>
    /// Baseline position of the text; Size.Up extends above Y and Size.Down below it.
    /// </summary>
    public float X, Y;
    public VCSize Size;
    /// <summary>
    /// Shared with the calculation, so every reference of one calculation uses the same settings
    /// object.
    /// </summary>
    public TNormRefSettings Settings;

    //###########################################################################

    public TNormReference(string _Text, TCalculation Calculation)
    {
      Text = _Text;
      Settings = Calculation.NormRefSettings;
    }

    //###########################################################################

    public void DrawBMP(TContext Context, int ActiveSet, VisualComponent VC)
    {
      if (Settings[ActiveSet].Visible)
      {
        // Size is measured first because the alignment cases in GetPosition subtract it.
        GetSize(Context, ActiveSet);
        GetPosition(Context, ActiveSet, VC);
        CF.DrawText(Context.MF, Settings[ActiveSet].Style.Font2, Text, X, Y, CF.BlackBrush.Value);
        // Without this enlargement the reference would fall outside the bounds recorded for the
        // enclosing block.
        Context.SizeStack.Enlarge(X, Y - Size.Up, X + Size.Width, Y + Size.Down);
      }
    }

    //###########################################################################

    #region Export

    public void ExportToXML(TContext Context, int ActiveSet, int Language, XmlNode ParentNode)
    {
      XmlElement Item = ParentNode.AppendChild(ParentNode.OwnerDocument.CreateElement("Ref")) as XmlElement;
      Item.InnerText = Text;
    }
    #endregion

    //###########################################################################

    public bool Contains(float PX, float PY)
    {
      // Strict comparisons: a point exactly on the box edge is not inside.
      return ((X < PX) && (PX < X + Size.Width) && (Y - Size.Up < PY) && (PY < Y + Size.Down));
    }

    private void GetPosition(TContext Context, int ActiveSet, VisualComponent VC)
    {
      TStyle Style = Settings[ActiveSet].Style;
      switch (Style.HAlignment)
      {
        case eHAlignment.None:
          // Unlike ReCalculatePosition, None subtracts the width, so FixX is the right edge.
          // Example: FixX 600, origin X 20, width 80 gives X = 540, ending at 620.
          X = Style.FixX + Context.ExternCLCOrigin.Peek().X - Size.Width;
          break;

        case eHAlignment.Follow:
          X = VC.X + VC.Size.Width + Style.SpacingX;
          break;

        case eHAlignment.Left:
          X = VC.X + Style.SpacingX;
          break;

        case eHAlignment.Right:
          X = VC.X + VC.Size.Width - Size.Width + Style.SpacingX;
          break;

        case eHAlignment.Center:
          // Centres the text on the owner: owner X 10, width 50, own width 20 gives X = 25,
          // spanning 25 to 45 around the centre 35.
          X = (2 * VC.X + VC.Size.Width - Size.Width) / 2 + Style.SpacingX;
          break;
      }

      switch (Style.VAlignment)
      {
        case eVAlignment.None:
          // Vertical None is relative to the owner's baseline, not to the extern origin as in
          // ReCalculatePosition.
          Y = VC.Y + Style.FixY;
          break;

        case eVAlignment.Follow:
          // Puts this text's top edge directly under the owner's bottom edge, plus spacing.
          Y = VC.Y + VC.Size.Down + Size.Up + Style.SpacingY;
          break;

        case eVAlignment.LineUp:
          Y = VC.Y + Style.SpacingY;
          break;

        case eVAlignment.Top:
          Y = VC.Y - VC.Size.Up + Size.Up + Style.SpacingY;
          break;

        case eVAlignment.Bottom:
          Y = VC.Y + VC.Size.Down - Size.Down + Style.SpacingY;
          break;
      }
    }

    private void GetSize(TContext Context, int ActiveSet)
    {
      Size = CF.GetTextSize(Settings[ActiveSet].Style.Font2, Text);
    }
  }
}
