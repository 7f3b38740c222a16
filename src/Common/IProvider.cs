namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Reads items and folders from a migration source.
    /// </summary>
    public interface IProvider<T>
    {
        T Read(ProviderSelect ProviderSelect);
        IPageIterator<T> Read(ProviderQuery ProviderQuery);
        FolderItem ReadFolder(ProviderSelect ProviderSelect);
    }
}
