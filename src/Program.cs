/*
 * Shows the game starter as a modal dialog, and the process ends when it closes.
 */
using System;

namespace NemesisAutoUpdater
{
	internal static class Program
	{
		[STAThread]
		internal static void Main()
		{
			new frmGameStarter().ShowDialog();
		}
	}
}
