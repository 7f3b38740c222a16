/*
 * Groups a file repository and a folder repository so that callers holding one object reach both
 * stores.
 */
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;
using PrinoVex.Web.FileSystem.DataProvider;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    public interface IMasterFileSystemRepository
    {
        IFileDetailRepository FileDetailsRepo { get; }
        IFolderDeatilsRepository FolderDeatilsRepo { get; }
    }
}
