/*
 * Contract for getting a file-system repository for one user email, within the domain exposed as
 * DomainName.
 */
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider.Reposities;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.DataProvider;

namespace PrinoVex.Web.FileSystem.DataProvider
{
    public interface IRepository
    {
        string DomainName { get; }
        IMasterFileSystemRepository GetFileSystemRepo(string UserEmail);
    }
}
