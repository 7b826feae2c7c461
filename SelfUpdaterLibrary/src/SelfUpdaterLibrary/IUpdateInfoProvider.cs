using System;

namespace SelfUpdaterLibrary
{
    /// <summary>
    /// Provides information about updates.
    /// </summary>
    public interface IUpdateInfoProvider
    {
        /// <summary>
        /// Gets available version.
        /// </summary>
        Version Version { get; }

        /// <summary>
        /// Gets link for replace to new version.
        /// </summary>
        string PackageLink { get; }

        /// <summary>
        /// Gets file name of app executable file.
        /// </summary>
        string ExeFileName { get; }

        /// <summary>
        /// Gets changes log page link.
        /// </summary>
        string ChangeLogLink { get; }
    }
}
