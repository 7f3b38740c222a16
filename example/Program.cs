/*
 * Takes four arguments, resolves the source and destination to full paths, and moves the working
 * directory to the build output before any provider is made. The source folder and the subfolders
 * FolderIterator lists are inserted as Pending folder rows first. Each file the listing query
 * returns is then read again by path, inserted as a Pending row, copied chunk by chunk to a file
 * of the same name in the destination, and updated to Completed or Failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem;
using PrinoVex.Web.FileSystem.DataProvider;
using PrinoVex.Web.FileSystem.DataProvider.Model.Filesystem;
using PrinoVex.Web.FileSystem.DataProvider.Reposities;

// Does a migration host's part: copies a folder's files through FileSystemProvider, chunk by
// chunk, and records the folders and files in the user's database.
const int ChunkSize = 4096;
// Fewer than four arguments print usage and exit with 1; extra arguments are ignored.
if (args.Length < 4)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- <source-folder> <destination-folder> <domain> <user-email>");
    return 1;
}
string source = Path.GetFullPath(args[0]);
string destination = Path.GetFullPath(args[1]);
// WriteChunk throws ProviderException when the target's folder is missing, so the destination must
// exist before any copy starts.
Directory.CreateDirectory(destination);
// FileIterator reads ext_bin.csv and filter.xml from the working directory; they are copied here.
Environment.CurrentDirectory = AppContext.BaseDirectory;

FileSystemProvider provider = new FileSystemProvider();
IRepository repository = new Repository(args[2], args[3]);
IMasterFileSystemRepository userRepo = repository.GetFileSystemRepo(args[3]);

// The root comes from ReadFolder so it gets a row of its own; FolderIterator gives only the
// immediate subfolders, so deeper folders get no row.
List<FolderItem> folders = new List<FolderItem> { provider.ReadFolder(new ProviderSelect { ContentType = "Path=" + source }) };
FileSystemProvider.FolderIterator folderIterator = new FileSystemProvider.FolderIterator();
folderIterator.Initialize(new ProviderQuery { ContentType = "Path=" + source });
folders.AddRange(folderIterator.GetPageData());
foreach (FolderItem folder in folders)
{
    userRepo.FolderDeatilsRepo.Insert(new FolderDetails { FolderPath = folder.Path, CreationTime = folder.ItemDateTime, UploadStatus = FileStatus.Pending });
    Console.WriteLine($"folder {folder.Path}");
}

foreach (FileSystemItem listed in provider.Read(new ProviderQuery { ContentType = $"Path={source}|ChunkSize={ChunkSize}" }).GetPageData())
{
    FileSystemItem item = provider.Read(new ProviderSelect { ContentType = $"Path={listed.Path}|ChunkSize={ChunkSize}" });
    FileDetails row = new FileDetails
    {
        FilePath = item.Path,
        FileExtenstion = Path.GetExtension(item.Path),
        FileSize = item.SizeEstimate,
        CreatedTime = item.CreatedDate,
        ModfiedTime = item.ModifiledDate,
        UploadStatus = FileStatus.Pending,
        StartTime = DateTime.Now
    };
    userRepo.FileDetailsRepo.Insert(row);

    FileSystemItem copy = new FileSystemItem(args[3], null) { Path = Path.Combine(destination, Path.GetFileName(item.Path)) };
    int chunks = 0;
    try
    {
        ChunkData chunk = new ChunkData(ChunkSize, item.SizeEstimate);
        // ReadChunk returns true once no chunk is left, so a 10000-byte file at 4096 gives chunks
        // 0-4095, 4096-8191 and 8192-9999, and chunks ends at 3.
        while (!provider.ReadChunk(item, ref chunk))
        {
            provider.WriteChunk(copy, ref chunk);
            chunks++;
        }
        row.UploadStatus = FileStatus.Completed;
        row.LastUploadedOn = DateTime.Now;
    }
    catch (ProviderException ex)
    {
        // Only ProviderException is caught here; chunks keeps the count written before the
        // failure.
        row.UploadStatus = FileStatus.Failed;
        row.Error = ex.Message;
    }
    userRepo.FileDetailsRepo.Update(row);
    Console.WriteLine($"file {Path.GetFileName(item.Path)}: {item.SizeEstimate} bytes, {chunks} chunks, {row.UploadStatus}");
}

Console.WriteLine($"rows: {userRepo.FileDetailsRepo.GetCount()} files, {userRepo.FolderDeatilsRepo.GetCount()} folders");
return 0;
