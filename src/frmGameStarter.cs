/*
 * Shows the launcher window where the player picks a server and skin and sets game options, all
 * bound to NemesisAutoUpdaterOptions.Instance. A separate shadow form follows this borderless
 * window around. Choosing a server refills the skin list, and choosing a skin sets its name and
 * preview image. Every close writes the options to XML; Play Now returns OK and Close returns
 * Cancel.
 */
using NemesisAutoUpdater.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NemesisAutoUpdater
{
	public class frmGameStarter : Form
	{
		private frmGameStarterShadow frmGameStarterShadow;

		private IContainer components;

		private BindingSource nemesisAutoUpdaterOptionsBindingSource;

		private WebBrowser wbNemesisBanner;

		private ImageButton btnClose;

		private ImageButton btnMinimize;

		private ImageButton btnPlayNow;

		private ComboBox cmbNemesisServers;

		private ComboBox cmbSkins;

		private ImageCheckbox chkBigItems;

		private ImageCheckbox chkSmallTrees;

		private PictureBox picSkin;

		private ImageCheckbox chkWin8Fix;

		private ImageCheckbox chkRenderer;

		private ImageCheckbox chkDDCompat;

		private ImageCheckbox imageCheckbox1;

		private ImageCheckbox imageCheckbox2;

		public frmGameStarter()
		{
			// The shadow must exist before LocationChanged can fire, because that handler moves it
			// without a null check.
			frmGameStarterShadow = new frmGameStarterShadow();
			frmGameStarterShadow.Show();
			InitializeComponent();
		}

		private void frmGameStarter_Load(object sender, EventArgs e)
		{
			foreach (NemesisServer nemesisServer in NemesisAutoUpdaterConfig.Instance.NemesisServerList)
				this.cmbNemesisServers.Items.Add(nemesisServer.Name);
			// The saved server is selected before the binding source gets the real instance, and
			// that selection fires the handler that fills the skin list.
			this.cmbNemesisServers.SelectedItem = NemesisAutoUpdaterOptions.Instance.NemesisServerName;
			this.nemesisAutoUpdaterOptionsBindingSource.DataSource = NemesisAutoUpdaterOptions.Instance;
			this.chkDDCompat.Visible = false;
			try
			{
				Win32.DEVMODE vDevMode = new Win32.DEVMODE();
				Win32.EnumDisplaySettings(Screen.PrimaryScreen.DeviceName, 0, ref vDevMode);
			}
			catch (Exception)
			{
			}
			if (Screen.AllScreens.Length > 1)
			{
				MessageBox.Show("Using more than 1 monitor can result in low FPS.", "Possible low FPS", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// This runs for every close, including the one that setting DialogResult causes, so Play
		/// Now saves twice.
		/// </summary>
		private void frmGameStarter_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.SaveOptions();
			this.frmGameStarterShadow.Close();
			this.frmGameStarterShadow.Dispose();
		}

		private void frmGameStarter_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			Win32.ReleaseCapture();
			// 161 and 2 are WM_NCLBUTTONDOWN and HTCAPTION, so Windows treats the press as a
			// title-bar drag of the borderless window.
			Win32.SendMessage(this.Handle, 161, 2, 0);
		}

		private void frmGameStarter_LocationChanged(object sender, EventArgs e)
		{
			// The shadow's 1000x640 client area against this form's 960x600 leaves a 20-pixel
			// margin on every side. For example, a form at (100,50) puts the shadow at (80,30).
			this.frmGameStarterShadow.Location = new Point(this.Left - 20, this.Top - 20);
		}

		private void btnMinimize_Click(object sender, EventArgs e)
		{
			base.WindowState = FormWindowState.Minimized;
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		private void cmbNemesisServers_SelectedIndexChanged(object sender, EventArgs e)
		{
			NemesisAutoUpdaterOptions.Instance.NemesisServerName = (string)this.cmbNemesisServers.SelectedItem;
			// The skins are rebuilt from the current server, then the saved skin name is
			// reselected, which fires cmbSkins_SelectedIndexChanged when that name is in the list.
			this.cmbSkins.Items.Clear();
			foreach (NemesisSkin nemesisSkin in NemesisAutoUpdaterOptions.Instance.NemesisServer.NemesisSkinList)
				this.cmbSkins.Items.Add(nemesisSkin.Name);
			this.cmbSkins.SelectedItem = NemesisAutoUpdaterOptions.Instance.NemesisSkinName;
		}

		private void cmbSkins_SelectedIndexChanged(object sender, EventArgs e)
		{
			foreach (NemesisSkin nemesisSkin in NemesisAutoUpdaterOptions.Instance.NemesisServer.NemesisSkinList)
			{
				// Skins are matched by name. If no skin matches, neither the stored name nor the
				// preview changes.
				if (!nemesisSkin.Name.Equals(this.cmbSkins.SelectedItem))
				{
					continue;
				}
				NemesisAutoUpdaterOptions.Instance.NemesisSkinName = nemesisSkin.Name;
				this.picSkin.ImageLocation = nemesisSkin.PreviewURL;
				return;
			}
		}

		private void btnPlayNow_Click(object sender, EventArgs e)
		{
			SaveOptions();
			this.DialogResult = DialogResult.OK;
		}

		private void SaveOptions()
		{
			// The whole options instance overwrites the file in the start folder. Write errors are
			// not caught here.
			using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + "\\" + NemesisAutoUpdaterOptions.FILENAME))
			{
				(new XmlSerializer(typeof(NemesisAutoUpdaterOptions))).Serialize(streamWriter, NemesisAutoUpdaterOptions.Instance);
			}
		}

		private void ForceScaling_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void chkSmallTrees_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void chkDDCompat_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void chkWin8Fix_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void chkRenderer_CheckedChanged(object sender, EventArgs e)
		{
		}

		private void chkBigItems_CheckedChanged(object sender, EventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The binding source's DataSource is only a type here; Load replaces it with the real
		/// options instance.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(frmGameStarter));
			this.wbNemesisBanner = new WebBrowser();
			this.cmbNemesisServers = new ComboBox();
			this.nemesisAutoUpdaterOptionsBindingSource = new BindingSource(this.components);
			this.cmbSkins = new ComboBox();
			this.picSkin = new PictureBox();
			this.chkDDCompat = new ImageCheckbox();
			this.chkWin8Fix = new ImageCheckbox();
			this.chkRenderer = new ImageCheckbox();
			this.chkSmallTrees = new ImageCheckbox();
			this.chkBigItems = new ImageCheckbox();
			this.btnPlayNow = new ImageButton();
			this.btnMinimize = new ImageButton();
			this.btnClose = new ImageButton();
			this.imageCheckbox1 = new ImageCheckbox();
			this.imageCheckbox2 = new ImageCheckbox();
			((ISupportInitialize)this.nemesisAutoUpdaterOptionsBindingSource).BeginInit();
			((ISupportInitialize)this.picSkin).BeginInit();
			base.SuspendLayout();
			this.wbNemesisBanner.IsWebBrowserContextMenuEnabled = false;
			this.wbNemesisBanner.Location = new Point(30, 30);
			this.wbNemesisBanner.MinimumSize = new Size(20, 20);
			this.wbNemesisBanner.Name = "wbNemesisBanner";
			this.wbNemesisBanner.ScriptErrorsSuppressed = true;
			this.wbNemesisBanner.ScrollBarsEnabled = false;
			this.wbNemesisBanner.Size = new Size(450, 250);
			this.wbNemesisBanner.TabIndex = 7;
			this.wbNemesisBanner.TabStop = false;
			this.wbNemesisBanner.Url = new Uri("https://www.gameportal.example/autoupdaterbanner.php", UriKind.Absolute);
			this.wbNemesisBanner.WebBrowserShortcutsEnabled = false;
			this.cmbNemesisServers.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.cmbNemesisServers.DataBindings.Add(new Binding("SelectedItem", this.nemesisAutoUpdaterOptionsBindingSource, "NemesisServerName", true));
			this.cmbNemesisServers.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbNemesisServers.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbNemesisServers.FormattingEnabled = true;
			this.cmbNemesisServers.Location = new Point(630, 320);
			this.cmbNemesisServers.Name = "cmbNemesisServers";
			this.cmbNemesisServers.Size = new Size(300, 32);
			this.cmbNemesisServers.TabIndex = 3;
			this.cmbNemesisServers.SelectedIndexChanged += new EventHandler(this.cmbNemesisServers_SelectedIndexChanged);
			this.nemesisAutoUpdaterOptionsBindingSource.DataSource = typeof(NemesisAutoUpdaterOptions);
			this.cmbSkins.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cmbSkins.DataBindings.Add(new Binding("SelectedItem", this.nemesisAutoUpdaterOptionsBindingSource, "NemesisSkinName", true, DataSourceUpdateMode.OnPropertyChanged));
			this.cmbSkins.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSkins.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.cmbSkins.FormattingEnabled = true;
			this.cmbSkins.Location = new Point(630, 360);
			this.cmbSkins.Name = "cmbSkins";
			this.cmbSkins.Size = new Size(300, 32);
			this.cmbSkins.TabIndex = 4;
			this.cmbSkins.SelectedIndexChanged += new EventHandler(this.cmbSkins_SelectedIndexChanged);
			this.picSkin.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.picSkin.DataBindings.Add(new Binding("ImageLocation", this.nemesisAutoUpdaterOptionsBindingSource, "NemesisSkinPreviewURL", true));
			this.picSkin.InitialImage = Resources.background_shadow;
			this.picSkin.Location = new Point(710, 400);
			this.picSkin.Name = "picSkin";
			this.picSkin.Size = new Size(220, 170);
			this.picSkin.SizeMode = PictureBoxSizeMode.Zoom;
			this.picSkin.TabIndex = 11;
			this.picSkin.TabStop = false;
			// Loading in the background fails under Mono when the preview is set again before the
			// last load ends, as Load does (the selected skin, then the binding).
			this.picSkin.WaitOnLoad = true;
			this.chkDDCompat.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.chkDDCompat.Appearance = Appearance.Button;
			this.chkDDCompat.BackColor = Color.Transparent;
			this.chkDDCompat.CheckedImage = Resources.checkbox_checked;
			this.chkDDCompat.DataBindings.Add(new Binding("Checked", this.nemesisAutoUpdaterOptionsBindingSource, "DDCompat", true, DataSourceUpdateMode.OnPropertyChanged));
			this.chkDDCompat.FlatAppearance.BorderSize = 0;
			this.chkDDCompat.FlatStyle = FlatStyle.Flat;
			this.chkDDCompat.Image = Resources.checkbox;
			this.chkDDCompat.Location = new Point(666, 524);
			this.chkDDCompat.Name = "chkDDCompat";
			this.chkDDCompat.Size = new Size(25, 24);
			this.chkDDCompat.TabIndex = 14;
			this.chkDDCompat.UncheckedImage = Resources.checkbox;
			this.chkDDCompat.UseVisualStyleBackColor = false;
			this.chkDDCompat.CheckedChanged += new EventHandler(this.chkDDCompat_CheckedChanged);
			this.chkWin8Fix.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.chkWin8Fix.Appearance = Appearance.Button;
			this.chkWin8Fix.BackColor = Color.Transparent;
			this.chkWin8Fix.CheckedImage = Resources.checkbox_checked;
			this.chkWin8Fix.DataBindings.Add(new Binding("Checked", this.nemesisAutoUpdaterOptionsBindingSource, "Win8Fix", true, DataSourceUpdateMode.OnPropertyChanged));
			this.chkWin8Fix.FlatAppearance.BorderSize = 0;
			this.chkWin8Fix.FlatStyle = FlatStyle.Flat;
			this.chkWin8Fix.Image = Resources.checkbox;
			this.chkWin8Fix.Location = new Point(666, 483);
			this.chkWin8Fix.Name = "chkWin8Fix";
			this.chkWin8Fix.Size = new Size(25, 25);
			this.chkWin8Fix.TabIndex = 13;
			this.chkWin8Fix.UncheckedImage = Resources.checkbox;
			this.chkWin8Fix.UseVisualStyleBackColor = false;
			this.chkWin8Fix.CheckedChanged += new EventHandler(this.chkWin8Fix_CheckedChanged);
			this.chkRenderer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.chkRenderer.Appearance = Appearance.Button;
			this.chkRenderer.BackColor = Color.Transparent;
			this.chkRenderer.CheckedImage = Resources.checkbox_checked;
			this.chkRenderer.DataBindings.Add(new Binding("Checked", this.nemesisAutoUpdaterOptionsBindingSource, "Renderer", true, DataSourceUpdateMode.OnPropertyChanged));
			this.chkRenderer.FlatAppearance.BorderSize = 0;
			this.chkRenderer.FlatStyle = FlatStyle.Flat;
			this.chkRenderer.Image = Resources.checkbox;
			this.chkRenderer.Location = new Point(666, 560);
			this.chkRenderer.Name = "chkRenderer";
			this.chkRenderer.Size = new Size(25, 25);
			this.chkRenderer.TabIndex = 15;
			this.chkRenderer.UncheckedImage = Resources.checkbox;
			this.chkRenderer.UseVisualStyleBackColor = false;
			this.chkRenderer.CheckedChanged += new EventHandler(this.chkRenderer_CheckedChanged);
			this.chkSmallTrees.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.chkSmallTrees.Appearance = Appearance.Button;
			this.chkSmallTrees.BackColor = Color.Transparent;
			this.chkSmallTrees.CheckedImage = Resources.checkbox_checked;
			this.chkSmallTrees.DataBindings.Add(new Binding("Checked", this.nemesisAutoUpdaterOptionsBindingSource, "SmallTrees", true, DataSourceUpdateMode.OnPropertyChanged));
			this.chkSmallTrees.FlatAppearance.BorderSize = 0;
			this.chkSmallTrees.FlatStyle = FlatStyle.Flat;
			this.chkSmallTrees.Image = Resources.checkbox;
			this.chkSmallTrees.Location = new Point(666, 441);
			this.chkSmallTrees.Name = "chkSmallTrees";
			this.chkSmallTrees.Size = new Size(25, 25);
			this.chkSmallTrees.TabIndex = 6;
			this.chkSmallTrees.UncheckedImage = Resources.checkbox;
			this.chkSmallTrees.UseVisualStyleBackColor = false;
			this.chkSmallTrees.CheckedChanged += new EventHandler(this.chkSmallTrees_CheckedChanged);
			this.chkBigItems.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.chkBigItems.Appearance = Appearance.Button;
			this.chkBigItems.BackColor = Color.Transparent;
			this.chkBigItems.CheckedImage = Resources.checkbox_checked;
			this.chkBigItems.DataBindings.Add(new Binding("Checked", this.nemesisAutoUpdaterOptionsBindingSource, "BigItems", true, DataSourceUpdateMode.OnPropertyChanged));
			this.chkBigItems.FlatAppearance.BorderSize = 0;
			this.chkBigItems.FlatStyle = FlatStyle.Flat;
			this.chkBigItems.Image = Resources.checkbox;
			this.chkBigItems.Location = new Point(666, 400);
			this.chkBigItems.Name = "chkBigItems";
			this.chkBigItems.Size = new Size(25, 25);
			this.chkBigItems.TabIndex = 5;
			this.chkBigItems.UncheckedImage = Resources.checkbox;
			this.chkBigItems.UseVisualStyleBackColor = false;
			this.chkBigItems.CheckedChanged += new EventHandler(this.chkBigItems_CheckedChanged);
			this.btnPlayNow.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnPlayNow.BackColor = Color.Transparent;
			this.btnPlayNow.DefaultImage = Resources.playnow;
			this.btnPlayNow.FlatAppearance.BorderSize = 0;
			this.btnPlayNow.FlatStyle = FlatStyle.Flat;
			this.btnPlayNow.HoverImage = Resources.playnow_highlighted;
			this.btnPlayNow.Image = Resources.playnow;
			this.btnPlayNow.Location = new Point(569, 219);
			this.btnPlayNow.Name = "btnPlayNow";
			this.btnPlayNow.Size = new Size(248, 46);
			this.btnPlayNow.TabIndex = 2;
			this.btnPlayNow.UseVisualStyleBackColor = false;
			this.btnPlayNow.Click += new EventHandler(this.btnPlayNow_Click);
			this.btnMinimize.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnMinimize.BackColor = Color.Transparent;
			this.btnMinimize.DefaultImage = Resources.minimize;
			this.btnMinimize.FlatAppearance.BorderSize = 0;
			this.btnMinimize.FlatStyle = FlatStyle.Flat;
			this.btnMinimize.HoverImage = Resources.minimize_highlighted;
			this.btnMinimize.Image = Resources.minimize;
			this.btnMinimize.Location = new Point(901, 3);
			this.btnMinimize.Name = "btnMinimize";
			this.btnMinimize.Size = new Size(23, 23);
			this.btnMinimize.TabIndex = 0;
			this.btnMinimize.TabStop = false;
			this.btnMinimize.UseVisualStyleBackColor = false;
			this.btnMinimize.Click += new EventHandler(this.btnMinimize_Click);
			this.btnClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnClose.BackColor = Color.Transparent;
			this.btnClose.DefaultImage = Resources.close;
			this.btnClose.FlatAppearance.BorderSize = 0;
			this.btnClose.FlatStyle = FlatStyle.Flat;
			this.btnClose.HoverImage = Resources.close_highlighted;
			this.btnClose.Image = Resources.close;
			this.btnClose.Location = new Point(932, 3);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(23, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.TabStop = false;
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			this.imageCheckbox1.Appearance = Appearance.Button;
			this.imageCheckbox1.BackColor = Color.Transparent;
			this.imageCheckbox1.CheckedImage = null;
			this.imageCheckbox1.FlatStyle = FlatStyle.Flat;
			this.imageCheckbox1.Location = new Point(0, 0);
			this.imageCheckbox1.Name = "imageCheckbox1";
			this.imageCheckbox1.Size = new Size(25, 25);
			this.imageCheckbox1.TabIndex = 1;
			this.imageCheckbox1.UncheckedImage = null;
			this.imageCheckbox1.UseVisualStyleBackColor = false;
			this.imageCheckbox2.Appearance = Appearance.Button;
			this.imageCheckbox2.BackColor = Color.Transparent;
			this.imageCheckbox2.CheckedImage = null;
			this.imageCheckbox2.FlatStyle = FlatStyle.Flat;
			this.imageCheckbox2.Location = new Point(0, 0);
			this.imageCheckbox2.Name = "imageCheckbox2";
			this.imageCheckbox2.Size = new Size(25, 25);
			this.imageCheckbox2.TabIndex = 0;
			this.imageCheckbox2.UncheckedImage = null;
			this.imageCheckbox2.UseVisualStyleBackColor = false;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackgroundImage = Resources.Auto_Updater_2;
			base.BackgroundImageLayout = ImageLayout.None;
			base.ClientSize = new Size(960, 600);
			base.Controls.Add(this.imageCheckbox2);
			base.Controls.Add(this.imageCheckbox1);
			base.Controls.Add(this.picSkin);
			base.Controls.Add(this.chkSmallTrees);
			base.Controls.Add(this.chkBigItems);
			base.Controls.Add(this.cmbSkins);
			base.Controls.Add(this.cmbNemesisServers);
			base.Controls.Add(this.btnPlayNow);
			base.Controls.Add(this.btnMinimize);
			base.Controls.Add(this.btnClose);
			base.Controls.Add(this.wbNemesisBanner);
			base.FormBorderStyle = FormBorderStyle.None;
			base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.Name = "frmGameStarter";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Nemesis Game Starter";
			base.TopMost = true;
			base.FormClosing += new FormClosingEventHandler(this.frmGameStarter_FormClosing);
			base.Load += new EventHandler(this.frmGameStarter_Load);
			base.LocationChanged += new EventHandler(this.frmGameStarter_LocationChanged);
			base.MouseDown += new MouseEventHandler(this.frmGameStarter_MouseDown);
			((ISupportInitialize)this.nemesisAutoUpdaterOptionsBindingSource).EndInit();
			((ISupportInitialize)this.picSkin).EndInit();
			base.ResumeLayout(false);
		}
	}
}
