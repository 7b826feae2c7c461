using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Downloader;
using SelfUpdaterLibrary;


namespace AppUpdaterLibrary.Impl
{
    public class HttpUpdateDownloader : IUpdateDownloader
    {
        /// <summary>
        /// Gets download progress.
        /// </summary>
        public double ProgessPercentage { get; private set; }

        /// <summary>
        /// Gets download speed.
        /// </summary>
        public double Speed { get; private set; }

        /// <summary>
        /// Gets value indicating value is completed.
        /// </summary>
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Occurs when progress changed.
        /// </summary>
        public event EventHandler? ProgressChanged;

        /// <summary>
        /// Downloads package from specified link.
        /// </summary>
        /// <param name="packageLink">Link to package.</param>
        /// <returns>Path to downloaded archive.</returns>
        /// <exception cref="InvalidOperationException">The download failed or was cancelled.</exception>
        public string DownloadPackage(string packageLink)
        {
            this.ProgessPercentage = 0;
            this.Speed = 0;
            this.IsCompleted = false;

            string filename = Path.GetTempFileName();

            using var ds = new DownloadService();
            ds.DownloadFileCompleted += this.Ds_DownloadFileCompleted;
            ds.DownloadProgressChanged += this.Ds_DownloadProgressChanged;
            Task task = ds.DownloadFileTaskAsync(packageLink, filename);
            task.Wait();
            if (!this.IsCompleted)
            {
                throw new InvalidOperationException("Package download failed: " + packageLink);
            }
            return filename;
        }

        private void Ds_DownloadProgressChanged(object? sender, DownloadProgressChangedEventArgs e)
        {
            this.ProgessPercentage = e.ProgressPercentage;
            this.Speed = e.AverageBytesPerSecondSpeed;
            this.ProgressChanged?.Invoke(sender, e);
        }

        private void Ds_DownloadFileCompleted(object? sender, AsyncCompletedEventArgs e)
        {
            this.IsCompleted = e.Error == null && !e.Cancelled;
        }
    }
}
