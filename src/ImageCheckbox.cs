using System;
using System.Drawing;
using System.Windows.Forms;

namespace NemesisAutoUpdater
{
	// A check box that shows CheckedImage or UncheckedImage, whichever matches Checked.
	public class ImageCheckbox : CheckBox
	{
		public Image CheckedImage { get; set; }

		public Image UncheckedImage { get; set; }

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.Image = base.Checked ? this.CheckedImage : this.UncheckedImage;
			base.OnCheckedChanged(e);
		}
	}
}
