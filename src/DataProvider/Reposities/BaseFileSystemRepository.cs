/*
 * Ties BaseRepository to one domain and user, which are fixed at construction.
 */
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;

namespace PrinoVex.Web.FileSystem.DataProvider.Reposities
{
    public class BaseFileSystemRepository<T> : BaseRepository<T> where T : BaseEntity
    {
        #region Private Data Members

        private readonly string DomainName;
        private readonly string UserEmail;

        #endregion Private Data Members

        #region Constructor

        public BaseFileSystemRepository(string DomainName, string UserEmail)
        {
            this.DomainName = DomainName;
            this.UserEmail = UserEmail;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Each call builds a new FileSystemDataProvider, so every BaseRepository operation runs on
        /// its own context and nothing stays tracked between calls.
        /// </summary>
        public override DbContext GetDbContext()
        {
            return new FileSystemDataProvider(DomainName, UserEmail);
        }

        #endregion Public Methods
    }
}
