/*
 * Checks whether the update provider reports a version newer than the installed one, and updates
 * by downloading the package, installing it into the local directory, then deleting the downloaded
 * archive. TryUpdate does not call HasUpdate itself.
 */
using System;
using System.IO;

namespace SelfUpdaterLibrary.Impl
{
    public class AppUpdater : IUpdater
    {
        private readonly IUpdateInfoProvider _updateInfo;
        private readonly ILocalInfoProvider _localInfo;
        private readonly IUpdateDownloader _downloader;
        private readonly IUpdateInstaller _installer;

        public AppUpdater (IUpdateInfoProvider updateInfo, ILocalInfoProvider localInfo, IUpdateDownloader downloader, IUpdateInstaller installer)
        {
            _updateInfo = updateInfo;
            _localInfo = localInfo;
            _downloader = downloader;
            _installer = installer;
        }

        /// <summary>
        /// Gets value indicating value has new version.
        /// </summary>
        /// <returns></returns>
        public bool HasUpdate()
        {
            // Version comparison is by component, so 1.2.10 counts as newer than 1.2.9.
            return _localInfo.InstalledVersion < _updateInfo.Version;
        }

        /// <summary>
        /// Tries to install update.
        /// </summary>
        /// <returns>Result of install</returns>
        public bool TryUpdate()
        {
            try
            {
                string archive = _downloader.DownloadPackage(_updateInfo.PackageLink);
                _installer.InstallUpdate(archive, _localInfo.Directory);
                File.Delete(archive);

                return true;
            }
            catch (Exception)
            {
                // Any exception from download, install or delete becomes false, and if install
                // fails the archive is not deleted.
                return false;
            }
        }
    }
}
