/*
 * Shows the shadow bitmap in a layered, borderless window that stays out of the taskbar and uses
 * per-pixel alpha. frmGameStarter creates this form, keeps it behind itself and disposes it.
 */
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
			this.SetBitmap(Resources.background_shadow, 255);
		}

		/// <summary>
		/// Selects the bitmap into a memory DC and passes it to UpdateLayeredWindow at the window's
		/// current position. The opacity value scales every pixel's own alpha, and 255 leaves it
		/// unchanged.
		/// </summary>
		private void SetBitmap(Bitmap bitmap, byte opacity)
		{
			if (bitmap.PixelFormat != PixelFormat.Format32bppArgb)
			{
				throw new ApplicationException("The bitmap must be 32ppp with alpha-channel.");
			}
			IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
			IntPtr memoryDc = Win32.CreateCompatibleDC(screenDc);
			IntPtr hBitmap = IntPtr.Zero;
			IntPtr oldBitmap = IntPtr.Zero;
			try
			{
				hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
				oldBitmap = Win32.SelectObject(memoryDc, hBitmap);
				Win32.Size size = new Win32.Size(bitmap.Width, bitmap.Height);
				Win32.Point windowPosition = new Win32.Point(this.Left, this.Top);
				Win32.Point sourcePosition = new Win32.Point(0, 0);
				var blend = new Win32.BLENDFUNCTION();
				blend.BlendOp = 0;
				blend.BlendFlags = 0;
				blend.SourceConstantAlpha = opacity;
				// 1 is AC_SRC_ALPHA and the final 2 is ULW_ALPHA, so the bitmap's alpha channel
				// decides transparency.
				blend.AlphaFormat = 1;
				Win32.UpdateLayeredWindow(base.Handle, screenDc, ref windowPosition, ref size, memoryDc, ref sourcePosition, 0, ref blend, 2);
			}
			finally
			{
				Win32.ReleaseDC(IntPtr.Zero, screenDc);
				if (hBitmap != IntPtr.Zero)
				{
					// The previous bitmap is selected back first, because GDI cannot delete a
					// bitmap that is still selected into a DC.
					Win32.SelectObject(memoryDc, oldBitmap);
					Win32.DeleteObject(hBitmap);
				}
				Win32.DeleteDC(memoryDc);
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				// 524288 is WS_EX_LAYERED, which UpdateLayeredWindow requires.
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
