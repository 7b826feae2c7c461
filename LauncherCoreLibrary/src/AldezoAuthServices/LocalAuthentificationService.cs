namespace AldezoAuthServices
{
    /// <summary>
    /// Signs the user in on this machine; bound by the launcher, nothing in the program asks more of it yet.
    /// </summary>
    public class LocalAuthentificationService : IAuthentificationService
    {
    }
}
