/*
 * Tests AppFinder and AldezoGamesImporter against uninstall entries that the tests add under the
 * current user's Uninstall key. AddEntry writes each entry under a unique name and records it.
 * Dispose then deletes exactly those entries, restores the current directory and removes the
 * temporary root. The importer tests set the current directory to that root, so the Games folder
 * they check lands inside it. Import runs the importer and collects each game's state from its
 * PropertyChanged events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using AppFinderLibrary;
using Microsoft.Win32;
using NLog;
using PriveFen;
using Xunit;

namespace Registry.Tests
{
    /// <summary>
    /// Writes its own uninstall entries under HKEY_CURRENT_USER (Mono keeps them in plain files)
    /// and deletes them afterwards.
    /// </summary>
    public class RegistryJobsTests : IDisposable
    {
        private const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        private readonly List<string> _entries = new();
        /// <summary>
        /// A fresh GUID per test run keeps runs from sharing a folder.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "RegistryJobsTests-" + Guid.NewGuid().ToString("N"));
        private readonly string _oldCurrentDirectory = Environment.CurrentDirectory;

        public RegistryJobsTests()
        {
            Directory.CreateDirectory(_root);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _oldCurrentDirectory;
            foreach (var entry in _entries)
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(UninstallKey + "\\" + entry, false);
            Directory.Delete(_root, true);
        }

        private void AddEntry(string displayName, string installLocation)
        {
            var entry = "RegistryJobsTests-" + Guid.NewGuid().ToString("N");
            _entries.Add(entry);
            using var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(UninstallKey + "\\" + entry);
            // A null name writes no DisplayName value at all, which gives a nameless entry.
            if (displayName != null)
                key.SetValue("DisplayName", displayName);
            key.SetValue("InstallLocation", installLocation);
        }

        [Fact]
        public void FindApp_GivesEntryWhoseNameContainsTextIgnoringCase()
        {
            AddEntry("Zeta Notepad Tool", "/opt/zeta");

            // Matching is by case-insensitive substring: NOTEPAD tool is found within Zeta Notepad
            // Tool.
            var app = new AppFinder().FindApp("NOTEPAD tool");

            Assert.Equal("Zeta Notepad Tool", app.DisplayName);
            Assert.Equal("/opt/zeta", app.Location);
        }

        [Fact]
        public void FindApp_UsesComparer_FindAppsSkipsUnmatched_NamelessEntriesSkipped()
        {
            AddEntry(null, "/opt/nameless");
            AddEntry("Zeta Notepad Tool", "/opt/zeta");
            AddEntry("Zeta Paint", "/opt/paint");
            var finder = new AppFinder();

            // With a comparer given, the comparer alone picks Zeta Paint, even though the text
            // notepad matches a different entry.
            Assert.Equal("/opt/paint", finder.FindApp("notepad", name => name == "Zeta Paint").Location);
            // A comparer that matches only a null name finds nothing, because the entry without a
            // DisplayName is skipped.
            Assert.Null(finder.FindApp(null, name => name == null));
            // The unmatched text contributes nothing, so only Zeta Paint comes back.
            var found = finder.FindApps(new[] { "no such app here", "zeta paint" }).ToList();
            Assert.Equal(new[] { "Zeta Paint" }, found.Select(x => x.DisplayName));
        }

        [Fact]
        public void ImportExistGames_CopiesGameIntoGamesFolder()
        {
            var install = Path.Combine(_root, "LogicInstall");
            Directory.CreateDirectory(Path.Combine(install, "Data"));
            File.WriteAllText(Path.Combine(install, "Logic.exe"), "exe");
            File.WriteAllText(Path.Combine(install, "Data", "level.dat"), "level");
            // The entry's location ends in a slash, and the game is expected under Games/Logic,
            // with its files in Game and a version.dat beside them.
            AddEntry("Logic, a puzzle game", install + "/");
            var (importer, states) = Import();

            var game = Path.Combine(_root, "Games", "Logic");
            Assert.Equal("exe", File.ReadAllText(Path.Combine(game, "Game", "Logic.exe")));
            Assert.Equal("level", File.ReadAllText(Path.Combine(game, "Game", "Data", "level.dat")));
            Assert.Equal("0.1.1.0", File.ReadAllText(Path.Combine(game, "version.dat")));
            Assert.Equal(ImportingState.Copied, states["Logic, a puzzle game"].State);
            Assert.True(importer.IsCompleted);
        }

        [Fact]
        public void ImportExistGames_MissingFolderEndsNotFinded()
        {
            // The entry points at a folder that was never created.
            AddEntry("Sport, a ball game", Path.Combine(_root, "gone"));

            var (importer, states) = Import();

            Assert.Equal(ImportingState.NotFinded, states["Sport, a ball game"].State);
            Assert.False(Directory.Exists(Path.Combine(_root, "Games", "Sport")));
            Assert.True(importer.IsCompleted);
        }

        [Fact]
        public void ImportExistGames_FailedCopyLeavesGameInstalled()
        {
            var install = Path.Combine(_root, "LogicInstall");
            var uninstalled = Path.Combine(_root, "uninstalled");
            Directory.CreateDirectory(install);
            // The fake uninstaller only touches a marker file, so the test can tell whether the
            // importer ran it.
            File.WriteAllText(Path.Combine(install, "unins000.exe"), "#!/bin/sh\ntouch '" + uninstalled + "'\n");
            Process.Start("chmod", "+x " + Path.Combine(install, "unins000.exe")).WaitForExit();
            AddEntry("Logic, a puzzle game", install);
            // A file where the Games folder belongs makes the copy fail.
            File.WriteAllText(Path.Combine(_root, "Games"), "");

            var (importer, states) = Import();
            // The pause gives a started uninstaller time to leave its marker before the test
            // checks that the marker is absent.
            Thread.Sleep(1000);

            // After the failed copy, the game's last reported state stays Coping, and its
            // uninstaller was not run.
            Assert.Equal(ImportingState.Coping, states["Logic, a puzzle game"].State);
            Assert.False(File.Exists(uninstalled));
        }

        /// <summary>
        /// Runs the importer in the test's folder; gives each game's last ImportingProcess, by
        /// name, and fails unless Completed was raised with IsCompleted already true.
        /// </summary>
        private (AldezoGamesImporter, Dictionary<string, ImportingProcess>) Import()
        {
            Environment.CurrentDirectory = _root;
            var importer = new AldezoGamesImporter(new AppFinder(), LogManager.CreateNullLogger());
            var states = new Dictionary<string, ImportingProcess>();
            importer.PropertyChanged += (s, e) =>
                states[importer.CurrentGameProcessing.TargetGame.UnicName] = importer.CurrentGameProcessing;
            bool completed = false;
            importer.Completed += (s, e) => completed = importer.IsCompleted;

            importer.ImportExistGames();

            Assert.True(completed);
            return (importer, states);
        }
    }
}
