// Stand-in for the Place type of the third-party code-editor control that was compiled into
// ControlsLibrary (no package serves it): a character position in the editor, as 003_Parser uses it.
namespace ControlsLibrary
{
	/// <summary>
	/// A position in the editor: iChar is the column in line iLine, both from 0. Places order by line,
	/// then by column.
	/// </summary>
	public struct Place
	{
		public int iChar;
		public int iLine;

		public Place(int iChar, int iLine)
		{
			this.iChar = iChar;
			this.iLine = iLine;
		}

		public static bool operator <(Place P1, Place P2)
		{
			return P1.iLine < P2.iLine || (P1.iLine == P2.iLine && P1.iChar < P2.iChar);
		}

		public static bool operator >(Place P1, Place P2)
		{
			return P2 < P1;
		}

		/// <summary>
		/// Column and line, as "(iChar,iLine)".
		/// </summary>
		public override string ToString()
		{
			return "(" + iChar + "," + iLine + ")";
		}
	}
}
