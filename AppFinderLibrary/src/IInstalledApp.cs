/*
 * Exposes an app's display name and install location as read-only strings.
 */
namespace AppFinderLibrary
{
    public interface IInstalledApp
    {
        string DisplayName { get; }
        string Location { get; }
    }
}
