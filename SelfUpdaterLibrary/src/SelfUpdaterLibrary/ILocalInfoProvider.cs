using System;
using System.IO;

namespace SelfUpdaterLibrary
{
    /// <summary>
    /// Provides information about installed version of app. And app location.
    /// </summary>
    public interface ILocalInfoProvider
    {
        /// <summary>
        /// Gets installed version.
        /// </summary>
        Version InstalledVersion { get; }

        /// <summary>
        /// Gets path to app.
        /// </summary>
        string Directory { get; }
    }
}
