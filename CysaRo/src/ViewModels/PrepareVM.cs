using System;
using System.Threading.Tasks;
using PriveFen;
using Prism.Mvvm;

namespace CysaRo.ViewModels
{
    /// <summary>
    /// Imports the games already installed on the machine before the launcher is shown.
    /// </summary>
    public class PrepareVM : BindableBase
    {
        public PrepareVM(AldezoGamesImporter importer)
        {
            Importer = importer;
            Importer.Completed += (s, e) => Completed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Gets the importer, whose CurrentGameProcessing the view shows.
        /// </summary>
        public AldezoGamesImporter Importer { get; }

        /// <summary>
        /// Occurs, on a worker thread, when the importer has completed.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Starts the import off the UI thread.
        /// </summary>
        public void Start()
        {
            Task.Run(Importer.ImportExistGames);
        }
    }
}
