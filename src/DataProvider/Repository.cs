/*
 * Entry point to the file-system repositories. It keeps the domain and user given at construction
 * and builds a MasterFileSystemRepository for them. GetFileSystemRepo reaches other users within
 * the same domain.
 */
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;
using PrinoVex.Web.FileSystem.DataProvider.Reposities;

namespace PrinoVex.Web.FileSystem.DataProvider
{
    public class Repository : IRepository
    {
        #region Public Propertie
        public IMasterFileSystemRepository MasterFileSysRepo { get; private set; }
        public string DomainName { get; private set; }
        public string UserEmail { get; private set; }

        #endregion

        #region Constructor

        public Repository(string DomainName, string UserEmail)
        {
            this.DomainName = DomainName;
            this.UserEmail = UserEmail;

            // Built once here, so MasterFileSysRepo always serves the constructor's user.
            MasterFileSysRepo = new MasterFileSystemRepository(DomainName, UserEmail);
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// The repositories of one user of this domain, kept in that user's own database.
        /// </summary>
        public IMasterFileSystemRepository GetFileSystemRepo(string UserEmail)
        {
            // The parameter hides the UserEmail property, so the given email is used. Each call
            // builds a new instance, and nothing is cached.
            return new MasterFileSystemRepository(DomainName, UserEmail);
        }

        #endregion Public Methods
    }
}
