namespace SelfUpdaterLibrary
{
    /// <summary>
    /// Base interface for all cases of updating the application.
    /// </summary>
    public interface IUpdater
    {
        /// <summary>
        /// Gets value indicating value has new version.
        /// </summary>
        /// <returns></returns>
        bool HasUpdate();

        /// <summary>
        /// Tries to install update.
        /// </summary>
        /// <returns>Result of install</returns>
        bool TryUpdate();
    }
}
