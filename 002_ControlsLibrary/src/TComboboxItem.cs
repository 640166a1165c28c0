/*
 * Pairs display text with any value for list items, showing the text through ToString.
 */
using System;

namespace ControlsLibrary
{
	public class TComboboxItem
	{
		public string Text { get; set; }
		public Object Value { get; set; }

		public TComboboxItem(string _Text, Object _Value)
		{
			Text = _Text;
			Value = _Value;
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
