/*
 * Tests the two update paths against a package served by LocalHttpServer: SelfUpdater.Update and
 * AppUpdater.TryUpdate each unpack a zip of app.txt and lib/lib.txt into a temporary target
 * folder. Each test gets its own folder and server, and Dispose removes both. InstallOldVersion
 * first seeds older copies of the files. AssertInstalledKeepingOld then checks that the new
 * contents replaced them and that the replaced files moved under Old with the same relative paths.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using AppUpdaterLibrary.Impl;
using SelfUpdaterLibrary;
using SelfUpdaterLibrary.Impl;
using Xunit;

namespace Jobs.Tests
{
    public class UpdaterTests : IDisposable
    {
        private readonly string _target = Directory.CreateTempSubdirectory("UpdaterTests").FullName;
        private readonly LocalHttpServer _server = new(new Dictionary<string, byte[]> { ["/app.zip"] = MakeZip() });

        public void Dispose()
        {
            _server.Dispose();
            Directory.Delete(_target, true);
        }

        /// <summary>
        /// A package holding app.txt and lib/lib.txt, both saying "new".
        /// </summary>
        private static byte[] MakeZip()
        {
            using var stream = new MemoryStream();
            // The archive is disposed before ToArray so its central directory is written into the
            // stream; reading earlier would give an incomplete zip.
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                foreach (var name in new[] { "app.txt", "lib/lib.txt" })
                {
                    // Disposing each writer flushes the text into the entry before the next entry
                    // is created, since a Create-mode archive allows only one open entry at a
                    // time.
                    using var writer = new StreamWriter(zip.CreateEntry(name).Open());
                    writer.Write("new");
                }
            }
            return stream.ToArray();
        }

        private void InstallOldVersion()
        {
            Directory.CreateDirectory(Path.Combine(_target, "lib"));
            File.WriteAllText(Path.Combine(_target, "app.txt"), "old");
            File.WriteAllText(Path.Combine(_target, "lib", "lib.txt"), "old lib");
        }

        private void AssertInstalledKeepingOld()
        {
            Assert.Equal("new", File.ReadAllText(Path.Combine(_target, "app.txt")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(_target, "lib", "lib.txt")));
            Assert.Equal("old", File.ReadAllText(Path.Combine(_target, "Old", "app.txt")));
            Assert.Equal("old lib", File.ReadAllText(Path.Combine(_target, "Old", "lib", "lib.txt")));
        }

        [Fact]
        public void SelfUpdaterUpdate_UnpacksArchiveMovingReplacedFilesToOld()
        {
            InstallOldVersion();

            SelfUpdater.Update(new UpdateContext(_server.BaseUri + "/app.zip", "app", _target, false));

            AssertInstalledKeepingOld();
        }

        [Fact]
        public void AppUpdater_HasUpdateComparesVersions()
        {
            Assert.True(MakeUpdater("1.2.0.0", "1.10.0.0", "/app.zip", new HttpUpdateDownloader()).HasUpdate());
            Assert.False(MakeUpdater("1.2.0.0", "1.2.0.0", "/app.zip", new HttpUpdateDownloader()).HasUpdate());
        }

        [Fact]
        public void AppUpdaterTryUpdate_DownloadsAndInstallsPackage()
        {
            InstallOldVersion();
            var downloader = new HttpUpdateDownloader();
            var progress = new List<double>();
            // Records the percentage at each progress event, and the last recorded value must be
            // 100.
            downloader.ProgressChanged += (s, e) => progress.Add(downloader.ProgessPercentage);

            Assert.True(MakeUpdater("1.0.0.0", "1.1.0.0", "/app.zip", downloader).TryUpdate());

            Assert.Equal(100, progress[^1]);
            Assert.True(downloader.IsCompleted);
            AssertInstalledKeepingOld();
        }

        [Fact]
        public void AppUpdaterTryUpdate_FalseWhenPackageLinkFails()
        {
            var downloader = new HttpUpdateDownloader();

            Assert.False(MakeUpdater("1.0.0.0", "1.1.0.0", "/missing.zip", downloader).TryUpdate());
            // A 404 for the package leaves the downloader not completed, and TryUpdate reports
            // false rather than throwing.
            Assert.False(downloader.IsCompleted);
        }

        [Fact]
        public void UpdateFailsWhenOldFolderCannotBeDeleted()
        {
            InstallOldVersion();
            string locked = Path.Combine(_target, "Old", "locked.txt");
            Directory.CreateDirectory(Path.Combine(_target, "Old"));
            File.WriteAllText(locked, "");
            // An immutable file stands in for one in use on Windows: deleting Old fails.
            Chattr("+i", locked);
            try
            {
                Assert.ThrowsAny<Exception>(() => SelfUpdater.Update(new UpdateContext(_server.BaseUri + "/app.zip", "app", _target, false)));
                Assert.False(MakeUpdater("1.0.0.0", "1.1.0.0", "/app.zip", new HttpUpdateDownloader()).TryUpdate());
                // Both update paths must fail before the installed app.txt is replaced, so it
                // still reads old.
                Assert.Equal("old", File.ReadAllText(Path.Combine(_target, "app.txt")));
            }
            finally
            {
                // The flag is cleared even when an assert fails, so Dispose can delete the folder.
                Chattr("-i", locked);
            }
        }

        private static void Chattr(string flag, string path)
        {
            // chattr needs a Linux filesystem that supports the immutable flag and the right to
            // set it; a nonzero exit fails the test.
            using var chattr = Process.Start("chattr", new[] { flag, path });
            chattr.WaitForExit();
            Assert.Equal(0, chattr.ExitCode);
        }

        private AppUpdater MakeUpdater(string installed, string available, string packagePath, IUpdateDownloader downloader)
        {
            // Pairs the server's package link and the available version with the target folder and
            // the installed version.
            return new AppUpdater(new UpdateInfo(Version.Parse(available), _server.BaseUri + packagePath),
                new LocalInfo(Version.Parse(installed), _target), downloader, new ZipUpdateInstaller());
        }

        private record UpdateInfo(Version Version, string PackageLink) : IUpdateInfoProvider
        {
            /// <summary>
            /// These values are fixed and not varied by the tests.
            /// </summary>
            public string ExeFileName => "app";
            public string ChangeLogLink => "";
        }

        private record LocalInfo(Version InstalledVersion, string Directory) : ILocalInfoProvider;
    }
}
