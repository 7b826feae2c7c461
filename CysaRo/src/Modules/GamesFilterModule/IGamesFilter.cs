using System;

namespace CysaRo.Modules.GamesFilterModule
{
    /// <summary>
    /// Holds the text that the games list is filtered by.
    /// </summary>
    public interface IGamesFilter
    {
        /// <summary>
        /// Gets the filter text; empty shows every game.
        /// </summary>
        string Filter { get; }

        /// <summary>
        /// Occurs when the filter text is set.
        /// </summary>
        event EventHandler FilterChanged;

        /// <summary>
        /// Keeps the text and has the games filtered by it again.
        /// </summary>
        void SetFilter(string filter);
    }
}
