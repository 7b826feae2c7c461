using System;
using Prism.Mvvm;

namespace CysaRo.ViewModels.Auth
{
    /// <summary>
    /// Signing in; nothing in the launcher asks for it yet.
    /// </summary>
    public class AuthVM : BindableBase
    {
        /// <summary>
        /// Occurs when signing in is done.
        /// </summary>
        public event EventHandler Completed;
    }
}
