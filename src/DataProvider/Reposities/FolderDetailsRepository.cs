/*
 * FolderDetails repository for one domain and user; all operations come from BaseRepository
 * through BaseFileSystemRepository.
 */
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    public class FolderDetailsRepository : BaseFileSystemRepository<FolderDetails>, IFolderDeatilsRepository
    {
        #region Constructor

        public FolderDetailsRepository(string DomainName, string UserEmail) : base(DomainName, UserEmail)
        {
        }

        #endregion Constructor
    }
}
