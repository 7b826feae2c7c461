using Prism.Mvvm;

namespace CysaRo.ViewModels.MainVMs
{
    /// <summary>
    /// The games being downloaded.
    /// </summary>
    public class DownloadsVM : BindableBase
    {
        /// <summary>
        /// Always false: no part of the launcher downloads games yet, so LauncherVM goes back to
        /// the games whenever this view is selected.
        /// </summary>
        public bool HasDownloads => false;
    }
}
