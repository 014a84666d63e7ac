using System.Drawing;
using System.Resources;

namespace NemesisAutoUpdater.Properties
{
	// Strongly typed access to the bitmaps of Resources.resx.
	internal static class Resources
	{
		private static readonly ResourceManager resourceManager = new ResourceManager("NemesisAutoUpdater.Properties.Resources", typeof(Resources).Assembly);

		internal static Bitmap Auto_Updater_2 => (Bitmap)resourceManager.GetObject("Auto_Updater_2");

		internal static Bitmap background_shadow => (Bitmap)resourceManager.GetObject("background_shadow");

		internal static Bitmap checkbox => (Bitmap)resourceManager.GetObject("checkbox");

		internal static Bitmap checkbox_checked => (Bitmap)resourceManager.GetObject("checkbox_checked");

		internal static Bitmap close => (Bitmap)resourceManager.GetObject("close");

		internal static Bitmap close_highlighted => (Bitmap)resourceManager.GetObject("close_highlighted");

		internal static Bitmap minimize => (Bitmap)resourceManager.GetObject("minimize");

		internal static Bitmap minimize_highlighted => (Bitmap)resourceManager.GetObject("minimize_highlighted");

		internal static Bitmap playnow => (Bitmap)resourceManager.GetObject("playnow");

		internal static Bitmap playnow_highlighted => (Bitmap)resourceManager.GetObject("playnow_highlighted");
	}
}
