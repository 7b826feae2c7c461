namespace LauncherCoreLibrary.Services
{
    /// <summary>
    /// Information about the web camera.
    /// </summary>
    public interface IWebCamInfo
    {
    }
}
