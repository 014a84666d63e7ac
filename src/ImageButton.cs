using System;
using System.Drawing;
using System.Windows.Forms;

namespace NemesisAutoUpdater
{
	// A button that shows HoverImage while the pointer is over it and DefaultImage otherwise.
	public class ImageButton : Button
	{
		public Image DefaultImage { get; set; }

		public Image HoverImage { get; set; }

		protected override void OnMouseEnter(EventArgs e)
		{
			base.Image = this.HoverImage;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.Image = this.DefaultImage;
			base.OnMouseLeave(e);
		}
	}
}
