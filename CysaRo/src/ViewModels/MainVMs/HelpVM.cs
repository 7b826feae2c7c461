using Prism.Mvvm;

namespace CysaRo.ViewModels.MainVMs
{
    /// <summary>
    /// Whether the short help is shown; the view closes it again on a click outside it.
    /// </summary>
    public class HelpVM : BindableBase
    {
        private bool _isOpen;

        public bool IsOpen
        {
            get => _isOpen;
            set => SetProperty(ref _isOpen, value);
        }

        public void ShowHelp()
        {
            IsOpen = true;
        }
    }
}
