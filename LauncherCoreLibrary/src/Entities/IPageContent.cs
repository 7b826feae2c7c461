namespace LauncherCoreLibrary.Entities
{
    /// <summary>
    /// One page of a game's contents: a screenshot or a video.
    /// </summary>
    public interface IPageContent
    {
        /// <summary>
        /// Gets the absolute URI of the image or video.
        /// </summary>
        string Uri { get; }

        /// <summary>
        /// Gets the kind of content: "Screenshot" or "Video".
        /// </summary>
        string Type { get; }
    }
}
