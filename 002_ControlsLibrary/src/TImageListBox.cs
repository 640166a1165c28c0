/*
 * Owner-drawn list box whose items pair text with an image key into an ImageList. Each row shows
 * the matching image, when found, followed by the text. ImageListBoxItem compares by both fields,
 * so equal items match in list lookups.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ralnotec;

namespace ControlsLibrary
{
	public class TImageListBox : ListBox
	{
		[Browsable(true), Category("Data"), Description("Image list")]
		public ImageList Images { get; set; }

		public TImageListBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		public void Add(string Text, string ImageName)
		{
			Items.Add(new ImageListBoxItem(Text, ImageName));
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Rectangle R = e.Bounds;
			// Falls back to 16 by 16 so the text offset is the same without an image list.
			Size ImageSize = Images != null ? Images.ImageSize : new Size(16, 16);
			e.DrawBackground();
			e.DrawFocusRectangle();
			try
			{
				// The cast fails for items of other types or index -1; the empty catch then leaves
				// only background and focus drawn.
				ImageListBoxItem LBI = (ImageListBoxItem)Items[e.Index];
				if (Images != null && Images.Images.ContainsKey(LBI.ImageName))
					e.Graphics.DrawImage(Images.Images[LBI.ImageName], R.Location);
				// Text starts right after the image width, at the row's vertical middle; the sum
				// is halved in integers before the float cast.
				CF.DrawText(e.Graphics, e.Font, LBI.Text, R.Left + ImageSize.Width, (float)((R.Top + R.Bottom) / 2), CF.BlackBrush.Value);
			}
			catch
			{

			}
			base.OnDrawItem(e);
		}
	}

	public class ImageListBoxItem : IEquatable<ImageListBoxItem>
	{
		public string Text { get; set; }
		public string ImageName { get; set; }

		public ImageListBoxItem(string _Text, string _ImageName)
		{
			Text = _Text;
			ImageName = _ImageName;
		}

		public bool Equals(ImageListBoxItem I)
		{
			return I != null && Text == I.Text && ImageName == I.ImageName;
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as ImageListBoxItem);
		}

		public override int GetHashCode()
		{
			// Combines both fields so items equal under Equals hash alike.
			return Text.GetHashCode() ^ ImageName.GetHashCode();
		}

		public override string ToString()
		{
			return Text;
		}
	}
}
