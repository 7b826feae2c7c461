/*
 * Finds installed apps whose names match a fixed list and copies each one's folder into
 * Games/<name>/Game under the current directory. After copying, it writes a version.dat file for
 * each game and then starts the uninstaller of each app that copied without error.
 * CurrentGameProcessing is replaced for every game, and its State changes as work moves on, so
 * listeners can track progress through both PropertyChanged events. Failures are logged and not
 * thrown. Completed fires once the whole pass ends. A second path handles MegaLauncher: it copies
 * known subfolders out of that launcher, deletes them, then uninstalls the launcher.
 */
using AppFinderLibrary;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace PriveFen
{
	public class AldezoGamesImporter : INotifyPropertyChanged
	{
		private const string MegaLauncher = "MegaLauncher";
		private readonly AppFinder _appFinder;
		private readonly ILogger _logger;
		/// <summary>
		/// Backing field for CurrentGameProcessing. Each game gets a new object, so listeners must
		/// re-subscribe to each one's State changes.
		/// </summary>
		private ImportingProcess currentGameProcessing;
		/// <summary>
		/// Set after ImportOther returns even if it failed, since ImportOther catches every
		/// exception.
		/// </summary>
		public bool IsCompleted;

		/// <summary>
		/// Passed to FindApps to choose which installed apps get imported.
		/// </summary>
		private static readonly IReadOnlyList<string> _otherGameNames = new List<string>
		{
			"PopularPack",
			"AgentLasertag",
			"Logic",
			"Sport",
			"Ecology",
			"LivePicture"
		};
		/// <summary>
		/// Each pair is a subfolder under the launcher's location and the name of its target Games
		/// folder.
		/// </summary>
		private static readonly IReadOnlyList<LauncherGame> _megaLauncherGames = new List<LauncherGame>
			{
				new LauncherGame("minecraft", "Minecraft_Party"),
				new LauncherGame("among", "Among Us Party"),
				new LauncherGame("brawl", "BrawlStars"),
				new LauncherGame("challenge", "Challenge_Show"),
				new LauncherGame("jungle", "Jungle"),
				new LauncherGame("tiktok", "TikTok"),
			};

		public event EventHandler Completed;
		public event PropertyChangedEventHandler PropertyChanged;

		public ImportingProcess CurrentGameProcessing
		{
			get => currentGameProcessing;
			private set
			{
				currentGameProcessing = value;
				RaisePropertyChanged();
			}
		}

		public AldezoGamesImporter(AppFinder appFinder, ILogger logger)
		{
			_appFinder = appFinder;
			_logger = logger;

		}
		public void ImportExistGames()
		{
			_logger.Debug("Begin importing exist games...");

			ImportOther();
			IsCompleted = true;

			_logger.Debug("Exist games imported.");

			// Raised with null EventArgs, so handlers must not read the args.
			Completed?.Invoke(this, null);
		}

		protected void RaisePropertyChanged([CallerMemberName] string propName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
		}

		private void ImportOther()
		{
			_logger.Debug("Finding installed games...");

			try
			{
				var apps = _appFinder.FindApps(_otherGameNames).ToList();

				_logger.Debug($"Finded {apps.Count} games");

				// All copies finish before any uninstaller starts, so no uninstaller removes files
				// still being copied. Only the apps that were copied are uninstalled.
				var copiedApps = ImportOtherGames(apps);

				foreach (var app in copiedApps)
				{
					Uninstall(app);
				}
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Failed import games");
			}
		}

		private void ImportMegaLauncher()
		{
			var megaLauncher = _appFinder.FindApp(MegaLauncher, null);

			if (megaLauncher == null)
				return;

			ImportGamesFromMegaLauncher(megaLauncher);
			UninstallMegaLauncher(megaLauncher);
		}

		private void ImportGamesFromMegaLauncher(InstalledApp megaLauncher)
		{
			Console.WriteLine("Importing MegaLauncher games:");

			foreach (var game in _megaLauncherGames)
			{
				CurrentGameProcessing = new ImportingProcess
				{
					TargetGame = game,
					State = ImportingState.Checking
				};

				// Plain concatenation, so Location must end with a separator. For example,
				// "C:/ML/" + "jungle" gives "C:/ML/jungle".
				var copyFrom = megaLauncher.Location + game.FolderName;

				if (!Directory.Exists(copyFrom))
				{
					CurrentGameProcessing.State = ImportingState.NotFinded;
					continue;
				}

				CurrentGameProcessing.State = ImportingState.Coping;
				CopyFilesRecursively(copyFrom, GetGameContentFolder(game.UnicName));
				Console.WriteLine("\t" + game.UnicName);

				// The source is deleted only after the copy returns. An exception from the copy is
				// not caught here, so it stops the loop before any delete.
				Directory.Delete(copyFrom, true);

				CurrentGameProcessing.State = ImportingState.Copied;
			}
		}

		private void UninstallMegaLauncher(InstalledApp megaLauncher)
		{
			if (!Directory.Exists(megaLauncher.Location))
			{
				return;
			}

			// Writes unins000.dat into the launcher folder, reading MegaLauncherUnInstall.dat
			// relative to the current directory, before the uninstaller runs.
			File.WriteAllBytes(megaLauncher.Location + "unins000.dat", File.ReadAllBytes("MegaLauncherUnInstall.dat"));

			Uninstall(megaLauncher);
		}

		private void Uninstall(InstalledApp app)
		{
			_logger.Debug("Uninstalling app (" + app.DisplayName + ")");


			try
			{
				var uninstallerPath = app.Location + "/unins000.exe";
				// With no uninstaller present, the app is skipped and nothing is logged.
				if (!File.Exists(uninstallerPath)) return;

				// The runas verb asks for elevation. The process is disposed at once and not
				// waited for, so uninstallers may still run after Completed fires.
				var process = new ProcessStartInfo(uninstallerPath, "/VERYSILENT")
				{
					Verb = "runas"
				};

				Process.Start(process)?.Dispose();

				_logger.Debug("Uninstall process runned. NoWait.");
			}
			catch (Exception ex)
			{
				_logger.Error(ex, "Uninstalling failed. Continue work.");
			}

		}

		private List<InstalledApp> ImportOtherGames(List<InstalledApp> apps)
		{
			var copiedApps = new List<InstalledApp>();

			foreach (var app in apps)
			{
				_logger.Debug("Import game " + app.DisplayName + " from location " + app.Location);

				try
				{
					CurrentGameProcessing = new ImportingProcess
					{
						TargetGame = new LauncherGame(app.Location, app.DisplayName),
						State = ImportingState.Checking
					};

					if (!Directory.Exists(app.Location))
					{
						_logger.Warn("Cannot find location directory");
						CurrentGameProcessing.State = ImportingState.NotFinded;
						continue;
					}

					CurrentGameProcessing.State = ImportingState.Coping;

					// The first non-empty comma-separated part names the game folder:
					// "Logic,extra" gives "Logic". An empty or comma-only name makes First throw,
					// and the catch below skips that app.
					var titleRuDescription = app.DisplayName.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

					var gameName = titleRuDescription.First();

					_logger.Debug("GameName = " + gameName);
					_logger.Debug("Begin copying files");

					// Trailing separators are trimmed so that each child path returned by the
					// directory search still has a separator after the replaced source prefix.
					CopyFilesRecursively(app.Location.TrimEnd('\\').TrimEnd('/'), GetGameContentFolder(gameName));

					_logger.Debug("Files copied");

					_logger.Debug("Writing version dat file (" + GetGameFolder(gameName) + "/version.dat). Version: 0.1.1.0");

					// version.dat sits one level above the Game content folder.
					File.WriteAllText(GetGameFolder(gameName) + "/version.dat", "0.1.1.0");

					_logger.Debug("Writed");

					CurrentGameProcessing.State = ImportingState.Copied;
					// Only apps reaching this line are uninstalled later. Failed copies keep their
					// installs.
					copiedApps.Add(app);
				}
				catch (Exception ex)
				{
					_logger.Error(ex, "Import game failed");
				}
			}

			return copiedApps;
		}

		/// <summary>
		/// All subdirectories are created before any file is copied, so every target folder exists
		/// when File.Copy runs. Existing files are overwritten.
		/// </summary>
		private static void CopyFilesRecursively(string sourcePath, string targetPath)
		{
			Directory.CreateDirectory(targetPath);

			//Now Create all of the directories
			foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
			{
				Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
			}

			//Copy all the files & Replaces any files with the same name
			foreach (string newPath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
			{
				File.Copy(newPath, newPath.Replace(sourcePath, targetPath), true);
			}
		}

		private static string GetGameContentFolder(string unicName)
		{
			return GetGameFolder(unicName) + "/Game";
		}

		private static string GetGameFolder(string unicName)
		{
			// Relative to the process's current directory, so changing it moves where games are
			// written.
			return Environment.CurrentDirectory + "/Games/" + unicName;
		}
	}

	/// <summary>
	/// Holds one game's import progress. State raises PropertyChanged on every set, even when the
	/// value is the same.
	/// </summary>
	public class ImportingProcess : EventArgs, INotifyPropertyChanged
	{
		private ImportingState state;

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged([CallerMemberName] string propName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propName));
		}

		public LauncherGame TargetGame { get; init; }
		public ImportingState State
		{
			get => state;
			set
			{
				state = value;
				RaisePropertyChanged();
			}
		}
	}

	/// <summary>
	/// Each game starts at Checking. It then goes to NotFinded, or to Coping and then Copied.
	/// </summary>
	public enum ImportingState
	{
		Checking,
		Copied,
		NotFinded,
		Coping
	}
}
