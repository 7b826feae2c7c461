using Prism.Mvvm;

namespace CysaRo.ViewModels
{
    /// <summary>
    /// The main window's content: the preparation first, then the launcher once it is done.
    /// </summary>
    public class MainVM : BindableBase
    {
        private BindableBase _currentViewModel;

        public MainVM(PrepareVM prepareVM, LauncherVM launcherVM)
        {
            CurrentViewModel = prepareVM;
            prepareVM.Completed += (s, e) => CurrentViewModel = launcherVM;
            prepareVM.Start();
        }

        public BindableBase CurrentViewModel
        {
            get => _currentViewModel;
            private set => SetProperty(ref _currentViewModel, value);
        }
    }
}
