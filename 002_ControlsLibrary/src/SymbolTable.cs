/*
 * Holds one shared TSymbolTable window for the process; SetETB gives it an ExtendedTextBox, and
 * Show opens it at a chosen point.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ControlsLibrary
{
	public static class SymbolTable
	{
		private static TSymbolTable ST = new TSymbolTable();

		public static void SetETB(ExtendedTextBox ETB)
		{
			ST.ETB = ETB;
		}

		public static void Show(Point StartPosition)
		{
			// Manual start position makes the form honour Location instead of placing itself.
			ST.StartPosition = FormStartPosition.Manual;
			ST.Location = StartPosition;
			ST.Opacity = 1d;
			ST.Show();
		}
	}
}
