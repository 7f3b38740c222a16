namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Marks a provider that signs in to its source; a local file system needs no sign-in.
    /// </summary>
    public interface IProviderAuthenticator
    {
    }
}
