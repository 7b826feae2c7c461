using System;
using System.Diagnostics;
using System.IO;


namespace AppUpdaterLibrary.Impl
{
    /// <summary>
    /// Default implementation of <see cref="SelfUpdaterLibrary.ILocalInfoProvider"/>.
    /// </summary>
    public class DefaultLocalInfoProvider : SelfUpdaterLibrary.ILocalInfoProvider
    {
        /// <summary>
        /// Gets installed version of app.
        /// </summary>
        public Version InstalledVersion => GetInstalledVersion();

        /// <summary>
        /// Gets local directory.
        /// </summary>
        public string Directory => GetDirectory();

        /// <summary>
        /// Reads current installed version.
        /// </summary>
        /// <returns>Current installed version.</returns>
        private static Version GetInstalledVersion()
        {
            return Version.Parse(FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule!.FileName).FileVersion!);
        }

        /// <summary>
        /// Reads current working directory of app.
        /// </summary>
        /// <returns>Current working directory of app.</returns>
        private static string GetDirectory()
        {
            return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule!.FileName)!;
        }
    }
}
