/*
 * Base for program instructions. Subclasses supply Calculate and DrawBMP, while this class holds
 * the instruction's line number and lazily creates its TInstInfo record. It also draws the
 * instruction as a labelled rectangle in a schema view. GetSchemaSize must run before DrawSchema,
 * because DrawSchema positions the text and frame from the SchemaSize that GetSchemaSize stores in
 * InstInfo.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ServiceModel.Security;
using System.Diagnostics;
using System.Timers;
using System.Drawing.Drawing2D;

namespace Ralnotec
{
	#region Instruction
	public abstract class Instruction : TOperation
	{
		#region Fields
		public int CodeLine;
		#endregion

		#region Abstract members
		public abstract void Calculate(TContext Context);
		public abstract VisualComponent DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent PrevVC);
		#endregion

		#region InstInfo
		private TInstInfo _InstInfo;

		public TInstInfo InstInfo
		{
			get
			{
				if (_InstInfo == null)
					_InstInfo = new TInstInfo();
				return _InstInfo;
			}
		}
		#endregion

		#region Schema & Trace members
		public virtual string SchemaText
		{
			// Puts the line number before the runtime type name, so an instance of a subclass
			// named Foo with CodeLine 12 shows as "12: Foo". GetSchemaSize measures exactly this
			// text.
			get { return CodeLine.ToString() + ": " + GetType().Name; }
		}

		public virtual string TraceDescription
		{
			get { return GetType().Name; }
		}

		public virtual void GetSchemaSize(Font F)
		{
			InstInfo.SchemaSize = new TSchemaSize(SchemaText, F);
		}

		public virtual void DrawSchema(Graphics G, Font F, float X, float Y)
		{
			Color SchemaRectColor = GetSchemaRectColor();

			G.DrawString(SchemaText, F, new SolidBrush(SchemaRectColor), X - InstInfo.SchemaSize.Left + 3, Y + 3);
			// Text is inset 3 units from the frame corner, and both are shifted left by
			// SchemaSize.Left. A pen width of 0 gives the thinnest line GDI+ can draw.
			G.DrawRectangle(new Pen(SchemaRectColor, 0), X - InstInfo.SchemaSize.Left, Y, InstInfo.SchemaSize.Width, InstInfo.SchemaSize.Height);
		}

		protected virtual Color GetSchemaRectColor()
		{
			if (this is VisualComponent && (this as VisualComponent).Size.Width > 0)
				return Color.DarkGreen;
			else
				return Color.Silver;
		}
		#endregion
	}
	#endregion Instruction
}
