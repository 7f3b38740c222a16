/*
 * Declares migration-related enums and an EF Core context that opens one SQLite database file per
 * domain and user. Building the context first resolves the file path. Then, under a lock shared by
 * all instances, it creates the schema if the file does not exist yet. OnConfiguring later points
 * the SQLite provider at that same path.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using PrinoVex.Web.FileSystem.DataProvider.Model;
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;

namespace PrinoVex.Web.FileSystem.DataProvider.Model
{
    [Flags]
    public enum ItemType
    {
        Email = 1,
        Calendar = 2,
        Contact = 3,
        Document = 4
    }
    [Flags]
    public enum MigrationStatus
    {
        Pending = 2,
        Initiated = 4,
        Inprogress = 8,
        Paused = 16,
        Completed = 32,
        CompletedWithError = 64,
    }
    [Flags]
    public enum MigrationType
    {
        Full = 1,
        /// <summary>
        /// Evaluates to 3, so under Flags Delta also has the Full bit set.
        /// </summary>
        Delta = MigrationType.Full + 2
    }
}

namespace PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem
{
    public class FileSystemDataProvider : PrinoVex.Web.FileSystem.FileSystem.DataProvider.Model.BaseDbContext
    {
        readonly string DataBaseFileName;
        static object DatabaseLock;
        DbSet<FileDetails> _FileDetail;
        DbSet<FolderDetails> _FolderDetail;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public FileSystemDataProvider(string Domain, string UserEmail)
        {
            // The static lock serializes the existence check and creation across every instance,
            // so two contexts cannot both try to create a database at once.
            lock (DatabaseLock)
            {
                // Set before Database is touched, because resolving its services runs
                // OnConfiguring, which reads this path.
                DataBaseFileName = DataProviderHelper.GetDatabasePath(Domain, UserEmail);
                if (!(Database.GetService<IDatabaseCreator>() as RelationalDatabaseCreator).Exists())
                    Database.EnsureCreated();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static FileSystemDataProvider()
        {
            DatabaseLock = new object();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            optionsBuilder.UseSqlite("Filename=" + DataBaseFileName);
            base.OnConfiguring(optionsBuilder);
        }

        DbSet<FileDetails> FileDetail { [MethodImpl(MethodImplOptions.NoInlining)] get { return _FileDetail; } [MethodImpl(MethodImplOptions.NoInlining)] set { _FileDetail = value; } }
        DbSet<FolderDetails> FolderDetail { [MethodImpl(MethodImplOptions.NoInlining)] get { return _FolderDetail; } [MethodImpl(MethodImplOptions.NoInlining)] set { _FolderDetail = value; } }
    }
}
