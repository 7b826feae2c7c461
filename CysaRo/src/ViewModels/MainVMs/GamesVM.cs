using System;
using System.Collections.Generic;
using System.Linq;
using CysaRo.Modules.GamesFilterModule;
using LauncherCoreLibrary.Entities;
using LauncherCoreLibrary.Services;
using Prism.Commands;
using Prism.Mvvm;

namespace CysaRo.ViewModels.MainVMs
{
    /// <summary>
    /// The games from the server whose title contains the filter text, ignoring case, and the
    /// game whose details are shown.
    /// </summary>
    public class GamesVM : BindableBase
    {
        private readonly IApiService _apiService;
        private readonly IGamesFilter _gamesFilter;
        private IReadOnlyList<GameInfo> _games;
        private GameInfo _selectedGame;
        private DelegateCommand _unSelectGameCommand;

        public GamesVM(IApiService apiService, IGamesFilter gamesFilter)
        {
            _apiService = apiService;
            _gamesFilter = gamesFilter;
            _gamesFilter.FilterChanged += (s, e) => FilterGames();
            FilterGames();
        }

        public IReadOnlyList<GameInfo> Games
        {
            get => _games;
            private set => SetProperty(ref _games, value);
        }

        /// <summary>
        /// Null while the list is shown rather than a game's details.
        /// </summary>
        public GameInfo SelectedGame
        {
            get => _selectedGame;
            set => SetProperty(ref _selectedGame, value);
        }

        public DelegateCommand UnSelectGameCommand =>
            _unSelectGameCommand ?? (_unSelectGameCommand = new DelegateCommand(() => SelectedGame = null));

        private void FilterGames()
        {
            Games = _apiService.Games
                .Where(x => x.Title.Contains(_gamesFilter.Filter, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }
    }
}
