using System;

namespace SelfUpdaterLibrary
{
    /// <summary>
    /// Downloads update package in temporary archive.
    /// </summary>
    public interface IUpdateDownloader
    {
        /// <summary>
        /// Gets estimated downloading progress.
        /// </summary>
        double ProgessPercentage { get; }

        /// <summary>
        /// Gets estimated downloading speed.
        /// </summary>
        double Speed { get; }

        /// <summary>
        /// Gets value indicating value is downloader completed in download.
        /// </summary>
        bool IsCompleted { get; }

        /// <summary>
        /// Occurs when state of download changed.
        /// </summary>
        event EventHandler? ProgressChanged;

        /// <summary>
        /// Downloads update package in temporary archive.
        /// </summary>
        /// <param name="packageLink">Link for download package.</param>
        /// <returns>Path to downloaded archive.</returns>
        string DownloadPackage(string packageLink);
    }
}
