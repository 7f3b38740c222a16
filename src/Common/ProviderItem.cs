namespace PrinoVex.Web.Common
{
    /// <summary>
    /// An item read from a provider, with the email of the user it belongs to and the source
    /// object it was read from.
    /// </summary>
    public class ProviderItem
    {
        public ProviderItem(string UserEmailID, object Item)
        {
            this.UserEmailID = UserEmailID;
            this.Item = Item;
        }

        public string UserEmailID { get; }
        public object Item { get; }
        public string Path { get; set; }
        public long SizeEstimate { get; set; }
    }
}
