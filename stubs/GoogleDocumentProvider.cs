// Stand-in for the Google Drive document provider, which needs the Google cloud service and its
// sign-in. Nothing of it is called here; it only lets GoogleDocumentProvider build.
namespace PrinoVex.Web.Google
{
    public class DocumentProvider
    {
    }
}
