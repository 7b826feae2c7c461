namespace AldezoAuthServices
{
    /// <summary>
    /// Signs the user in.
    /// </summary>
    public interface IAuthentificationService
    {
    }
}
