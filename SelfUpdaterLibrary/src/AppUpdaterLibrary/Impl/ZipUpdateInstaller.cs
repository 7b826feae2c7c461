using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using SelfUpdaterLibrary;


namespace AppUpdaterLibrary.Impl
{
    public class ZipUpdateInstaller : IUpdateInstaller
    {
        private const string OldDir = "Old";

        /// <summary>
        /// Updates application content.
        /// </summary>
        /// <param name="packagePath">Path of new version update archive.</param>
        /// <param name="targetDirectory">Path of directory where application is installed.</param>
        /// <exception cref="System.Exception">Insufficient rights, etc.</exception>
        public void InstallUpdate(string packagePath, string targetDirectory)
        {
            FastZip fastZip = new();
            string oldDir = CreateOldDir(targetDirectory);
            fastZip.ExtractZip(packagePath, targetDirectory, FastZip.Overwrite.Prompt, f => ConfirmDelegate(f, oldDir, targetDirectory), null, null, true, true);
        }

        /// <summary>
        /// Creates Old directory if it not exists. Deletes directory if it exists and creates new.
        /// </summary>
        /// <param name="targetDirectory">Path to app directory.</param>
        /// <returns>Created directory.</returns>
        private static string CreateOldDir(string targetDirectory)
        {
            var oldDir = Path.Combine(targetDirectory, OldDir);
            
            if (!Directory.Exists(oldDir))
            {
                Directory.CreateDirectory(oldDir);
            }
            else
            {
                try
                {
                    Directory.Delete(oldDir, true);
                    return CreateOldDir(targetDirectory);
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
        /// <param name="targetDirectory">Path to app directory.</param>
        /// <returns>Confirm.</returns>
        private static bool ConfirmDelegate(string f, string oldDir, string targetDirectory)
        {
            string relativePath = Path.GetRelativePath(targetDirectory, f);

            string newPath = Path.Combine(oldDir, relativePath);
            string? dir = Path.GetDirectoryName(newPath);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir!);
            }
            File.Move(f, newPath);
            return true;
        }
    }
}
