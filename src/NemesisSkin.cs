/*
 * A skin's name and the location of its preview image.
 */
namespace NemesisAutoUpdater
{
	public class NemesisSkin
	{
		public string Name { get; set; }

		public string PreviewURL { get; set; }
	}
}
