// Stand-in for the Range type of the third-party code-editor control that was compiled into ControlsLibrary
// (no package serves it), with the project's own additions TextWithIDs and GetVC_ID.
using System.Collections.Generic;
using System.Text;
using Ralnotec;

namespace ControlsLibrary
{
	/// <summary>
	/// The stretch of an ExtendedTextBox's text from Start up to End (End not included).
	/// </summary>
	public class Range
	{
		private ExtendedTextBox ETB;
		public Place Start;
		public Place End;

		public Range(ExtendedTextBox ETB, Place Start, Place End)
		{
			this.ETB = ETB;
			this.Start = Start;
			this.End = End;
		}

		public string Text
		{
			get
			{
				string T;
				List<Place> Map;
				GetText(out T, out Map);
				return T;
			}
		}

		/// <summary>
		/// The text with "→id" before each character that carries the id of a visual component.
		/// </summary>
		public string TextWithIDs { get { return GetText(true, new List<Place>()); } }

		/// <summary>
		/// Text has "\n" for each line break; Map gives the place of each character of Text, plus one more
		/// entry, End, for the offset just past the text.
		/// </summary>
		public void GetText(out string Text, out List<Place> Map)
		{
			Map = new List<Place>();
			Text = GetText(false, Map);
		}

		private string GetText(bool WithIDs, List<Place> Map)
		{
			string T = ETB.Text;
			var SB = new StringBuilder();
			Place P = Start;
			string ID;
			for (int i = ETB.ToOffset(Start), e = ETB.ToOffset(End); i < e; i++)
			{
				if (T[i] == '\r' && i + 1 < T.Length && T[i + 1] == '\n')
					continue;
				if (WithIDs && ETB.VC_IDs.TryGetValue(i, out ID))
					SB.Append("→" + ID);
				SB.Append(T[i]);
				Map.Add(P);
				P = T[i] == '\n' ? new Place(0, P.iLine + 1) : new Place(P.iChar + 1, P.iLine);
			}
			Map.Add(End);
			return SB.ToString();
		}

		/// <summary>
		/// The id of the first character in the range that carries one, or "". With Create, a range without an
		/// id gets a new one on its first character, numbered after ExtendedTextBox.GetMaxVC_ID.
		/// </summary>
		public string GetVC_ID(bool Create)
		{
			int S = ETB.ToOffset(Start), E = ETB.ToOffset(End);
			foreach (var ID in ETB.VC_IDs)
				if (ID.Key >= S && ID.Key < E)
					return ID.Value;
			if (!Create)
				return "";
			return ETB.VC_IDs[S] = VCID.GetVCID(++ETB.MaxVC_ID);
		}
	}
}
