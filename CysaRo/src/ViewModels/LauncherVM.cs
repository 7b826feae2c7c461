/*
 * Acts as the launcher's shell view model. It holds the games, settings, downloads and help view
 * models and tracks which one is shown in SelectedViewModel. Its commands switch views, toggle or
 * open the main menu pane, show help and pass a filter string to the injected games filter.
 * Selecting the downloads view starts a background loop that falls back to the games view once
 * DownloadsVM reports no downloads. The constructor shows the games view first, then reads a
 * version string and a build stamp from the executing assembly's file.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using CysaRo.Modules.GamesFilterModule;
using CysaRo.ViewModels.MainVMs;
using Prism.Commands;
using Prism.Mvvm;

namespace CysaRo.ViewModels
{
    public class LauncherVM : BindableBase
    {
        private DelegateCommand openClosePaneCommand;
        /// <summary>
        /// Created on first read and cached, so bindings always get the same command instance.
        /// </summary>
        public DelegateCommand OpenClosePaneCommand => openClosePaneCommand ?? (openClosePaneCommand = new DelegateCommand(OpenClosePane));
        
        private BindableBase _selectedViewModel;

        private DelegateCommand<BindableBase> setViewCommand;
        public DelegateCommand<BindableBase> SetViewCommand =>
            setViewCommand ?? (setViewCommand = new DelegateCommand<BindableBase>(SetView));

        public GamesVM GamesVM { get; }
        public SettingsVM SettingsVM { get; }
        public DownloadsVM DownloadsVM { get; }

        private DelegateCommand openPaneCommand;

        private DelegateCommand _showHelpCommand;

        private DelegateCommand<string> setGamesFilter;

        public HelpVM HelpVM { get; }

        public DelegateCommand ShowHelpCommand =>
            _showHelpCommand ?? (_showHelpCommand = new DelegateCommand(ShowHelp));

        public BindableBase SelectedViewModel
        {
            get => _selectedViewModel;
            set 
            { 
                // The check below runs even when SetProperty finds the value unchanged, so each
                // assignment of DownloadsVM starts its own polling task.
                SetProperty(ref _selectedViewModel, value); 
                if (value == DownloadsVM)
                {
                    // Polls every 100 ms on a pool thread. The loop ends once any setter call
                    // moves the selection off DownloadsVM, including its own switch to GamesVM.
                    Task.Run(() =>
                    {
                        while (_selectedViewModel == DownloadsVM)
                        {
                            if (!DownloadsVM.HasDownloads)
                                SelectedViewModel = GamesVM;
                            Task.Delay(100).Wait();
                        }
                    });
                }
            }
        }

        public bool MainMenuPaneIsOpen
        {
            get => _mainMenuPaneIsOpen;
            private set { SetProperty(ref _mainMenuPaneIsOpen, value); }
        }

        /// <summary>
        /// Starts true, so the menu pane is open when the launcher first shows.
        /// </summary>
        private bool _mainMenuPaneIsOpen = true;

        public LauncherVM(GamesVM gamesVm, SettingsVM settingsVm, DownloadsVM downloadsVM, HelpVM helpVM, IGamesFilter gamesFilter)
        {
            App.DefaultLogger.Debug("LauncherVM creating...");
            GamesVM = gamesVm;
            SettingsVM = settingsVm;
            DownloadsVM = downloadsVM;
            HelpVM = helpVM;
            _gamesFilter = gamesFilter;
            // The games view is the initial selection, and assigning through the property raises
            // change notification rather than only writing the field.
            SelectedViewModel = GamesVM;
            App.DefaultLogger.Debug("LauncherVM created...");
            LauncherVersion = GetLauncherVersion();
            BuildDate = GetBuildDate();
        }

        private string GetLauncherVersion() 
        {
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        private string GetBuildDate()
        {
            FileInfo fileInfo = new FileInfo(Assembly.GetExecutingAssembly().Location);
            // Uses the assembly file's creation time, formatted as two-digit day, month and year
            // with no separators.
            return fileInfo.CreationTime.ToString("ddMMyy");
        }

        private void SetView(BindableBase content)
        {
            // Choosing the view already shown does not reassign it. For the games view it runs
            // UnSelectGameCommand instead, and other views are left as they are.
            if (SelectedViewModel != content)
                SelectedViewModel = content;
            else
            {
                if (content == GamesVM)
                    GamesVM.UnSelectGameCommand.Execute();
            }
        }

        private void OpenClosePane()
        {
            MainMenuPaneIsOpen = !MainMenuPaneIsOpen;
        }

        private void ShowHelp()
        {
            HelpVM.ShowHelp();
        }


        public System.Windows.Input.ICommand OpenPaneCommand =>
            openPaneCommand ?? (openPaneCommand = new DelegateCommand(OpenPane));


        public System.Windows.Input.ICommand SetGamesFilter =>
            setGamesFilter ??
            (setGamesFilter = new DelegateCommand<string>(PerformSetGamesFilter));
        

        private readonly IGamesFilter _gamesFilter;
        
        
        private string launcherVersion;

        public string LauncherVersion
        {
            get { return launcherVersion; }
            set { SetProperty(ref launcherVersion, value); }
        }

        private string buildDate;

        public string BuildDate
        {
            get { return buildDate; }
            set { SetProperty(ref buildDate, value); }
        }


        private void OpenPane()
        {
            // Unlike OpenClosePane, this only opens the pane and never closes it.
            MainMenuPaneIsOpen = true;
        }

        private void PerformSetGamesFilter(string filter)
        {
            _gamesFilter.SetFilter(filter);
        }
        
        
    }
}
