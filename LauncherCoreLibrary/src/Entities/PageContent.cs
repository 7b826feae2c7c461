namespace LauncherCoreLibrary.Entities
{
    /// <summary>
    /// A screenshot or video read from the launcher's configuration.
    /// </summary>
    public class PageContent : IPageContent
    {
        /// <inheritdoc />
        public string Uri { get; set; } = "";

        /// <inheritdoc />
        public string Type { get; set; } = "";
    }
}
