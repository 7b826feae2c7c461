namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// Information about the display.
    /// </summary>
    public interface IDisplayInfo
    {
    }
}
