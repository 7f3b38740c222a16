namespace PrinoVex.Web.Common
{
    /// <summary>
    /// Selects one item; ContentType holds the provider's '|'-separated "Key=Value" parts.
    /// </summary>
    public class ProviderSelect
    {
        public string ContentType { get; set; }
    }
}
