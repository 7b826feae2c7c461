/*
 * Starts the launcher. The constructor picks the UI language from saved settings, or falls back to
 * the first supported culture. OnStartup then builds the Ninject container and either shows the
 * main window at once or checks for a launcher update first. When an update exists, the update
 * window is shown while a background task installs it, then a new process is started with
 * -after_update and this one shuts down; a failed install or restart shows the main window
 * instead. Every window and service comes from the container, so it must be configured before any
 * of them is resolved.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using AppUpdaterLibrary.Impl;
using AldezoAuthServices;
using PriveFen;
using CysaRo.Modules.GamesFilterModule;
using CysaRo.ViewModels;
using CysaRo.ViewModels.Auth;
using CysaRo.ViewModels.MainVMs;
using CysaRo.ViewModels.Update;
using CysaRo.Views.Update;
using CysaRo.Windows;
using LauncherCoreLibrary.Services;
using LauncherCoreLibrary.Services.Impls;
using Ninject;
using NLog;
using SelfUpdaterLibrary;
using SelfUpdaterLibrary.Impl;

namespace CysaRo
{
	/// <summary>
	///     Логика взаимодействия для App.xaml
	/// </summary>
	public partial class App : Application
	{
		#region Fields

		/// <summary>
		/// Created in ConfigureContainer during OnStartup, so Container reads null before then.
		/// </summary>
		private static IKernel _container;
		/// <summary>
		/// Dispatcher of the thread that constructed the App, which is the UI thread. The
		/// background update task sends window and shutdown calls through it.
		/// </summary>
		private readonly Dispatcher _dispatcher;

		/// <summary>
		/// Supported UI cultures, cleared and refilled on each App construction. Index 0 (ru-RU) is
		/// the fallback when no language was saved.
		/// </summary>
		private static readonly List<CultureInfo> _languages = new();

		#endregion

		#region Property

		public static IKernel Container => _container;

		public static IReadOnlyList<CultureInfo> Languages => _languages;

		public static CultureInfo Language {
			get => Thread.CurrentThread.CurrentUICulture;
			set {
				if(value == null)
					throw new ArgumentNullException();

				// CultureInfo defines no == operator, so this compares references. An equal
				// culture held in another instance still goes through SwitchLanguage; only the
				// identical instance returns early, and then no language dictionary is merged.
				if(value == Thread.CurrentThread.CurrentUICulture)
					return;

				SwitchLanguage(value);
			}
		}

		#endregion

		#region Constructor

		public App()
		{
			InitializeComponent();
			_dispatcher = Dispatcher.CurrentDispatcher;

			_languages.Clear();
			_languages.Add(new CultureInfo("ru-RU"));
			_languages.Add(new CultureInfo("en-US"));

			// A saved LCID of zero or less means no choice has been stored. A stored culture need
			// not be one of those in _languages.
			var lcid = CysaRo.Properties.Settings.Default.DefaultLanguageLCID;

			if(lcid > 0) {
				Language = CultureInfo.GetCultureInfo(lcid);
				DefaultLogger.Debug($"Selected language(loaded) - {Language}");
			}
			else {
				Language = _languages[0];
				DefaultLogger.Debug($"Selected language(default) - {Language}");
			}
		}

		#endregion

		#region Methods


		protected override void OnStartup(StartupEventArgs e)
		{
			DefaultLogger.Debug("Begin startup...");

			try
			{
				base.OnStartup(e);

				ConfigureContainer();

				// A process started by Restart carries -after_update, so it skips the update check
				// and goes straight to the main window.
				bool isAfterUpdate = Environment.GetCommandLineArgs().Contains("-after_update");
				
				if(!isAfterUpdate) {
					TryUpdateLauncher();
				}
				else {
					ShowMainWindow();
				}
			}
			catch(Exception ex)
			{
				// Any failure in container setup or the update check ends the application.
				DefaultLogger.Error(ex, "Startup failed! Exit.");
				Current.Shutdown();
			}
		}

		private void TryUpdateLauncher()
		{
			DefaultLogger.Debug("Checking launcher updates...");

			try
			{
				var updater = _container.Get<IUpdater>();

				if(updater.HasUpdate())
				{
					DefaultLogger.Debug("Has update!");
					ShowUpdateWindow();

					// Download and install run off the UI thread so the update window stays
					// responsive. A restart follows only when TryUpdate returns true; else the
					// installed launcher runs on.
					Task.Run(() =>
					{
						if(updater.TryUpdate())
						{
							DefaultLogger.Debug("Update downloaded and installed. Begin restart.");
							// Waits two seconds on the pool thread before the new process is
							// started.
							Task.Delay(2000).Wait();
							Restart();
						}
						else
						{
							ReplaceUpdateWindow();
						}
					});
				}
				else
				{
					DefaultLogger.Debug("No updates. Run.");
					// Closes whatever window is already MainWindow, if any, before the container's
					// main window takes its place.
					MainWindow?.Close();
					ShowMainWindow();
				}
			}
			catch(Exception ex)
			{
				DefaultLogger.Error(ex, "Update launcher failed!");
				throw;
			}
		}

		private void Restart()
		{
			DefaultLogger.Debug("Begin restart");

			try
			{
				var updateInfoProvider = _container.Get<IUpdateInfoProvider>();
				// Built from the folder the update was installed into, the executable's own.
				string exe = _container.Get<ILocalInfoProvider>().Directory + "/" + updateInfoProvider.ExeFileName;
				DefaultLogger.Debug("Executable file: " + exe);
				Process.Start(new ProcessStartInfo(exe, "-after_update"));
				DefaultLogger.Debug("File runned. Shutdown.");
				// Restart runs on the update task's pool thread, so Shutdown is sent to the UI
				// dispatcher. Invoke blocks until it has run.
				_dispatcher.Invoke(() => Current.Shutdown());
			}
			catch(Exception ex)
			{
				// This process keeps running, with the main window in place of the update window.
				DefaultLogger.Error(ex, "Restart failed!");
				ReplaceUpdateWindow();
			}
			
		}

		/// <summary>
		/// Shows the main window in place of the update window, from any thread. The main window
		/// opens first, as closing the last window ends the application.
		/// </summary>
		private void ReplaceUpdateWindow()
		{
			_dispatcher.Invoke(() =>
			{
				// MainWindow still holds the update window set by ShowUpdateWindow. ShowMainWindow
				// overwrites that property, so the update window is captured first.
				var updateWindow = MainWindow;
				ShowMainWindow();
				updateWindow.Close();
			});
		}

		private void ShowMainWindow()
		{
			DefaultLogger.Debug("Showing main window");
			MainWindow = _container.Get<MainWindow>();
			MainWindow.Show();
			DefaultLogger.Debug("Showed main window");
		}

		private void ShowUpdateWindow()
		{
			DefaultLogger.Debug("Showing update window");
			MainWindow = _container.Get<UpdateWindow>();
			MainWindow.Show();
			DefaultLogger.Debug("Showed update window");
		}

		private void WithAuth()
		{
			var authVm = _container.Get<AuthVM>();
			authVm.Completed += (s, e) =>
			{
			};
		}

		public static readonly ILogger DefaultLogger = LogManager.GetCurrentClassLogger();

		private static void ConfigureContainer()
		{
			// AllowNullInjection lets Ninject inject null values instead of failing when a binding
			// provides none.
			_container = new StandardKernel(new NinjectSettings { AllowNullInjection = true });

			// LOGGER
			_container.Bind<ILogger>().ToConstant(LogManager.GetCurrentClassLogger()).InSingletonScope();

			#region Settings

			// A key absent from appSettings reads as null.
			string baseUri = ConfigurationManager.AppSettings["BaseUri"];
			 string configFolder = ConfigurationManager.AppSettings["ConfigFolder"];
			string gameInfoConfigFile = ConfigurationManager.AppSettings["Configuration"];

			// Named string bindings let constructors select each value by name. With BaseUri "X"
			// the endpoint is "X/launcher/api/userdata.php"; a null BaseUri leaves
			// "/launcher/api/userdata.php", since concatenation treats null as empty.
			_container.Bind<string>().ToConstant(baseUri + "/launcher/api/userdata.php").Named("UserDataEndPoint");

			// LOCAL AUTH
			_container.Bind<IAuthentificationService>().To<LocalAuthentificationService>().InSingletonScope();

			// APP SETTINGS
			_container.Bind<string>().ToConstant(baseUri).Named("LauncherBaseUri");
			_container.Bind<string>().ToConstant(configFolder).Named("ConfigFolder");
			_container.Bind<string>().ToConstant(gameInfoConfigFile).Named("LauncherConfiguration");
			#endregion

			// ALDEZO_GAMES_IMPORTER
			_container.Bind<AldezoGamesImporter>().ToSelf().InSingletonScope();

			// AS_FABRIC
			_container.Bind<PrepareVM>().ToSelf().InSingletonScope();

			//INFORMATION
			_container.Bind<IWebCamInfo>().To<WebCamInfo>().InSingletonScope();
			_container.Bind<IDisplayInfo>().To<DisplayInfo>().InSingletonScope();
			_container.Bind<IResolutionInfo>().To<ResolutionInfo>().InSingletonScope();
			_container.Bind<IGameRunSettings>().To<GameRunSettings>().InSingletonScope();

			// LANGUAGE
			_container.Bind<CultureInfo>().ToConstant(Language).InSingletonScope();

			// API
			_container.Bind<IApiService, IUpdateInfoProvider>().To<AldezoApiService>().InSingletonScope();

			// STORES
			_container.Bind<IStoreService>().To<StoreService>().InSingletonScope();

			// GAME UPDATER
			_container.Bind<IGameUpdaterService>().To<GameUpdaterService>().InSingletonScope();
			
			// GAME RUNNING
			_container.Bind<IGameRunnerService>().To<GameRunnerService>().InSingletonScope();

			#region SelfUpdate

			_container.Bind<IUpdateInstaller>().To<ZipUpdateInstaller>().InSingletonScope();
			_container.Bind<IUpdateDownloader>().To<HttpUpdateDownloader>().InSingletonScope();
			_container.Bind<ILocalInfoProvider>().To<DefaultLocalInfoProvider>().InSingletonScope();

			// UPDATER
			_container.Bind<IUpdater>().To<AppUpdater>().InSingletonScope();

			#endregion

			#region ViewModels and Views

			// VIEWMODEL
			_container.Bind<IGamesFilter>().To<GamesFilter>().InSingletonScope();
			_container.Bind<GamesVM>().ToSelf().InSingletonScope();
			_container.Bind<SettingsVM>().ToSelf().InSingletonScope();
			_container.Bind<DownloadsVM>().ToSelf().InSingletonScope();

			_container.Bind<LauncherVM>().ToSelf().InSingletonScope();
			_container.Bind<UpdateViewModel>().ToSelf().InSingletonScope();
			_container.Bind<MainVM>().ToSelf().InSingletonScope();

			// WINDOW
			_container.Bind<UpdateWindow>().ToSelf().InSingletonScope();
			_container.Bind<MainWindow>().ToSelf().InSingletonScope();


			#endregion
		}

		private static void SwitchLanguage(CultureInfo lang)
		{
			DefaultLogger.Debug($"Begin switch language to {lang}");

			try
			{
				// The culture is set before the dictionary loads. If loading fails, the thread
				// keeps the new culture and the error is only logged.
				Thread.CurrentThread.CurrentUICulture = lang;

				// Setting Source loads the file at once: for en-US it is
				// Resources/Languages/en-US.xaml. A missing file throws into the catch below.
				var dict = new ResourceDictionary { Source = new Uri("Resources/Languages/" + lang.Name + ".xaml", UriKind.Relative) };

				// Only the first merged dictionary from the languages folder is replaced.
				var oldDict = Current.Resources.MergedDictionaries
					.Where(d => d.Source != null && d.Source.OriginalString.StartsWith("Resources/Languages/")).FirstOrDefault();

				if(oldDict != null) {
					int idx = Current.Resources.MergedDictionaries.IndexOf(oldDict);
					Current.Resources.MergedDictionaries.Remove(oldDict);
					// Reinserting at the same index keeps the dictionary's lookup precedence,
					// because later merged dictionaries win over earlier ones for the same key.
					Current.Resources.MergedDictionaries.Insert(idx, dict);
				}
				else {
					Current.Resources.MergedDictionaries.Add(dict);
				}

				// Raised before the setting is saved, so handlers see the new culture already
				// applied.
				LanguageChanged?.Invoke(Current, new EventArgs());

				// Language reads the CurrentUICulture set above, so this stores lang's LCID, which
				// the constructor restores on the next start.
				CysaRo.Properties.Settings.Default.DefaultLanguageLCID = Language.LCID;
				CysaRo.Properties.Settings.Default.Save();
				Current.MainWindow?.UpdateLayout();

				DefaultLogger.Debug("Launguage changed");
			}
			catch(Exception ex)
			{
				DefaultLogger.Error(ex, "Failed switch language! Continue work.");
			}
		}

		// fires when the language is switched
		public static event EventHandler LanguageChanged;

		#endregion
	}
}
