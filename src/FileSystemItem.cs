/*
 * Extends ProviderItem with file and folder details, passing the user email and wrapped item to
 * the base constructor.
 */
using System;
using PrinoVex.Web.Common;
namespace PrinoVex.Web.FileSystem
{
    public class FileSystemItem : ProviderItem
    {
        public bool IsFileAccessible;
        public bool IsFolder;
        public DateTime CreatedDate;
        public DateTime ModifiledDate;
        public long Size;
        public byte[] FileData;
        public string DestFileID;
        public FileSystemItem(string UserEmailID, object Item)
            : base(UserEmailID, Item)
        {
            // Both dates start at DateTime.MinValue rather than a real time.
            this.CreatedDate = DateTime.MinValue;
            this.ModifiledDate = DateTime.MinValue;
        }
    }
}
