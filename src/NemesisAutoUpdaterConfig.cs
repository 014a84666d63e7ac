/*
 * Loads the server list once per process from NemesisAutoUpdaterConfig.xml in the program's
 * folder. The options class resolves saved server and skin names against it.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NemesisAutoUpdater
{
	// The servers and their skins, read from NemesisAutoUpdaterConfig.xml beside the executable.
	public class NemesisAutoUpdaterConfig
	{
		private static NemesisAutoUpdaterConfig instance;

		public static NemesisAutoUpdaterConfig Instance
		{
			get
			{
				if (instance == null)
				{
					// If the file is missing or malformed, this throws on first access and
					// instance stays null, so the next access tries again.
					using (StreamReader streamReader = new StreamReader(Application.StartupPath + "\\NemesisAutoUpdaterConfig.xml"))
					{
						instance = (NemesisAutoUpdaterConfig)(new XmlSerializer(typeof(NemesisAutoUpdaterConfig))).Deserialize(streamReader);
					}
				}
				return instance;
			}
		}

		public List<NemesisServer> NemesisServerList { get; set; } = new List<NemesisServer>();
	}
}
