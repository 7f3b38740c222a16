/*
 * Checks the per-user SQLite databases Repository opens through Entity Framework Core, kept under
 * App_Data/FileSystem/domain/user beneath the base directory and left in place after the tests.
 * Rows are inserted, searched, updated and deleted through the file and folder repositories, then
 * failures are provoked: a missing required path, changes to a removed row, and a database whose
 * folder is unusable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using PrinoVex.Web.FileSystem.DataProvider;
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;
using Xunit;

namespace PrinoVex.Web.FileSystem.Tests
{
    /// <summary>
    /// Each test takes a domain of its own, so no two share a database.
    /// </summary>
    public class RepositoryTests
    {
        /// <summary>
        /// xUnit makes an instance per test, so each test gets a 32-digit domain of its own.
        /// </summary>
        private readonly string domain = "domain-" + Guid.NewGuid().ToString("N");

        [Fact]
        public void FileRowsAreTracked()
        {
            Repository repository = new Repository(domain, "user@example.com");
            var files = repository.MasterFileSysRepo.FileDetailsRepo;
            files.Insert(new FileDetails { FilePath = "/src/a.txt", FileSize = 10, UploadStatus = FileStatus.Pending });
            files.Insert(new FileDetails { FilePath = "/src/b.txt", FileSize = 20, UploadStatus = FileStatus.Pending });

            Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "App_Data", "FileSystem", domain, "user@example.com", "user@example.com.db")));
            Assert.Equal(2, files.GetCount());
            // Two positive, distinct IDs show the database assigns each row's key.
            Assert.Equal(2, files.GetAll().Select(f => f.ID).Where(id => id > 0).Distinct().Count());

            FileDetails row = files.Search(f => f.FilePath == "/src/b.txt").Single();
            Assert.Equal(20, row.FileSize);
            row.UploadStatus = FileStatus.Completed;
            files.Update(row);
            Assert.Equal(FileStatus.Completed, files.GetByID(row.ID).UploadStatus);

            // After Delete, GetByID returns null and the count falls to one.
            files.Delete(row);
            Assert.Null(files.GetByID(row.ID));
            Assert.Equal(1, files.GetCount());
        }

        [Fact]
        public void FolderRowsAreTracked()
        {
            var folders = new Repository(domain, "user@example.com").MasterFileSysRepo.FolderDeatilsRepo;
            folders.Insert(new FolderDetails { FolderPath = "/src/docs", UploadStatus = FileStatus.Pending });

            Assert.Equal(FileStatus.Pending, folders.Search(f => f.FolderPath == "/src/docs").Single().UploadStatus);
        }

        [Fact]
        public void EachUserHasOwnRows()
        {
            IRepository repository = new Repository(domain, "first@example.com");
            repository.GetFileSystemRepo("first@example.com").FileDetailsRepo.Insert(new FileDetails { FilePath = "/src/a.txt" });

            Assert.Equal(1, repository.GetFileSystemRepo("first@example.com").FileDetailsRepo.GetCount());
            // Another email on the same Repository reaches separate rows, empty here.
            Assert.Equal(0, repository.GetFileSystemRepo("second@example.com").FileDetailsRepo.GetCount());
        }

        [Fact]
        public void FileRowWithoutPathIsRefused()
        {
            var files = new Repository(domain, "user@example.com").MasterFileSysRepo.FileDetailsRepo;

            // A row with no FilePath fails at save with DbUpdateException and, per the count,
            // nothing is kept.
            Assert.Throws<DbUpdateException>(() => files.Insert(new FileDetails { FileSize = 1 }));
            Assert.Equal(0, files.GetCount());
        }

        [Fact]
        public void ChangingARemovedRowThrows()
        {
            var files = new Repository(domain, "user@example.com").MasterFileSysRepo.FileDetailsRepo;
            files.Insert(new FileDetails { FilePath = "/src/a.txt" });
            FileDetails row = files.GetAll().Single();
            // The row is deleted through a fresh copy from GetByID; row keeps the old key, so each
            // change below touches no row and Entity Framework Core raises
            // DbUpdateConcurrencyException, for single rows and lists alike.
            files.Delete(files.GetByID(row.ID));

            Assert.Throws<DbUpdateConcurrencyException>(() => files.Update(row));
            Assert.Throws<DbUpdateConcurrencyException>(() => files.Update(new List<FileDetails> { row }));
            Assert.Throws<DbUpdateConcurrencyException>(() => files.Delete(row));
            Assert.Throws<DbUpdateConcurrencyException>(() => files.Delete(new List<FileDetails> { row }));
        }

        [Fact]
        public void UnusableDatabaseThrows()
        {
            string domainFolder = Path.Combine(AppContext.BaseDirectory, "App_Data", "FileSystem", domain);
            Directory.CreateDirectory(domainFolder);
            // An empty file sits where the user's folder would go, so the first insert fails with
            // IOException.
            File.WriteAllText(Path.Combine(domainFolder, "file@example.com"), "");
            Assert.Throws<IOException>(() => new Repository(domain, "file@example.com").MasterFileSysRepo.FileDetailsRepo.Insert(new FileDetails { FilePath = "/src/a.txt" }));

            var context = new FileSystemDataProvider(domain, "user@example.com");
            Directory.Delete(Path.Combine(domainFolder, "user@example.com"), true);
            // Pooled connections are dropped so SaveChanges must open the database anew, which
            // fails with SqliteException now that its folder is gone.
            SqliteConnection.ClearAllPools();
            context.Add(new FileDetails { FilePath = "/src/a.txt" });
            Assert.Throws<SqliteException>(() => context.SaveChanges());
        }
    }
}
