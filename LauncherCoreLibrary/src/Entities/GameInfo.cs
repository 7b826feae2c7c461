using System.Collections.Generic;

namespace LauncherCoreLibrary.Entities
{
    /// <summary>
    /// A game that the launcher lists.
    /// </summary>
    public class GameInfo
    {
        /// <summary>
        /// Gets or sets the game's title.
        /// </summary>
        public string Title { get; set; } = "";

        /// <summary>
        /// Gets or sets the game's screenshots and videos.
        /// </summary>
        public List<IPageContent> Contents { get; set; } = new();
    }
}
