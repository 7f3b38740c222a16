using System;
using System.IO;

namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Locations of the application's data files.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The App_Data folder under the application's base directory.
        /// </summary>
        public static string GetAppDataFolderPath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
        }

        /// <summary>
        /// The App_Data subfolder named for the domain.
        /// </summary>
        public static string GetAppDataDomainPath(string domainName)
        {
            return Path.Combine(GetAppDataFolderPath(), domainName);
        }
    }
}
