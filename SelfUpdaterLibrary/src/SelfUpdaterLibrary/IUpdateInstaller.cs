namespace SelfUpdaterLibrary
{
    /// <summary>
    /// Replace application files to updated version.
    /// </summary>
    public interface IUpdateInstaller
    {
        /// <summary>
        /// Updates application content from temporary archive in temp app root and replaces out of date files.
        /// </summary>
        /// <param name="packagePath">Path of update archive.</param>
        /// <param name="targetDirectory">Path of directory where application is installed.</param>
        /// <exception cref="System.IO.FileNotFoundException">Archive file not found.</exception>
        void InstallUpdate(string packagePath, string targetDirectory);
    }
}
