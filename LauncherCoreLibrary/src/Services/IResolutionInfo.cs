namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// Information about the screen resolution.
    /// </summary>
    public interface IResolutionInfo
    {
    }
}
