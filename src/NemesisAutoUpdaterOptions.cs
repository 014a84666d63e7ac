/*
 * Holds the player's choices as a lazily loaded singleton, with defaults when the options file is
 * absent. It maps the saved names onto entries of the config's server and skin lists.
 */
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace NemesisAutoUpdater
{
	// The player's choices, written by frmGameStarter.SaveOptions and read back from the same file.
	public class NemesisAutoUpdaterOptions
	{
		public const string FILENAME = "NemesisAutoUpdaterOptions.xml";

		private static NemesisAutoUpdaterOptions instance;

		public static NemesisAutoUpdaterOptions Instance
		{
			get
			{
				if (instance == null)
				{
					string path = Application.StartupPath + "\\" + FILENAME;
					// With no file yet, every flag is false and both names are null.
					if (!File.Exists(path))
					{
						instance = new NemesisAutoUpdaterOptions();
					}
					else
					{
						using (StreamReader streamReader = new StreamReader(path))
						{
							instance = (NemesisAutoUpdaterOptions)(new XmlSerializer(typeof(NemesisAutoUpdaterOptions))).Deserialize(streamReader);
						}
					}
				}
				return instance;
			}
		}

		public string NemesisServerName { get; set; }

		public string NemesisSkinName { get; set; }

		public bool BigItems { get; set; }

		public bool SmallTrees { get; set; }

		public bool Win8Fix { get; set; }

		public bool Renderer { get; set; }

		public bool DDCompat { get; set; }

		/// <summary>
		/// Names must match exactly, case included, and a name no longer in the config gives null.
		/// This property and the next have no setter, so XmlSerializer never writes them to the
		/// file.
		/// </summary>
		public NemesisServer NemesisServer => NemesisAutoUpdaterConfig.Instance.NemesisServerList.Find(s => s.Name == this.NemesisServerName);

		public string NemesisSkinPreviewURL => this.NemesisServer?.NemesisSkinList.Find(s => s.Name == this.NemesisSkinName)?.PreviewURL;
	}
}
