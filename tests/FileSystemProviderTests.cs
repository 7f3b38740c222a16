/*
 * Exercises FileSystemProvider against files in a temporary folder: single reads by
 * ProviderSelect, chunked reading and rebuilding of a file, reading a folder and listing its
 * subfolders. ReadAllChunks drives ReadChunk the same way a copying loop would, so offsets and
 * data can be checked against the source bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrinoVex.Web.Common;
using Xunit;

namespace PrinoVex.Web.FileSystem.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own provider and temporary
    /// folder.
    /// </summary>
    public class FileSystemProviderTests
    {
        private readonly FileSystemProvider provider = new FileSystemProvider();
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        private string MakeFile(string name, int size)
        {
            string path = Path.Combine(folder, name);
            // Byte i holds i*7 cut to a byte, so byte 40 is 280-256 = 24; the pattern makes a
            // misplaced slice show up in the comparisons.
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)(i * 7)).ToArray());
            return path;
        }

        private List<ChunkData> ReadAllChunks(FileSystemItem item, long chunkSize)
        {
            ChunkData chunk = new ChunkData(chunkSize, item.SizeEstimate);
            List<ChunkData> chunks = new List<ChunkData>();
            // Each false return is one chunk; because the list keeps every reference and the
            // offsets asserted below differ, ReadChunk must hand back a new ChunkData through ref
            // each pass.
            while (!provider.ReadChunk(item, ref chunk))
            {
                chunks.Add(chunk);
            }
            return chunks;
        }

        [Fact]
        public void ReadGivesTheFileAndItsDataWithinChunkSize()
        {
            string path = MakeFile("a.txt", 10);

            FileSystemItem item = provider.Read(new ProviderSelect { ContentType = "Path=" + path + "|ChunkSize=10" });
            Assert.Equal(path, item.Path);
            Assert.Equal(10, item.SizeEstimate);
            Assert.True(item.IsFileAccessible);
            Assert.Equal(File.GetLastWriteTime(path), item.ModifiledDate);
            Assert.NotEqual(DateTime.MinValue, item.CreatedDate);
            Assert.Equal(File.ReadAllBytes(path), item.FileData);

            // With ChunkSize 10 a 10-byte file arrives with its data, with 9 only with its size,
            // so FileData is loaded only when the file fits in one chunk.
            FileSystemItem larger = provider.Read(new ProviderSelect { ContentType = "Path=" + path + "|ChunkSize=9" });
            Assert.Equal(10, larger.SizeEstimate);
            Assert.Null(larger.FileData);

            // A null ContentType yields null rather than an exception.
            Assert.Null(provider.Read(new ProviderSelect { ContentType = null }));

            string deep = Directory.CreateDirectory(Path.Combine(folder, new string('d', 120), new string('e', 120))).FullName;
            string longPath = Path.Combine(deep, "f.txt");
            File.WriteAllBytes(longPath, new byte[3]);
            Assert.Equal(3, provider.Read(new ProviderSelect { ContentType = "Path=" + longPath + "|ChunkSize=10" }).SizeEstimate);
        }

        [Fact]
        public void ReadChunkWalksTheFileInSlices()
        {
            string path = MakeFile("big.bin", 2500);
            byte[] bytes = File.ReadAllBytes(path);
            FileSystemItem item = provider.Read(new ProviderSelect { ContentType = "Path=" + path + "|ChunkSize=1000" });

            List<ChunkData> chunks = ReadAllChunks(item, 1000);

            // 2500 bytes at 1000 give three slices with inclusive ends, the last holding bytes
            // 2000 to 2499, 500 in all.
            Assert.Equal(new long[] { 0, 1000, 2000 }, chunks.Select(c => c.StartOffset));
            Assert.Equal(new long[] { 999, 1999, 2499 }, chunks.Select(c => c.EndOffset));
            Assert.Equal(bytes.Skip(2000).ToArray(), chunks[2].FileData);
            // Joined in order, the slices equal the file, so there are no gaps or overlaps.
            Assert.Equal(bytes, chunks.SelectMany(c => c.FileData).ToArray());
        }

        [Fact]
        public void WriteChunkRebuildsTheFile()
        {
            string path = MakeFile("big.bin", 2500);
            FileSystemItem item = provider.Read(new ProviderSelect { ContentType = "Path=" + path + "|ChunkSize=1000" });
            FileSystemItem copy = new FileSystemItem(null, null) { Path = Path.Combine(folder, "copy.bin") };

            foreach (ChunkData chunk in ReadAllChunks(item, 1000))
            {
                ChunkData written = chunk;
                Assert.True(provider.WriteChunk(copy, ref written));
            }

            Assert.Equal(File.ReadAllBytes(path), File.ReadAllBytes(copy.Path));

            // The parent folder of nowhere does not exist, and WriteChunk throws instead of making
            // it.
            ChunkData any = new ChunkData(1000, 1) { FileData = new byte[1] };
            FileSystemItem nowhere = new FileSystemItem(null, null) { Path = Path.Combine(folder, "missing", "x.bin") };
            Assert.Throws<ProviderException>(() => provider.WriteChunk(nowhere, ref any));
        }

        [Fact]
        public void ReadFolderGivesTheFolder()
        {
            FolderItem item = provider.ReadFolder(new ProviderSelect { ContentType = "Path=" + folder });
            Assert.Equal(folder, item.Path);
            Assert.Equal(Directory.GetCreationTime(folder), item.ItemDateTime);

            // Without a Path key ReadFolder throws, while FolderIterator.Initialize below only
            // returns false.
            Assert.Throws<ProviderException>(() => provider.ReadFolder(new ProviderSelect { ContentType = "Folder=" + folder }));
        }

        [Fact]
        public void FolderIteratorListsTheImmediateSubfolders()
        {
            // Only a and b are expected: nested sits one level deeper and file.txt is not a
            // folder.
            Directory.CreateDirectory(Path.Combine(folder, "a", "nested"));
            Directory.CreateDirectory(Path.Combine(folder, "b"));
            MakeFile("file.txt", 1);

            FileSystemProvider.FolderIterator iterator = new FileSystemProvider.FolderIterator();
            Assert.True(iterator.Initialize(new ProviderQuery { ContentType = "Path=" + folder }));
            Assert.Equal(new[] { "a", "b" }, iterator.GetPageData().Select(f => Path.GetFileName(f.Path)).OrderBy(n => n));

            Assert.False(new FileSystemProvider.FolderIterator().Initialize(new ProviderQuery { ContentType = "Folder=" + folder }));
        }
    }
}
