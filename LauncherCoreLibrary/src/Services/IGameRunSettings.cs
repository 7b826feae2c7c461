namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// Settings that games are run with.
    /// </summary>
    public interface IGameRunSettings
    {
    }
}
