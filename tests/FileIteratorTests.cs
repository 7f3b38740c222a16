/*
 * Lists files through FileSystemProvider's query read and checks which names the extension list
 * and filter settings let through. The first case relies on the settings copied beside the build
 * output; the theory writes its own ext_bin.csv naming .dat and a filter.xml built from its
 * arguments into a fresh folder and points the working directory there. Names are compared after
 * an ordinal sort.
 */
using System;
using System.IO;
using System.Linq;
using PrinoVex.Web.Common;
using Xunit;

namespace PrinoVex.Web.FileSystem.Tests
{
    /// <summary>
    /// FileIterator reads ext_bin.csv and filter.xml from the working directory, which these tests
    /// change; being one class, they never run side by side.
    /// </summary>
    public class FileIteratorTests : IDisposable
    {
        /// <summary>
        /// Include='False' turns the size or date rule off, leaving the extension rule alone to
        /// decide.
        /// </summary>
        private const string NoSize = "Include='False' From='0' To='0' Type='Greater'";
        private const string NoDate = "Include='False' From='null' To='null' Type='Created'";
        private const string January2020 = "From='2020-01-01' To='2020-01-31'";

        /// <summary>
        /// Captured when xUnit makes the instance for a test, so Dispose puts the working directory
        /// back after that test.
        /// </summary>
        private readonly string previousDirectory = Environment.CurrentDirectory;
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose()
        {
            Environment.CurrentDirectory = previousDirectory;
        }

        private string[] ListFiles(string path)
        {
            IPageIterator<FileSystemItem> iterator = new FileSystemProvider().Read(new ProviderQuery { ContentType = "Path=" + path + "|ChunkSize=4096" });
            // Ordinal order puts uppercase first, so README comes before a.txt.
            return iterator.GetPageData().Select(f => Path.GetFileName(f.Path)).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        private void MakeFile(string name, int size)
        {
            File.WriteAllBytes(Path.Combine(folder, name), new byte[size]);
        }

        [Fact]
        public void ShippedFilterLeavesOutBinaryExtensions()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            MakeFile("a.txt", 1);
            MakeFile("b.exe", 1);
            MakeFile("README", 1);

            // b.exe is dropped by the shipped extension list while README, with no extension, is
            // kept.
            Assert.Equal(new[] { "README", "a.txt" }, ListFiles(folder));

            string deep = Directory.CreateDirectory(Path.Combine(folder, new string('d', 120), new string('e', 120))).FullName;
            File.WriteAllBytes(Path.Combine(deep, "f.txt"), new byte[1]);
            Assert.Equal(new[] { "f.txt" }, ListFiles(deep));
        }

        /// <summary>
        /// Sizes are a.txt 10, b.log 100, c.dat 1000 and d.md 1000 bytes. Inc keeps only the listed
        /// .dat; Exc drops c.dat, then Greater than 50 leaves b.log and d.md, Less than 50 leaves
        /// a.txt, and 50 to 500 leaves b.log. Every date case leaves b.log, whose write time is set
        /// inside January 2020, and From='null' leaves the range open at its start.
        /// </summary>
        [Theory]
        [InlineData("Inc", NoSize, NoDate, "c.dat")]
        [InlineData("Exc", "Include='True' From='50' To='0' Type='Greater'", NoDate, "b.log d.md")]
        [InlineData("Exc", "Include='True' From='50' To='0' Type='Less'", NoDate, "a.txt")]
        [InlineData("Exc", "Include='True' From='50' To='500' Type='Greater'", NoDate, "b.log")]
        [InlineData("Exc", NoSize, "Include='True' " + January2020 + " Type='Created'", "b.log")]
        [InlineData("Exc", NoSize, "Include='True' " + January2020 + " Type='Modified'", "b.log")]
        [InlineData("Exc", NoSize, "Include='True' From='null' To='2020-01-31' Type='Modified'", "b.log")]
        public void FilterSelectsTheFiles(string incExc, string size, string date, string expected)
        {
            string settings = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(settings, "ext_bin.csv"), ".dat\n");
            File.WriteAllText(Path.Combine(settings, "filter.xml"), "<Filter><FileExtension Include='True' IncExc='" + incExc + "'/><Size " + size + "/><Date " + date + "/></Filter>");
            Environment.CurrentDirectory = settings;
            MakeFile("a.txt", 10);
            MakeFile("b.log", 100);
            MakeFile("c.dat", 1000);
            MakeFile("d.md", 1000);
            // On Linux a file's creation time is the older of its change and write times.
            File.SetLastWriteTime(Path.Combine(folder, "b.log"), new DateTime(2020, 1, 15, 12, 0, 0));

            Assert.Equal(expected.Split(' '), ListFiles(folder));
        }

        [Fact]
        public void MissingFolderThrows()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            Assert.Throws<ProviderException>(() => ListFiles(Path.Combine(folder, "missing")));
        }
    }
}
