#if NETFRAMEWORK
namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Lets net48 compile <c>init</c> accessors; newer frameworks declare this type themselves.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
#endif
