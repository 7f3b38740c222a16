// Stand-in for the Microsoft (OneDrive / SharePoint) document provider, which needs the Microsoft
// cloud service and its sign-in. Nothing of it is called here; it only lets
// MicrosoftDocumentProvider build.
namespace PrinoVex.Web.SysMicrosoft
{
    public class DocumentProvider
    {
    }
}
