/*
 * Entity for one source folder in the same per-user store. It pairs the local path with a
 * destination path and folder ID, a parent ID, and the same upload-tracking fields a file has.
 * FileStatus, declared here, is shared with the file entity. It takes its first three values from
 * MigrationStatus, so the two enums agree numerically up to Inprogress.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using PrinoVex.Web.FileSystem.DataProvider.Model;

namespace PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem
{
    /// <summary>
    /// Mapped to the table FolderDetail. No property carries Required, so FolderPath and the other
    /// strings may be stored as NULL.
    /// </summary>
    [Table("FolderDetail")]
    public class FolderDetails : BaseEntity
    {
        private long _FolderId;
        private string _FolderPath;
        private string _DesFolderPath;
        private DateTime? _CreationTime;
        private string _ParentId;
        private string _DestFolderID;
        private FileStatus _UploadStatus;
        private DateTime? _StartTime;
        private DateTime? _LastUploadedOn;
        private bool _Selected;
        private string _Error;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FolderDetails()
        {
        }

        public long FolderID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _FolderId; } [MethodImpl(MethodImplOptions.NoInlining)] set { _FolderId = value; } }
        public string FolderPath { [MethodImpl(MethodImplOptions.NoInlining)] get { return _FolderPath; } [MethodImpl(MethodImplOptions.NoInlining)] set { _FolderPath = value; } }
        public string DestinationFolderPath { [MethodImpl(MethodImplOptions.NoInlining)] get { return _DesFolderPath; } [MethodImpl(MethodImplOptions.NoInlining)] set { _DesFolderPath = value; } }
        public DateTime? CreationTime { [MethodImpl(MethodImplOptions.NoInlining)] get { return _CreationTime; } [MethodImpl(MethodImplOptions.NoInlining)] set { _CreationTime = value; } }
        public string ParentID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _ParentId; } [MethodImpl(MethodImplOptions.NoInlining)] set { _ParentId = value; } }
        public string DestFolderID { [MethodImpl(MethodImplOptions.NoInlining)] get { return _DestFolderID; } [MethodImpl(MethodImplOptions.NoInlining)] set { _DestFolderID = value; } }
        public FileStatus UploadStatus { [MethodImpl(MethodImplOptions.NoInlining)] get { return _UploadStatus; } [MethodImpl(MethodImplOptions.NoInlining)] set { _UploadStatus = value; } }
        public DateTime? StartTime { [MethodImpl(MethodImplOptions.NoInlining)] get { return _StartTime; } [MethodImpl(MethodImplOptions.NoInlining)] set { _StartTime = value; } }
        public DateTime? LastUploadedOn { [MethodImpl(MethodImplOptions.NoInlining)] get { return _LastUploadedOn; } [MethodImpl(MethodImplOptions.NoInlining)] set { _LastUploadedOn = value; } }
        public bool Selected { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Selected; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Selected = value; } }
        public string Error { [MethodImpl(MethodImplOptions.NoInlining)] get { return _Error; } [MethodImpl(MethodImplOptions.NoInlining)] set { _Error = value; } }
    }

    /// <summary>
    /// Not marked Flags, but every value is a distinct power of two. Past Inprogress the values
    /// part from MigrationStatus: FileStatus.Completed is 16, which read as a MigrationStatus is
    /// Paused, and Failed (32) reads as Completed. A numeric cast between the two enums therefore
    /// does not keep the meaning.
    /// </summary>
    public enum FileStatus
    {
        /// <summary>
        /// Takes 2 from MigrationStatus.Pending. A newly created entity's status is 0, which
        /// matches no member.
        /// </summary>
        Pending = MigrationStatus.Pending,
        Initialized = MigrationStatus.Initiated,
        Inprogress = MigrationStatus.Inprogress,
        Completed = 16,
        Failed = 32,
        Aborted = 64
    }
}
