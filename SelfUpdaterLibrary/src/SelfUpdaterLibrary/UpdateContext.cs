namespace SelfUpdaterLibrary
{
    /// <summary>
    /// Contains information required for self update.
    /// </summary>
    public class UpdateContext
    {
        /// <summary>
        /// Gets the link to the archive.
        /// </summary>
        public string ArchiveUrl { get; }

        /// <summary>
        /// Gets the full path of the file to open after updating.
        /// </summary>
        public string ExecutabeFilePath { get; }

        /// <summary>
        /// Gets or sets the path of the directory for unpacking the archive.
        /// </summary>
        public string TargetDirectory { get; set; }

        /// <summary>
        /// Gets or sets value indicating value must be reloaded after update.
        /// </summary>
        public bool Reload { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateContext"/> class.
        /// </summary>
        /// <param name="archiveUrl">Link to the archive.</param>
        /// <param name="executabeFilePath">Full path of the executable file.</param>
        /// <param name="targetDirectory">Path of the directory for unpacking the archive.</param>
        /// <param name="shutdownAfterUnpack">Value indicating need to reload app after update.</param>
        public UpdateContext(string archiveUrl, string executabeFilePath, string targetDirectory, bool shutdownAfterUnpack)
        {
            // Arguments are stored as given, without null or empty checks; ArchiveUrl and
            // ExecutabeFilePath cannot change after construction.
            ArchiveUrl = archiveUrl;
            ExecutabeFilePath = executabeFilePath;
            // TargetDirectory keeps this initial value until a caller assigns a new one.
            TargetDirectory = targetDirectory;
            // The shutdownAfterUnpack argument is stored as Reload, so passing true marks the app
            // to be reloaded after the update.
            Reload = shutdownAfterUnpack;
        }
    }
}
