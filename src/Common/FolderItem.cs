using System;

namespace PrinoVex.Web.Common
{
    /// <summary>
    /// A folder read from a provider, with its date.
    /// </summary>
    public class FolderItem : ProviderItem
    {
        public FolderItem(string UserEmailID, object Item)
            : base(UserEmailID, Item)
        {
        }

        public DateTime ItemDateTime { get; set; }
    }
}
