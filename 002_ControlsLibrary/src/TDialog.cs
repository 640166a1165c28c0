using System.Globalization;

namespace ControlsLibrary
{
    /// <summary>
    /// The dialog that the designer's components belong to; CI is the culture their localized
    /// resources are applied in.
    /// </summary>
    public class TDialog
    {
        public CultureInfo CI = CultureInfo.CurrentUICulture;
    }
}
