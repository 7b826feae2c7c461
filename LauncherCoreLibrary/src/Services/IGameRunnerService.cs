namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// Runs installed games.
    /// </summary>
    public interface IGameRunnerService
    {
    }
}
