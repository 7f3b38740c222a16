/*
 * FileDetails repository for one domain and user. It is internal, so it is built only inside this
 * assembly, as MasterFileSystemRepository does.
 */
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    internal class FileDetailsRepository : BaseFileSystemRepository<FileDetails>, IFileDetailRepository
    {
        #region Constructor

        public FileDetailsRepository(string DomainName, string UserEmail) : base(DomainName, UserEmail)
        {
        }

        #endregion Constructor
    }
}
