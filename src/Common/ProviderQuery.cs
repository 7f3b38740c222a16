namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Queries a list of items; ContentType holds the provider's '|'-separated "Key=Value" parts.
    /// </summary>
    public class ProviderQuery
    {
        public string ContentType { get; set; }
    }
}
