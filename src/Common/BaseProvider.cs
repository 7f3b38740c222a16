namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Base of the providers; each one supplies the three reads.
    /// </summary>
    public abstract class BaseProvider<T> : IProvider<T>
    {
        public abstract T Read(ProviderSelect ProviderSelect);
        public abstract IPageIterator<T> Read(ProviderQuery ProviderQuery);
        public abstract FolderItem ReadFolder(ProviderSelect ProviderSelect);
    }
}
