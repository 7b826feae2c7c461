using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;


namespace SelfUpdaterLibrary
{
    /// <summary>
    /// Helper for self updating of application.
    /// </summary>
    public static class SelfUpdater
    {
        private const string OldDir = "Old";

        /// <summary>
        /// Updates application content.
        /// </summary>
        /// <param name="context">Update context.</param>
        /// <exception cref="System.Exception">No internet, insufficient rights, etc.</exception>
        public static void Update(UpdateContext context)
        {
            string archive = DownloadArchive(context.ArchiveUrl);

            FastZip fastZip = new();
            string oldDir = CreateOldDir(context);
            fastZip.ExtractZip(archive, context.TargetDirectory, FastZip.Overwrite.Prompt, f=>ConfirmDelegate(f,oldDir,context), null, null, true, true);
            File.Delete(archive);
            if (context.Reload)
            {
                Process.Start(context.ExecutabeFilePath);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Gets the version number of the executable file.
        /// </summary>
        /// <returns>Version number of the executable file.</returns>
        /// <exception cref="System.Exception">Exception due to failure to obtain a version number.</exception>
        public static Version GetExeVersion()
        {
            return Version.Parse(FileVersionInfo.GetVersionInfo(Process.GetCurrentProcess().MainModule!.FileName).FileVersion!);
        }

        /// <summary>
        /// Creates Old directory if it not exists. Deletes directory if it exists and creates new.
        /// </summary>
        /// <returns>Created directory.</returns>
        private static string CreateOldDir(UpdateContext context)
        {
            var oldDir = Path.Combine(context.TargetDirectory, OldDir);
            
            if (!Directory.Exists(oldDir))
            {
                Directory.CreateDirectory(oldDir);
            }
            else
            {
                try
                {
                    Directory.Delete(oldDir, true);
                    return CreateOldDir(context);
                }
                catch (Exception)
                {
                    throw;
                }
            }

            return oldDir;
        }

        /// <summary>
        /// Confirm replace delegate.
        /// </summary>
        /// <param name="f">Path to existed file.</param>
        /// <param name="oldDir">Path to Old directory.</param>
        /// <param name="context">Update context.</param>
        /// <returns>Confirm.</returns>
        private static bool ConfirmDelegate(string f, string oldDir, UpdateContext context)
        {
            string relativePath = Path.GetRelativePath(context.TargetDirectory, f);

            string newPath = Path.Combine(oldDir, relativePath);
            string? dir = Path.GetDirectoryName(newPath);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir!);
            }
            File.Move(f, newPath);
            return true;
        }

        /// <summary>
        /// Downloads archive with content from web.
        /// </summary>
        /// <param name="archiveUrl">Url of the archive.</param>
        /// <returns>Path of the archive file.</returns>
        private static string DownloadArchive(string archiveUrl)
        {
            using var client = new WebClient();

            string tempFilePath = Path.GetTempFileName();
            client.DownloadFile(archiveUrl, tempFilePath);

            return tempFilePath;
        }
    }
}
