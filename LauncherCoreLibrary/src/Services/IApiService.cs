using System.Collections.Generic;
using LauncherCoreLibrary.Entities;

namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// Gives what the launcher's server offers.
    /// </summary>
    public interface IApiService
    {
        /// <summary>
        /// Gets the games that the launcher lists.
        /// </summary>
        IReadOnlyList<GameInfo> Games { get; }
    }
}
