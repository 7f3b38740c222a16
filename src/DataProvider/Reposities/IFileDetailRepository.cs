using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    /// <summary>
    /// The file rows of one user's database.
    /// </summary>
    public interface IFileDetailRepository : IBaseRepository<FileDetails>
    {
    }
}
