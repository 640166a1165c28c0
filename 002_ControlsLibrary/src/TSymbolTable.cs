using System.Drawing;
using System.Windows.Forms;

namespace ControlsLibrary
{
	/// <summary>
	/// Picker window of the Greek letters that script names may hold (the set of Ralnotec's
	/// VarNameRegex); a click writes the letter at the caret of ETB. Closing only hides the window,
	/// so SymbolTable can show the same one again.
	/// </summary>
	public class TSymbolTable : Form
	{
		public ExtendedTextBox ETB;

		public TSymbolTable()
		{
			Text = "Symbols";
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			TopMost = true;
			ClientSize = new Size(13 * 28 + 4, 4 * 28 + 4);
			FlowLayoutPanel Panel = new FlowLayoutPanel() { Dock = DockStyle.Fill };
			foreach (char C in "αβχδεϕγηιφκλμνοπθρστυϖωξψζΑΒΧΔΕΦΓΗΙϑΚΛΜΝΟΠΘΡΣΤΥςΩΞΨΖ")
			{
				Button B = new Button() { Text = C.ToString(), Size = new Size(26, 26), Margin = new Padding(1) };
				B.Click += (Sender, EventArg) => Insert(B.Text);
				Panel.Controls.Add(B);
			}
			Controls.Add(Panel);
		}

		public void Insert(string Symbol)
		{
			if (ETB != null)
				ETB.SelectedText = Symbol;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
			base.OnFormClosing(e);
		}
	}
}
