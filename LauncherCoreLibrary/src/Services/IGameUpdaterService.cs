namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// Updates installed games.
    /// </summary>
    public interface IGameUpdaterService
    {
    }
}
