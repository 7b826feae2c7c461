using System.Collections.Generic;
using System.Globalization;
using Prism.Mvvm;

namespace CysaRo.ViewModels.MainVMs
{
    /// <summary>
    /// The languages the launcher offers and the one in use.
    /// </summary>
    public class SettingsVM : BindableBase
    {
        public IReadOnlyList<CultureInfo> Languages => App.Languages;

        /// <summary>
        /// Setting it switches the launcher's language.
        /// </summary>
        public CultureInfo Language
        {
            get => App.Language;
            set
            {
                App.Language = value;
                RaisePropertyChanged();
            }
        }
    }
}
