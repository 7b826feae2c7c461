/*
 * Holds the text that GamesVM filters game titles by, and tells subscribers each time it is set.
 */
using System;

namespace CysaRo.Modules.GamesFilterModule
{
    public class GamesFilter : IGamesFilter
    {
        public string Filter { get; private set; } = "";

        public event EventHandler FilterChanged;

        public void SetFilter(string filter)
        {
            // Null is stored as empty, and the empty string is contained in every title, so every
            // game is shown.
            Filter = filter ?? "";
            FilterChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
