namespace LauncherCoreLibrary.Services.Impls
{
    /// <summary>
    /// Bound by the launcher; nothing in the program asks more of it yet.
    /// </summary>
    public class DisplayInfo : IDisplayInfo
    {
    }
}
