namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// The store of games.
    /// </summary>
    public interface IStoreService
    {
    }
}
