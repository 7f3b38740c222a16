/*
 * Builds the paths of SQLite-style database files (".db") under the app-data folder and creates
 * missing folders first, so callers can open the file at once.
 */
using PrinoVex.Web.Common;
using System.IO;

namespace PrinoVex.Web.FileSystem.DataProvider
{
    public static class DataProviderHelper
    {
        public static string GetMasterDatabasePath(string domainName)
        {
            string MasterDatabasePath = Helper.GetAppDataDomainPath(domainName);

            if (!Directory.Exists(MasterDatabasePath))
                Directory.CreateDirectory(MasterDatabasePath);

            // The file name is joined with a backslash, unlike the forward slashes of
            // GetDatabasePath.
            MasterDatabasePath = MasterDatabasePath + @"\" + "MasterDatabase.db";
            return MasterDatabasePath;
        }

        public static string GetDatabasePath(string DomainName, string UserEmail)
        {
            string UserDatabasePath = Helper.GetAppDataFolderPath() + "/FileSystem/" + DomainName + "/" + UserEmail;

            if (!Directory.Exists(UserDatabasePath))
                Directory.CreateDirectory(UserDatabasePath);

            UserDatabasePath = UserDatabasePath + "/" + UserEmail + ".db";
            return UserDatabasePath;
        }
    }
}
