/*
 * Implements that contract with properties assignable only during object initialization.
 */
namespace AppFinderLibrary
{
    public class InstalledApp : IInstalledApp
    {
        public string DisplayName { get; init; }
        public string Location { get; init; }
    }
}
