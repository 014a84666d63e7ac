/*
 * Drives the real game starter end to end. Each test clears the saved options, runs Program.Main
 * with a timer that acts inside the dialog's modal loop, then checks controls, the options file or
 * window-manager state. The tests share that file, the static singletons and
 * Application.OpenForms, hence no parallel runs. The config beside the build lists Europe with
 * Classic and Dark, then America with Classic and Light.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using NemesisAutoUpdater;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game starter through Program.Main, as the README starts it, from the folder
// the program is built into, and plays one job on it.
public class GameStarterTests
{
	/// <summary>
	/// This is the very file the program reads and writes, since both use Application.StartupPath.
	/// </summary>
	private static readonly string OptionsPath = Path.Combine(Application.StartupPath, NemesisAutoUpdaterOptions.FILENAME);

	private readonly List<string> messageBoxes = new List<string>();

	/// <summary>
	/// Every test begins with no options file and no cached options, so defaults apply unless it
	/// saves some; File.Delete does not throw when the file is already gone.
	/// </summary>
	public GameStarterTests()
	{
		File.Delete(OptionsPath);
		ForgetOptions();
	}

	/// <summary>
	/// Gives the window, message and wParam last sent, which the drag test reads after each press.
	/// </summary>
	[DllImport("user32.dll")]
	private static extern void StubLastMessage(out IntPtr hWnd, out int msg, out int wParam);

	// What a new process would do: read the options again from the file.
	private static void ForgetOptions()
	{
		// Clears the private static field by its name, so renaming that field breaks every test
		// that reloads options.
		typeof(NemesisAutoUpdaterOptions).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	private static void SaveOptions(string server, string skin)
	{
		using (StreamWriter streamWriter = new StreamWriter(OptionsPath))
		{
			// Only the two names are set, every flag is written as false, and a null skin name is
			// left out of the XML.
			new XmlSerializer(typeof(NemesisAutoUpdaterOptions)).Serialize(streamWriter, new NemesisAutoUpdaterOptions { NemesisServerName = server, NemesisSkinName = skin });
		}
	}

	// Runs Program.Main and, once the window is up, act inside its message loop; a message box is
	// noted and answered. The window is closed afterwards unless act closed it. The timer keeps
	// ticking until the program returns, so the loop wakes up to see that it is closed.
	private frmGameStarter Start(Action<frmGameStarter> act)
	{
		// Captured by the timer lambda; it stays null until the dialog first appears in
		// Application.OpenForms.
		frmGameStarter form = null;
		Exception failure = null;
		using (Timer timer = new Timer { Interval = 50 })
		{
			timer.Tick += (sender, e) =>
			{
				// Any open form other than the starter and its shadow counts as a message box. It
				// is handled before act, so act never runs while a box is up.
				Form messageBox = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is frmGameStarter) && !(f is frmGameStarterShadow));
				if (messageBox != null)
				{
					this.messageBoxes.Add(messageBox.Text);
					messageBox.Close();
					return;
				}
				// Runs act exactly once. Ticks before the dialog appears find nothing, and later
				// ticks return because form is already set.
				if (form != null || (form = Application.OpenForms.OfType<frmGameStarter>().FirstOrDefault()) == null)
					return;
				// Exceptions are held rather than thrown inside the message loop. They are
				// rethrown after Program.Main returns, with the assertion's original stack kept by
				// ExceptionDispatchInfo.
				try
				{
					act(form);
				}
				catch (Exception exception)
				{
					failure = exception;
				}
				// Setting DialogResult closes a modal form, so a test whose act leaves the window
				// open still ends; a result act already caused is kept.
				if (form.DialogResult == DialogResult.None)
					form.DialogResult = DialogResult.Cancel;
			};
			timer.Start();
			// Blocks in ShowDialog until the window closes, and that modal loop serves the timer's
			// ticks.
			Program.Main();
		}
		// ShowDialog does not dispose a closed form, so it is disposed here; its DialogResult
		// stays readable for the caller.
		form?.Dispose();
		if (failure != null)
			ExceptionDispatchInfo.Capture(failure).Throw();
		return form;
	}

	// For what the window manager does in its own time.
	private static void WaitFor(Func<bool> condition)
	{
		// Returns silently when five seconds pass, so callers assert afterwards.
		for (DateTime until = DateTime.Now.AddSeconds(5); !condition() && DateTime.Now < until;)
			Application.DoEvents();
	}

	private static T Find<T>(Form form, string name) where T : Control
	{
		// Searches nested controls too; Single fails when the name is missing or appears twice.
		return (T)form.Controls.Find(name, true).Single();
	}

	private static void Raise(Control control, string method, EventArgs e)
	{
		// Calls a protected handler by reflection, as if the window had received the event; any
		// exception inside comes back wrapped in TargetInvocationException.
		typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
	}

	[Fact]
	public void Start_OpensBorderlessWindowWithItsControlsAndShadowBehind()
	{
		Start(form =>
		{
			Assert.Equal(FormBorderStyle.None, form.FormBorderStyle);
			Assert.NotNull(form.BackgroundImage);
			// Controls[name] searches direct children only and gives null for a missing name,
			// which fails here with a NullReferenceException.
			foreach (string name in new[] { "btnPlayNow", "btnMinimize", "btnClose", "cmbNemesisServers", "cmbSkins", "picSkin", "chkBigItems", "chkSmallTrees" })
				Assert.True(form.Controls[name].Visible, name);
			frmGameStarterShadow shadow = Application.OpenForms.OfType<frmGameStarterShadow>().Single();
			Assert.True(shadow.Visible);
		});
	}

	[Fact]
	public void Start_ListsConfigServersAndSelectsSavedOne()
	{
		SaveOptions("America", null);
		Start(form =>
		{
			ComboBox servers = Find<ComboBox>(form, "cmbNemesisServers");
			// Items keep the config's order, Europe then America, whatever is saved.
			Assert.Equal(new object[] { "Europe", "America" }, servers.Items.Cast<object>());
			Assert.Equal("America", servers.SelectedItem);
		});
	}

	[Fact]
	public void Start_WithSavedServerNoLongerInConfig_SelectsNothing()
	{
		SaveOptions("Gone", "Classic");
		Start(form =>
		{
			// A saved server missing from the config resolves to null, so neither list gets a
			// selection and no skins are listed.
			Assert.Equal(-1, Find<ComboBox>(form, "cmbNemesisServers").SelectedIndex);
			Assert.Empty(Find<ComboBox>(form, "cmbSkins").Items);
		});
	}

	[Fact]
	public void ChoosingServer_ListsItsSkinsWithSavedSkinSelectedWhereItHasOne()
	{
		SaveOptions("Europe", "Dark");
		Start(form =>
		{
			ComboBox servers = Find<ComboBox>(form, "cmbNemesisServers");
			ComboBox skins = Find<ComboBox>(form, "cmbSkins");
			// America has no Dark skin, so nothing is selected, yet choosing Europe again still
			// brings Dark back.
			servers.SelectedItem = "America";
			Assert.Equal(new object[] { "Classic", "Light" }, skins.Items.Cast<object>());
			Assert.Null(skins.SelectedItem);
			servers.SelectedItem = "Europe";
			Assert.Equal(new object[] { "Classic", "Dark" }, skins.Items.Cast<object>());
			Assert.Equal("Dark", skins.SelectedItem);
		});
	}

	[Fact]
	public void ChoosingSkin_ShowsItsPreview()
	{
		SaveOptions("Europe", "Classic");
		Start(form =>
		{
			Find<ComboBox>(form, "cmbSkins").SelectedItem = "Dark";
			PictureBox preview = Find<PictureBox>(form, "picSkin");
			// The 220 by 170 image shows the preview was loaded by the time SelectedItem returned,
			// not only pointed at.
			Assert.Equal("Previews/dark.png", preview.ImageLocation);
			Assert.Equal(new Size(220, 170), preview.Image.Size);
		});
	}

	[Fact]
	public void TickingOption_SwapsImageAndSetsOption()
	{
		Start(form =>
		{
			foreach (string name in new[] { "BigItems", "SmallTrees" })
			{
				// Control and option names come from one word, so chkBigItems must map to BigItems
				// and chkSmallTrees to SmallTrees.
				ImageCheckbox checkbox = Find<ImageCheckbox>(form, "chk" + name);
				PropertyInfo option = typeof(NemesisAutoUpdaterOptions).GetProperty(name);
				checkbox.Checked = true;
				Assert.Same(checkbox.CheckedImage, checkbox.Image);
				// The option changes in the shared singleton at once, without a save.
				Assert.True((bool)option.GetValue(NemesisAutoUpdaterOptions.Instance), name);
				checkbox.Checked = false;
				Assert.Same(checkbox.UncheckedImage, checkbox.Image);
				Assert.False((bool)option.GetValue(NemesisAutoUpdaterOptions.Instance), name);
			}
		});
	}

	[Fact]
	public void Buttons_ShowHighlightedImageUnderPointer()
	{
		Start(form =>
		{
			foreach (string name in new[] { "btnPlayNow", "btnMinimize", "btnClose" })
			{
				ImageButton button = Find<ImageButton>(form, name);
				Raise(button, "OnMouseEnter", EventArgs.Empty);
				Assert.Same(button.HoverImage, button.Image);
				Raise(button, "OnMouseLeave", EventArgs.Empty);
				Assert.Same(button.DefaultImage, button.Image);
			}
		});
	}

	[Fact]
	public void PlayNow_SavesOptionsBesideProgramAndClosesWithOK()
	{
		frmGameStarter started = Start(form =>
		{
			Find<ComboBox>(form, "cmbNemesisServers").SelectedItem = "America";
			Find<ImageCheckbox>(form, "chkBigItems").Checked = true;
			Find<ImageButton>(form, "btnPlayNow").PerformClick();
		});
		Assert.Equal(DialogResult.OK, started.DialogResult);
		// Dropping the cached options forces a read from disk, which shows Play Now wrote the
		// file.
		ForgetOptions();
		NemesisAutoUpdaterOptions saved = NemesisAutoUpdaterOptions.Instance;
		Assert.Equal("America", saved.NemesisServerName);
		Assert.True(saved.BigItems);
	}

	[Fact]
	public void Close_SavesOptionsAndClosesShadow()
	{
		frmGameStarterShadow shadow = null;
		frmGameStarter started = Start(form =>
		{
			// Taken inside act, because the shadow leaves Application.OpenForms once it closes.
			shadow = Application.OpenForms.OfType<frmGameStarterShadow>().Single();
			Find<ImageCheckbox>(form, "chkSmallTrees").Checked = true;
			Find<ImageButton>(form, "btnClose").PerformClick();
		});
		Assert.Equal(DialogResult.Cancel, started.DialogResult);
		Assert.True(shadow.IsDisposed);
		ForgetOptions();
		Assert.True(NemesisAutoUpdaterOptions.Instance.SmallTrees);
	}

	// Mono reads a window as minimised only from the hint that a window manager sets (which none
	// here does for a dialog), so the state that the window manager keeps is asked of the X server.
	private static string WindowManagerState(Form form)
	{
		// Finds the window by its title; the output names WM_STATE as Normal or Iconic.
		ProcessStartInfo xprop = new ProcessStartInfo("xprop", "-name \"" + form.Text + "\" WM_STATE") { UseShellExecute = false, RedirectStandardOutput = true };
		using (Process process = Process.Start(xprop))
		{
			return process.StandardOutput.ReadToEnd();
		}
	}

	[Fact]
	public void Minimize_MinimizesWindow()
	{
		Start(form =>
		{
			// Waits until the window is shown as Normal, so the click does not come before the
			// window manager knows the window.
			WaitFor(() => WindowManagerState(form).Contains("Normal"));
			Find<ImageButton>(form, "btnMinimize").PerformClick();
			WaitFor(() => WindowManagerState(form).Contains("Iconic"));
			Assert.Contains("Iconic", WindowManagerState(form));
		});
	}

	[Fact]
	public void LeftPressOnBackground_StartsTitleBarDrag_AndShadowFollowsMoves()
	{
		Start(form =>
		{
			// A right press must send nothing to the form.
			Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 100, 100, 0));
			StubLastMessage(out IntPtr hWnd, out int msg, out int wParam);
			Assert.NotEqual(form.Handle, hWnd);
			Raise(form, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
			StubLastMessage(out hWnd, out msg, out wParam);
			Assert.Equal(form.Handle, hWnd);
			// 161 with wParam 2 is what a left press is expected to send to the form to begin the
			// drag.
			Assert.Equal(161, msg);
			Assert.Equal(2, wParam);
			// The shadow keeps 20 pixels up and left of the form, so moving the form to (100, 120)
			// puts the shadow at (80, 100).
			form.Location = new Point(100, 120);
			Assert.Equal(new Point(80, 100), Application.OpenForms.OfType<frmGameStarterShadow>().Single().Location);
		});
	}

	[Fact]
	public void NextStart_ShowsSavedServerSkinAndOptions()
	{
		Start(form =>
		{
			Find<ComboBox>(form, "cmbNemesisServers").SelectedItem = "America";
			Find<ComboBox>(form, "cmbSkins").SelectedItem = "Light";
			Find<ImageCheckbox>(form, "chkBigItems").Checked = true;
			Find<ImageButton>(form, "btnPlayNow").PerformClick();
		});
		// Between the two runs only the file carries the choices, as across a restart.
		ForgetOptions();
		Start(form =>
		{
			Assert.Equal("America", Find<ComboBox>(form, "cmbNemesisServers").SelectedItem);
			Assert.Equal("Light", Find<ComboBox>(form, "cmbSkins").SelectedItem);
			Assert.Equal("Previews/light.png", Find<PictureBox>(form, "picSkin").ImageLocation);
			ImageCheckbox bigItems = Find<ImageCheckbox>(form, "chkBigItems");
			Assert.True(bigItems.Checked);
			// A Checked state restored from the file must also show the checked image.
			Assert.Same(bigItems.CheckedImage, bigItems.Image);
			Assert.False(Find<ImageCheckbox>(form, "chkSmallTrees").Checked);
		});
	}

	[Fact]
	public void MoreThanOneScreen_WarnsOfLowFps()
	{
		// Fails at once with this message on a single-screen display.
		Assert.True(Screen.AllScreens.Length > 1, "the tests run on a display with two screens");
		// The empty act lets Start close the window at once, while the timer answers the warning
		// box and records its title.
		Start(form => { });
		Assert.Equal(new[] { "Possible low FPS" }, this.messageBoxes);
	}
}
