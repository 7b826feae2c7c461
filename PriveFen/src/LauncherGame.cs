/*
 * Pairs a source folder name with the name of the game's target folder.
 */
namespace PriveFen
{
    public class LauncherGame
	{
		public LauncherGame(string folderName, string unicName)
		{
			FolderName = folderName;
			UnicName = unicName;
		}

		public string FolderName { get; init; }
		public string UnicName { get; init; }
	}
}
