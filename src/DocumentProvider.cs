/*
 * Declares Google and Microsoft document providers in this namespace. Each has only an empty
 * constructor, so all behavior comes from its base class.
 */
using log4net;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.DataProvider;
using PrinoVex.Web.FileSystem.Resource;

namespace PrinoVex.Web.FileSystem
{
    public class GoogleDocumentProvider : PrinoVex.Web.Google.DocumentProvider
    {
        #region Constructor

        public GoogleDocumentProvider()
        {
        }

        #endregion
    }

    public class MicrosoftDocumentProvider : PrinoVex.Web.SysMicrosoft.DocumentProvider
    {
        #region Constructor

        public MicrosoftDocumentProvider()
        {
        }

        #endregion
    }
}
