// Stand-in for the Downloader package's DownloadService, which no registry here serves: only the
// members HttpUpdateDownloader calls, downloading for real over HTTP with HttpClient.
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Downloader
{
    /// <summary>
    /// Downloads one file over HTTP, reporting progress as the bytes arrive.
    /// </summary>
    public class DownloadService : IDisposable
    {
        private readonly HttpClient _client = new();

        /// <summary>
        /// Occurs after each block of bytes written to the file.
        /// </summary>
        public event EventHandler<DownloadProgressChangedEventArgs>? DownloadProgressChanged;

        /// <summary>
        /// Occurs once the whole file is written, or the download has failed.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs>? DownloadFileCompleted;

        /// <summary>
        /// Downloads <paramref name="url"/> into <paramref name="fileName"/>, overwriting it.
        /// A failure, such as an error status, does not fault the task: DownloadFileCompleted
        /// reports it in its Error.
        /// </summary>
        public async Task DownloadFileTaskAsync(string url, string fileName)
        {
            try
            {
                using var response = await _client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                response.EnsureSuccessStatusCode();
                long? total = response.Content.Headers.ContentLength;

                using (var source = await response.Content.ReadAsStreamAsync())
                using (var target = new FileStream(fileName, FileMode.Create, FileAccess.Write))
                {
                    var started = DateTime.UtcNow;
                    var buffer = new byte[81920];
                    long received = 0;
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read);
                        received += read;
                        double seconds = Math.Max((DateTime.UtcNow - started).TotalSeconds, 0.001);
                        DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs
                        {
                            ProgressPercentage = total > 0 ? received * 100.0 / total.Value : 0,
                            AverageBytesPerSecondSpeed = received / seconds
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(ex, false, null));
                return;
            }

            DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(null, false, null));
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
