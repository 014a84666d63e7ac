/*
 * One config entry: a server name and the skins offered for it, in file order.
 */
using System.Collections.Generic;

namespace NemesisAutoUpdater
{
	public class NemesisServer
	{
		public string Name { get; set; }

		public List<NemesisSkin> NemesisSkinList { get; set; } = new List<NemesisSkin>();
	}
}
