/*
 * Groups the file and folder repositories of one domain and user behind one object; both
 * properties stay settable, so either repository can be replaced.
 */
using Microsoft.EntityFrameworkCore;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    public class MasterFileSystemRepository : IMasterFileSystemRepository
    {
        #region Public Propertie

        public IFileDetailRepository FileDetailsRepo { get; set; }
        public IFolderDeatilsRepository FolderDeatilsRepo { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Both repositories get the same domain and user, so they reach the same user's data.
        /// </summary>
        public MasterFileSystemRepository(string DomainName, string UserEmail)
        {
            FileDetailsRepo = new FileDetailsRepository(DomainName, UserEmail);
            FolderDeatilsRepo = new FolderDetailsRepository(DomainName, UserEmail);
        }

        #endregion Constructor
    }
}
