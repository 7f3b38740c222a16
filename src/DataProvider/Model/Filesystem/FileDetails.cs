/*
 * Entity for one source file kept in a per-user SQLite store: its path, type, size, timestamps,
 * destination identifiers and upload progress. Each value sits in a private field behind a
 * property whose getter and setter are marked not to be inlined. The data annotations shape the
 * mapped table and its columns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using PrinoVex.Web.FileSystem.DataProvider.Model;

namespace PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem
{
    /// <summary>
    /// Maps the entity to a table named FileDetails. Columns take the public property names, so the
    /// columns are CreatedTime and ModfiedTime even though the fields behind them are _CreatedDate
    /// and _LastModified.
    /// </summary>
    [Table("FileDetails")]
    public class FileDetails : BaseEntity
    {
        private long _FileId;
        private string _FilePath;
        private string _FileExtenstion;
        private string _MimeType;
        private DateTime? _CreatedDate;
        private DateTime? _LastModified;
        private long? _Filesize;
        private string _DesParentid;
        private string _DestFileID;
        private FileStatus _UploadStatus;
        private DateTime? _StartTime;
        private DateTime? _LastUploadedOn;
        private string _Error;
        private bool _Selected;

        /// <summary>
        /// This is a public field, not a property, and EF Core's conventions map properties, so it
        /// gets no column by convention.
        /// </summary>
        public long FileVersionNumber;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileDetails()
        {
        }

        public long FileID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _FileId; } [MethodImpl(MethodImplOptions.NoInlining)] set { _FileId = value; } }
        /// <summary>
        /// Required makes the FilePath column NOT NULL, so saving an entity with a null path fails.
        /// </summary>
        [Required]
        public string FilePath { [MethodImpl(MethodImplOptions.NoInlining)] get { return _FilePath; } [MethodImpl(MethodImplOptions.NoInlining)] set { _FilePath = value; } }
        public string FileExtenstion { [MethodImpl(MethodImplOptions.NoInlining)] get { return _FileExtenstion; } [MethodImpl(MethodImplOptions.NoInlining)] set { _FileExtenstion = value; } }
        public string MimeType { [MethodImpl(MethodImplOptions.NoInlining)] get { return _MimeType; } [MethodImpl(MethodImplOptions.NoInlining)] set { _MimeType = value; } }
        public DateTime? CreatedTime { [MethodImpl(MethodImplOptions.NoInlining)] get { return _CreatedDate; } [MethodImpl(MethodImplOptions.NoInlining)] set { _CreatedDate = value; } }
        public DateTime? ModfiedTime { [MethodImpl(MethodImplOptions.NoInlining)] get { return _LastModified; } [MethodImpl(MethodImplOptions.NoInlining)] set { _LastModified = value; } }
        /// <summary>
        /// Stores the size with the column type LARGEINT; null is allowed and is stored as NULL.
        /// </summary>
        [Column(TypeName = "LARGEINT")]
        public long? FileSize { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Filesize; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Filesize = value; } }
        public string DestParentID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _DesParentid; } [MethodImpl(MethodImplOptions.NoInlining)] set { _DesParentid = value; } }
        public string DestFileID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _DestFileID; } [MethodImpl(MethodImplOptions.NoInlining)] set { _DestFileID = value; } }
        /// <summary>
        /// Stored as the enum's integer value: Pending 2, Initialized 4, Inprogress 8, Completed
        /// 16, Failed 32, Aborted 64.
        /// </summary>
        public FileStatus UploadStatus { [MethodImpl(MethodImplOptions.NoInlining)] get { return _UploadStatus; } [MethodImpl(MethodImplOptions.NoInlining)] set { _UploadStatus = value; } }
        public DateTime? StartTime { [MethodImpl(MethodImplOptions.NoInlining)] get { return _StartTime; } [MethodImpl(MethodImplOptions.NoInlining)] set { _StartTime = value; } }
        public DateTime? LastUploadedOn { [MethodImpl(MethodImplOptions.NoInlining)] get { return _LastUploadedOn; } [MethodImpl(MethodImplOptions.NoInlining)] set { _LastUploadedOn = value; } }
        public string Error { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Error; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Error = value; } }
        public bool Selected { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Selected; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Selected = value; } }
    }
}
