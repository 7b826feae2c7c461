// Stand-in for the Downloader package's progress arguments: only the members HttpUpdateDownloader reads.
using System;

namespace Downloader
{
    /// <summary>
    /// Progress of a running download.
    /// </summary>
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the share of the file received so far, from 0 to 100.
        /// </summary>
        public double ProgressPercentage { get; init; }

        /// <summary>
        /// Gets the bytes received per second since the download started.
        /// </summary>
        public double AverageBytesPerSecondSpeed { get; init; }
    }
}
