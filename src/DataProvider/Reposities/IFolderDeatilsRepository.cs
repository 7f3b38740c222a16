using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    /// <summary>
    /// The folder rows of one user's database.
    /// </summary>
    public interface IFolderDeatilsRepository : IBaseRepository<FolderDetails>
    {
    }
}
