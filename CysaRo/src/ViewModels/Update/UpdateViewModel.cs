using Prism.Mvvm;
using SelfUpdaterLibrary;

namespace CysaRo.ViewModels.Update
{
    /// <summary>
    /// The launcher update's download progress.
    /// </summary>
    public class UpdateViewModel : BindableBase
    {
        private readonly IUpdateDownloader _downloader;

        public UpdateViewModel(IUpdateDownloader downloader)
        {
            _downloader = downloader;
            _downloader.ProgressChanged += (s, e) =>
            {
                RaisePropertyChanged(nameof(Progress));
                RaisePropertyChanged(nameof(Speed));
            };
        }

        /// <summary>
        /// Gets the share downloaded, from 0 to 100.
        /// </summary>
        public double Progress => _downloader.ProgessPercentage;

        /// <summary>
        /// Gets the download speed in bytes per second.
        /// </summary>
        public double Speed => _downloader.Speed;
    }
}
