// Stand-in for the third-party code-editor control that was compiled into ControlsLibrary (no package
// serves it): a plain multiline TextBox with what the tree calls, plus the project's own additions that
// keep the ids of visual components (the "→id" markup) attached to characters of the text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ralnotec;

namespace ControlsLibrary
{
	public class ExtendedTextBox : TextBox
	{
		/// <summary>
		/// Ids of visual components, keyed by the offset in Text of the character each one is attached to.
		/// </summary>
		internal SortedDictionary<int, string> VC_IDs = new SortedDictionary<int, string>();
		internal int MaxVC_ID;
		private string OldText = "";

		public ExtendedTextBox()
		{
			Multiline = true;
			AcceptsTab = true;
			WordWrap = false;
			ScrollBars = ScrollBars.Both;
			Font = new Font(FontFamily.GenericMonospace, 10f);
		}

		/// <summary>
		/// The whole text, from (0,0) to the end of the last line.
		/// </summary>
		public Range Range
		{
			get
			{
				string[] L = Text.Replace("\r\n", "\n").Split('\n');
				return new Range(this, new Place(0, 0), new Place(L[L.Length - 1].Length, L.Length - 1));
			}
		}

		/// <summary>
		/// The whole text with "→id" written before each character that carries an id. Setting it takes the
		/// markup out of the shown text and attaches each id to the character after it.
		/// </summary>
		public string TextWithIDs
		{
			get { return Range.TextWithIDs; }
			set
			{
				var IDs = new Dictionary<Place, string>();
				var SB = new StringBuilder();
				Place P = new Place(0, 0);
				int Last = 0;
				foreach (Match M in VCID.Regex_GITIDs.Matches(value))
				{
					foreach (char C in value.Substring(Last, M.Index - Last))
					{
						SB.Append(C);
						P = C == '\n' ? new Place(0, P.iLine + 1) : C == '\r' ? P : new Place(P.iChar + 1, P.iLine);
					}
					IDs[P] = M.Value.Substring(1);
					Last = M.Index + M.Length;
				}
				SB.Append(value.Substring(Last));
				Text = SB.ToString();
				VC_IDs.Clear();
				foreach (var ID in IDs)
					VC_IDs[ToOffset(ID.Key)] = ID.Value;
			}
		}

		/// <summary>
		/// Finds the highest number among the ids in the text, so Range.GetVC_ID(true) numbers new ids after it.
		/// </summary>
		public int GetMaxVC_ID()
		{
			MaxVC_ID = 0;
			foreach (string ID in VC_IDs.Values)
				MaxVC_ID = Math.Max(MaxVC_ID, Convert.ToInt32(ID.Substring(ID.Length - 6)));
			return MaxVC_ID;
		}

		/// <summary>
		/// Offset in Text of a place; a "\r\n" line break counts as the end of its line.
		/// </summary>
		internal int ToOffset(Place P)
		{
			string T = Text;
			int Offset = 0;
			for (int i = 0; i < P.iLine; i++)
			{
				int N = T.IndexOf('\n', Offset);
				if (N < 0)
					return T.Length;
				Offset = N + 1;
			}
			return Math.Min(Offset + P.iChar, T.Length);
		}

		/// <summary>
		/// Keeps the ids on their characters through an edit: the changed stretch lies between the common start
		/// and the common end of the old and new text; ids inside it are dropped, ids after it move along.
		/// </summary>
		protected override void OnTextChanged(EventArgs e)
		{
			string New = Text;
			int Start = 0, End = 0;
			while (Start < OldText.Length && Start < New.Length && OldText[Start] == New[Start])
				Start++;
			while (End < OldText.Length - Start && End < New.Length - Start && OldText[OldText.Length - 1 - End] == New[New.Length - 1 - End])
				End++;
			var Moved = new SortedDictionary<int, string>();
			foreach (var ID in VC_IDs)
				if (ID.Key < Start)
					Moved[ID.Key] = ID.Value;
				else if (ID.Key >= OldText.Length - End)
					Moved[ID.Key + New.Length - OldText.Length] = ID.Value;
			VC_IDs = Moved;
			OldText = New;
			base.OnTextChanged(e);
		}
	}
}
