using NemesisAutoUpdater.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace NemesisAutoUpdater
{
	public class frmGameStarterShadow : Form
	{
		private IContainer components;

		public frmGameStarterShadow()
		{
			this.InitializeComponent();
			// An opacity of 255 leaves each pixel's own alpha as the only transparency.
			this.SetBitmap(Resources.background_shadow, 255);
		}

		private void SetBitmap(Bitmap bitmap, byte opacity)
		{
			// UpdateLayeredWindow with per-pixel alpha needs premultiplied 32-bit ARGB. Other
			// formats would lose the soft shadow edge.
			if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
			{
				throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");
			}
			IntPtr dC = Win32.GetDC(IntPtr.Zero);
			IntPtr intPtr = Win32.CreateCompatibleDC(dC);
			IntPtr zero = IntPtr.Zero;
			IntPtr zero1 = IntPtr.Zero;
			try
			{
				zero = bitmap.GetHbitmap(Color.FromArgb(0));
				zero1 = Win32.SelectObject(intPtr, zero);
				Win32.Size size = new Win32.Size(bitmap.Width, bitmap.Height);
				Win32.Point point = new Win32.Point(this.Left, this.Top);
				Win32.Point point2 = new Win32.Point(0, 0);
				var blend = new Win32.BLENDFUNCTION();
				blend.BlendOp = 0;
				blend.BlendFlags = 0;
				blend.SourceConstantAlpha = opacity;
				blend.AlphaFormat = 1;
				Win32.UpdateLayeredWindow(base.Handle, dC, ref point, ref size, intPtr, ref point2, 0, ref blend, 2);
			}
			finally
			{
				Win32.ReleaseDC(IntPtr.Zero, dC);
				if (zero != IntPtr.Zero)
				{
					// The previous object is selected back before deleting, because a bitmap still
					// selected into a DC must not be deleted.
					Win32.SelectObject(intPtr, zero1);
					Win32.DeleteObject(zero);
				}
				Win32.DeleteDC(intPtr);
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// 524288 is WS_EX_LAYERED. Without it UpdateLayeredWindow fails and the shadow is
				// not drawn.
				createParams.ExStyle = createParams.ExStyle | 524288;
				return createParams;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			base.SuspendLayout();
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = Resources.background_shadow;
			base.BackgroundImageLayout = ImageLayout.None;
			base.ClientSize = new Size(1000, 640);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Name = "frmGameStarterShadow";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			base.TopMost = true;
			base.ResumeLayout(false);
		}
	}
}
