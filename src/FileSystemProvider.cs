/*
 * Reads files and folders from the local file system for a provider framework: single-file
 * metadata with optional whole-file loading, chunked reads and writes by byte offset,
 * single-folder lookups, and iterators over subfolders and over files filtered by extension, size
 * and date. Read(ProviderSelect) and FileIterator.Initialize parse the same '|'-separated
 * "Key=Value" ContentType for Path and ChunkSize. ReadChunk and WriteChunk share the ChunkData
 * carrier: ReadChunk derives byte offsets from ChunkIndex and ChuckSize and advances the index,
 * and WriteChunk writes the data back at StartOffset. FileIterator needs Initialize before
 * GetPageData, because Initialize loads the extension list and filter settings from the resource
 * files its constructor points at. Read(ProviderSelect) reports failures through the static
 * ThrowExceptionEvent, while the other methods wrap them in ProviderException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using PrinoVex.Web.Common;
using PrinoVex.Web.FileSystem.Resource;


namespace PrinoVex.Web.FileSystem
{
	/// <summary>
	/// File System Provider
	/// </summary>
	public class FileSystemProvider : BaseProvider<FileSystemItem>, IFileSystemProvider<FileSystemItem>
	{
		/// <summary>
		/// Delegate for the event ThrowExceptionEvent
		/// </summary>
		/// <param name="ex"></param>
		public delegate void ThrowException(Exception ex);

		/// <summary>
		/// Event Fires when a exception is throw
		/// </summary>
		public static event ThrowException ThrowExceptionEvent;

		/// <summary>
		/// Reads a single file from the File System
		/// </summary>
		/// <param name="ProviderSelect">ProviderSelect</param>
		/// <returns>Returns a File System Item</returns>
		public override FileSystemItem Read(ProviderSelect ProviderSelect)
		{
			// Starts null so that a failure before the item is built makes the method return null
			// instead of a half-made object.
			FileSystemItem fileSystemItem = null;
			FileInfo fileInfo = null;
			string path = null;
			int? chunkSize = null;
			FileStream fileStream = null;
			bool isAccessible = false;
			string[] contentParts = ProviderSelect.ContentType?.Split('|');
			try
			{
				// ContentType is a '|'-separated list of "Key=Value" parts; the path is taken from
				// the first part containing "Path", cut after the five characters of "Path=". A
				// null ContentType leaves contentParts null, the Where throws, and the outer catch
				// raises ThrowExceptionEvent and makes the method return null.
				path = contentParts.Where(key => key.Contains("Path")).Select(key => key.Substring("Path=".Length)).FirstOrDefault();
				// ChunkSize comes from the text after the first '=' of the first part containing
				// "ChunkSize". When there is no such part, FirstOrDefault gives 0 rather than
				// null, so chunkSize.Value below is 0. Example: "Path=C:\a.txt|ChunkSize=1024"
				// gives path "C:\a.txt" and chunkSize 1024.
				chunkSize = contentParts.Where(key => key.Contains("ChunkSize")).Select(key => Convert.ToInt32(key.Split('=')[1])).FirstOrDefault();
				// On Windows, paths over 248 characters get the "\\?\" prefix so its file APIs
				// accept long paths; the Contains check stops the prefix from being added twice.
				if (OperatingSystem.IsWindows() && path.Length> 248 && !path.Contains("\\\\?\\"))
				{
					path = "\\\\?\\" + path;
				}
				fileInfo = new FileInfo(path);
				// The item is built before the file is opened, so metadata is still returned when
				// the file cannot be opened.
				fileSystemItem = new FileSystemItem(null, fileInfo);
				try
				{
					// Opening the file read-only is the accessibility probe. If it fails, the
					// empty catch leaves isAccessible false and fileStream null, and the method
					// goes on to fill the metadata.
					fileStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read);
					if (fileStream.CanRead)
					{
						isAccessible = true;
					}
				}
				catch (Exception)
				{
				}
				// A failure in this block, for example FileInfo.Length on a file that does not
				// exist, raises the event, but the item built above is still returned with the
				// fields set so far.
				try
				{
					// Path is set here first and set again after the data load, with any long-path
					// prefix removed.
					fileSystemItem.Path = fileInfo.FullName;
					fileSystemItem.CreatedDate = fileInfo.CreationTime;
					fileSystemItem.ModifiledDate = fileInfo.LastWriteTime;
					fileSystemItem.SizeEstimate = fileInfo.Length;
					fileSystemItem.IsFileAccessible = isAccessible;
					// File bytes are loaded only when the file opened and its size is between 1
					// and chunkSize inclusive. With chunkSize 1024, a 500-byte file is loaded,
					// while a 2000-byte or 0-byte file gets no FileData. With chunkSize 0 the
					// range is empty and nothing is loaded.
					if (isAccessible && Enumerable.Range(1, chunkSize.Value).Contains((int)fileSystemItem.SizeEstimate))
					{
						int length = Convert.ToInt32(fileSystemItem.SizeEstimate);
						fileSystemItem.FileData = new byte[length];
						if (fileStream != null)
						{
							// The same stream that the accessibility probe opened is used, so the
							// file is opened only once.
							fileStream.Read(fileSystemItem.FileData, 0, length);
						}
					}
					// Only the long-path prefix "\\?\" is taken off, so a UNC path like
					// \\server\share keeps its leading slashes.
					fileSystemItem.Path = fileInfo.FullName.StartsWith("\\\\?\\") ? fileInfo.FullName.Substring("\\\\?\\".Length) : fileInfo.FullName;
				}
				catch (Exception ex)
				{
					ThrowExceptionEvent?.Invoke(ex);
				}
			}
			catch (Exception ex)
			{
				ThrowExceptionEvent?.Invoke(ex);
			}
			finally
			{
				// Runs on every path, including failures while loading data, so the probe stream
				// is always closed.
				if (fileStream != null)
				{
					fileStream.Close();
				}
				fileStream = null;
			}
			// Null only when the outer try failed before the item was built. For example, a
			// missing Path part gives a null path, and either path.Length or the FileInfo
			// constructor throws.
			return fileSystemItem;
		}

		/// <summary>
		/// Reads the files from the File System matching the query
		/// </summary>
		/// <param name="ProviderQuery">ProviderQuery</param>
		/// <returns>Returns a File Iterator</returns>
		public override IPageIterator<FileSystemItem> Read(ProviderQuery ProviderQuery)
		{
			// The iterator is returned whatever Initialize reports. Exceptions from Initialize,
			// such as a missing resource file, reach the caller unwrapped.
			FileIterator fileIterator = new FileIterator();
			fileIterator.Initialize(ProviderQuery);
			return fileIterator;
		}

		/// <summary>
		/// Reads the data from File System(Chunk)
		/// </summary>
		/// <param name="FileSystemItem">FileSystemItem</param>
		/// <param name="p_ObjChunkData">p_ObjChunkData</param>
		/// <returns>Returns true or false</returns>
        public bool ReadChunk(FileSystemItem FileSystemItem, ref ChunkData p_ObjChunkData)
		{
			FileStream fileStream = null;
			long readLength = 0L;
			long chunkSize = 0L;
			long endOffset = 0L;
			long startOffset = 0L;
			try
			{
				// Chunk n covers bytes [n*size, n*size+size). With ChuckSize 1000 and ChunkIndex
				// 2, startOffset is 2000 and endOffset is 3000.
				chunkSize = p_ObjChunkData.ChuckSize;
				readLength = chunkSize;
				startOffset = p_ObjChunkData.ChunkIndex * readLength;
				endOffset = readLength + startOffset;
				// EOF check without opening the file. For a 2500-byte file with 1000-byte chunks,
				// index 3 starts at 3000 >= 2500, so IsEOF is set on the caller's object and true
				// is returned. Index 2 starts at 2000 and goes on to read the last, partial chunk.
				// An empty file is always EOF.
				if (FileSystemItem.SizeEstimate <= endOffset)
				{
					if (FileSystemItem.SizeEstimate <= startOffset || FileSystemItem.SizeEstimate == 0L)
					{
						p_ObjChunkData.IsEOF = true;
						return true;
					}
				}
				// With an empty Path nothing is read and the caller's object is left as it was, so
				// the return value is its existing IsEOF.
				if (!string.IsNullOrEmpty(FileSystemItem.Path))
				{
					// A fresh ChunkData is filled and, through ref, replaces the caller's object
					// at the end. Fields of the old object that are not copied here are not
					// carried over.
					ChunkData chunkData = new ChunkData(chunkSize, FileSystemItem.SizeEstimate);
					fileStream = new FileStream(FileSystemItem.Path, FileMode.Open, FileAccess.Read);
					chunkData.IsEOF = false;
					chunkData.StartOffset = startOffset;
					// For the last partial chunk the buffer is trimmed to the bytes that remain.
					// For the 2500-byte example at index 2, endOffset becomes 2500, readLength
					// 500, and EndOffset 2499.
					if (FileSystemItem.SizeEstimate <= endOffset)
					{
						endOffset = FileSystemItem.SizeEstimate;
						readLength = FileSystemItem.SizeEstimate - startOffset;
						chunkData.FileData = new byte[readLength];
					}
					else
					{
						chunkData.FileData = new byte[chunkSize];
					}
					// EndOffset is inclusive: the last byte index of this chunk.
					chunkData.EndOffset = endOffset - 1L;
					fileStream.Seek(startOffset, SeekOrigin.Begin);
					// The cast is safe in range because readLength never exceeds chunkSize.
					fileStream.Read(chunkData.FileData, 0, (int)readLength);
					// The index is advanced on both the old and the new object, so passing the
					// returned object back reads the next chunk.
					int chunkIndex = p_ObjChunkData.ChunkIndex + 1;
					p_ObjChunkData.ChunkIndex = chunkIndex;
					chunkData.ChunkIndex = chunkIndex;
					p_ObjChunkData = chunkData;
				}
			}
			catch (Exception innerException)
			{
				// Any failure, including a file that cannot be opened, is wrapped with
				// ErrorCode.Unknown. The finally block still closes the stream.
				throw new ProviderException("Error getting Reading Chunk ", new Error(ErrorCode.Unknown, innerException));
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			// After a successful read this is the new chunk's IsEOF, which is false. True comes
			// only from the early return, so callers loop until ReadChunk returns true.
			return p_ObjChunkData.IsEOF;
		}

		/// <summary>
		/// Writes the data to File System(Chunk)
		/// </summary>
		/// <param name="FileSystemItem">FileSystemItem</param>
		/// <param name="p_objChunkItem">p_objChunkItem</param>
		/// <returns>Returns true or false</returns>
		public bool WriteChunk(FileSystemItem FileSystemItem, ref ChunkData p_objChunkItem)
		{
			FileStream fileStream = null;
			try
			{
				// The file at the item's path is created when missing, and the chunk's data is
				// written at its start offset, so each slice lands where ReadChunk took it from.
				fileStream = new FileStream(FileSystemItem.Path, FileMode.OpenOrCreate, FileAccess.Write);
				// OpenOrCreate does not truncate, so bytes outside the written range stay as they
				// were, and seeking past the end extends the file.
				fileStream.Seek(p_objChunkItem.StartOffset, SeekOrigin.Begin);
				fileStream.Write(p_objChunkItem.FileData, 0, p_objChunkItem.FileData.Length);
			}
			catch (Exception innerException)
			{
				throw new ProviderException("Error getting Writing Chunk ", new Error(ErrorCode.Unknown, innerException));
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			// Success always returns true; failures throw instead of returning false.
			return true;
		}
		/// <summary>
		/// Reads the data from File System(Single Record)
		/// </summary>
		/// <param name="ProviderSelect">ProviderSelect</param>
		/// <returns>Returns a Folder Item</returns>
		public override FolderItem ReadFolder(ProviderSelect ProviderSelect)
		{
			FolderItem folderItemFS = null;
			DirectoryInfo directoryInfo = null;
			string path = null;

			try
			{
				// ContentType must be exactly "Path=<dir>". Otherwise path stays null and the
				// DirectoryInfo constructor throws, which is wrapped in a ProviderException. A '='
				// inside the path stays part of it.
				if (ProviderSelect.ContentType.Split('=')[0] == "Path")
				{
					path = ProviderSelect.ContentType.Split('=', 2)[1];
				}
				directoryInfo = new DirectoryInfo(path);
				// Only the full path and the creation time are recorded for the folder.
				folderItemFS = new FolderItem("", directoryInfo);
				folderItemFS.Path = directoryInfo.FullName;
				folderItemFS.ItemDateTime = directoryInfo.CreationTime;
			}
			catch (Exception innerException)
			{
				throw new ProviderException("Error getting Reading Single Folder", new Error(ErrorCode.Unknown, innerException));
			}

			return folderItemFS;
		}


		/// <summary>
		/// Folder Iterator
		/// </summary>
		public class FolderIterator : BasePageIterator<FolderItem>
		{
			public string UserEmailID { get; set; }

			public Error LastError { get; set; }

			/// <summary>
			/// Set only by Initialize; stays null until a "Path=" ContentType has been parsed.
			/// </summary>
			private string FolderPath;

			/// <summary>
			/// Lists only the immediate subdirectories of FolderPath and returns all of them in one
			/// list. A null FolderPath makes the DirectoryInfo constructor throw, and the exception
			/// is wrapped as a ProviderException.
			/// </summary>
			public override List<FolderItem> GetPageData()
			{
				FolderItem folderItemFS = null;
				DirectoryInfo directoryInfo = null;
				List<FolderItem> folderItems = new List<FolderItem>();
				try
				{
					directoryInfo = new DirectoryInfo(this.FolderPath);
					folderItems = new List<FolderItem>();

					foreach (var item in directoryInfo.GetDirectories())
					{
						folderItemFS = new FolderItem("", item);
						folderItemFS.Path = item.FullName;
						folderItemFS.ItemDateTime = item.CreationTime;

						folderItems.Add(folderItemFS);
					}
				}
				catch (Exception innerException)
				{
					throw new ProviderException("Error getting Folder page data", new Error(ErrorCode.Unknown, innerException));
				}
				return folderItems;
			}

			public override bool Initialize(ProviderQuery ProviderQuery)
			{
				// ContentType is split only at the first '=', so the whole rest of the string
				// becomes FolderPath. "Path=C:\x|ChunkSize=5" would give "C:\x|ChunkSize=5". A
				// null ContentType makes contentParts null.
				string[] contentParts = ProviderQuery.ContentType?.Split('=', 2);
				if (contentParts?[0] == "Path")
				{
					this.FolderPath = contentParts[1];
				}

				// False when ContentType was null, when the key was not "Path", or when the path
				// text was empty.
				return !string.IsNullOrEmpty(this.FolderPath);
			}
		}

		/// <summary>
		/// File Iterator
		/// </summary>
		public class FileIterator : BasePageIterator<FileSystemItem>
		{
			/// <summary>
			/// Builds FileList from the top-level files of FilePath using the filter settings
			/// loaded by Initialize, then turns each file into a FileSystemItem. The branches are
			/// tried in order: extension only, size with date, date only, size only, no filter.
			/// </summary>
			public override List<FileSystemItem> GetPageData()
			{
				// With the extension filter off, ExtList is replaced by one wildcard entry, so the
				// per-extension loops below scan the folder once with the pattern "*" + "*.*".
				if (!this.bl_IsFileTypeInclude)
				{
					this.ExtList.Clear();
					this.ExtList.Add("*.*");
				}
				List<FileSystemItem> fileSystemItems;
				try
				{
					// Extension entries are compared with FileInfo.Extension, which includes the
					// leading dot, using exact case-sensitive List.Contains. An entry ".pdf" does
					// not match "a.PDF".
					if (this.bl_IsFileTypeInclude && !this.bl_IsDateInclude && !this.bl_IsSizeInclude)
					{
						// "Inc" keeps the listed extensions; any other IncExc value excludes them.
						if (this.bl_IsFileTypeInclude && this.str_IncExc == "Inc")
						{
							List<FileInfo> includedFiles = (from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
							where this.ExtList.Contains(fileInfo.Extension)
							select fileInfo).ToList();
							this.FileList.AddRange(includedFiles);
						}
						else
						{
							List<FileInfo> excludedFiles = (from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
							where !this.ExtList.Contains(fileInfo.Extension)
							select fileInfo).ToList();
							this.FileList.AddRange(excludedFiles);
						}
					}
					else if (this.bl_IsSizeInclude && this.bl_IsDateInclude)
					{
						if (this.str_DateType == "Created")
						{
							// int_SizeTo 0 means a one-sided size bound. Size type "Greater" keeps
							// Length >= int_SizeFrom and any other value keeps Length <=
							// int_SizeFrom. With From 1000, "Greater" keeps files of exactly 1000
							// bytes and up.
							if (this.int_SizeTo == 0L)
							{
								// "Exc" scans every file once and drops the listed extensions.
								// Otherwise each ExtList entry becomes its own GetFiles search
								// pattern.
								if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
								{
									if (this.str_SizeType == "Greater")
									{
										this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
										where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.CreationTime.Date >= this.FromDate.Value.Date && fileInfo.Length >= this.int_SizeFrom && fileInfo.CreationTime.Date <= this.ToDate.Value.Date
										select fileInfo);
									}
									else
									{
										this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
										where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.CreationTime.Date >= this.FromDate.Value.Date && fileInfo.Length <= this.int_SizeFrom && fileInfo.CreationTime.Date <= this.ToDate.Value.Date
										select fileInfo);
									}
								}
								else if (this.str_SizeType == "Greater")
								{
									// Each extension triggers a separate directory scan, so
									// duplicate entries in ExtList add the same file more than
									// once.
									foreach (List<FileInfo> files in (from extension in this.ExtList
									select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.CreationTime.Date >= this.FromDate.Value.Date && fileInfo.Length >= this.int_SizeFrom && fileInfo.CreationTime.Date <= this.ToDate.Value.Date).ToList()).ToList())
									{
										this.FileList.AddRange(files);
									}
								}
								else
								{
									foreach (List<FileInfo> files in (from extension in this.ExtList
									select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.CreationTime.Date >= this.FromDate.Value.Date && fileInfo.Length <= this.int_SizeFrom && fileInfo.CreationTime.Date <= this.ToDate.Value.Date).ToList()).ToList())
									{
										this.FileList.AddRange(files);
									}
								}
							}
							else if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
							{
								// With a nonzero int_SizeTo, the size test is the inclusive range
								// From..To and str_SizeType is not consulted.
								this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
								where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.CreationTime.Date >= this.FromDate.Value.Date && fileInfo.Length >= this.int_SizeFrom && fileInfo.Length <= this.int_SizeTo && fileInfo.CreationTime.Date <= this.ToDate.Value.Date
								select fileInfo);
							}
							else
							{
								foreach (List<FileInfo> files in (from extension in this.ExtList
								select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.Length >= this.int_SizeFrom && fileInfo.Length <= this.int_SizeTo && fileInfo.CreationTime.Date >= this.FromDate.Value.Date && fileInfo.CreationTime.Date <= this.ToDate.Value.Date).ToList()).ToList())
								{
									this.FileList.AddRange(files);
								}
							}
						}
						else if (this.int_SizeTo == 0L)
						{
							if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
							{
								if (this.str_SizeType == "Greater")
								{
									this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
									where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.Length >= this.int_SizeFrom && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date
									select fileInfo);
								}
								else
								{
									this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
									where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.Length <= this.int_SizeFrom && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date
									select fileInfo);
								}
							}
							else if (this.str_SizeType == "Greater")
							{
								foreach (List<FileInfo> files in (from extension in this.ExtList
								select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.Length >= this.int_SizeFrom && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date).ToList()).ToList())
								{
									this.FileList.AddRange(files);
								}
							}
							else
							{
								foreach (List<FileInfo> files in (from extension in this.ExtList
								select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.Length <= this.int_SizeFrom && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date).ToList()).ToList())
								{
									this.FileList.AddRange(files);
								}
							}
						}
						else if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
						{
							this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
							where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.Length >= this.int_SizeFrom && fileInfo.Length <= this.int_SizeTo && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date
							select fileInfo);
						}
						else
						{
							foreach (List<FileInfo> files in (from extension in this.ExtList
							select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date && fileInfo.Length >= this.int_SizeFrom && fileInfo.Length <= this.int_SizeTo).ToList()).ToList())
							{
								this.FileList.AddRange(files);
							}
						}
					}
					else if (this.bl_IsDateInclude)
					{
						if (this.str_DateType == "Created")
						{
							if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
							{
								// This branch compares full timestamps instead of .Date. Because
								// Initialize moves ToDate to the last tick of its day, a file
								// created late on the To day is still kept.
								this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
								where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.CreationTime >= this.FromDate && fileInfo.CreationTime <= this.ToDate
								select fileInfo);
							}
							else
							{
								foreach (List<FileInfo> files in (from extension in this.ExtList
								select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.CreationTime.Date >= this.FromDate.Value.Date && fileInfo.CreationTime.Date <= this.ToDate.Value.Date).ToList()).ToList())
								{
									this.FileList.AddRange(files);
								}
							}
						}
						else if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
						{
							this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
							where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date
							select fileInfo);
						}
						else
						{
							foreach (List<FileInfo> files in (from extension in this.ExtList
							select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.LastWriteTime.Date >= this.FromDate.Value.Date && fileInfo.LastWriteTime.Date <= this.ToDate.Value.Date).ToList()).ToList())
							{
								this.FileList.AddRange(files);
							}
						}
					}
					else if (this.bl_IsSizeInclude)
					{
						if (this.int_SizeTo == 0L)
						{
							if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
							{
								if (this.str_SizeType == "Greater")
								{
									this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
									where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.Length >= this.int_SizeFrom
									select fileInfo);
								}
								else
								{
									this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
									where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.Length <= this.int_SizeFrom
									select fileInfo);
								}
							}
							else if (this.str_SizeType == "Greater")
							{
								foreach (List<FileInfo> files in (from extension in this.ExtList
								select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.Length >= this.int_SizeFrom).ToList()).ToList())
								{
									this.FileList.AddRange(files);
								}
							}
							else
							{
								foreach (List<FileInfo> files in (from extension in this.ExtList
								select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.Length <= this.int_SizeFrom).ToList()).ToList())
								{
									this.FileList.AddRange(files);
								}
							}
						}
						else if (this.bl_IsFileTypeInclude && this.str_IncExc == "Exc")
						{
							this.FileList.AddRange(from fileInfo in new DirectoryInfo(this.FilePath).GetFiles()
							where !this.ExtList.Contains(fileInfo.Extension) && fileInfo.Length >= this.int_SizeFrom && fileInfo.Length <= this.int_SizeTo
							select fileInfo);
						}
						else
						{
							foreach (List<FileInfo> files in (from extension in this.ExtList
							select new DirectoryInfo(this.FilePath).GetFiles("*" + extension).Where(fileInfo => fileInfo.Length >= this.int_SizeFrom && fileInfo.Length <= this.int_SizeTo).ToList()).ToList())
							{
								this.FileList.AddRange(files);
							}
						}
					}
					else
					{
						// No size or date filter, and the extension filter is off: every top-level
						// file is taken.
						this.IE_FileInfo = new DirectoryInfo(this.FilePath).GetFiles();
						this.FileList.AddRange(this.IE_FileInfo);
					}
				}
				catch (Exception innerException)
				{
					// Any failure while scanning, such as a missing folder or a null FilePath, is
					// wrapped with ErrorCode.Unknown.
					throw new ProviderException("Error getting Document page data", new Error(ErrorCode.Unknown, innerException));
				}
				// FileList is reset only by Initialize and each call appends to it, so a second
				// GetPageData call on the same iterator returns the earlier files again.
				fileSystemItems = new List<FileSystemItem>();
				foreach (var item in FileList)
				{
					fileSystemItems.Add(this.GetFileProperties(item.FullName));
				}
				return fileSystemItems;
			}

			/// <summary>
			/// Same metadata and accessibility probe as Read(ProviderSelect), but it never loads
			/// FileData and keeps the long-path prefix in Path.
			/// </summary>
			private FileSystemItem GetFileProperties(string FilePath)
			{
				if (OperatingSystem.IsWindows() && FilePath.Length> 248 && !FilePath.Contains("\\\\?\\"))
				{
					FilePath = "\\\\?\\" + FilePath;
				}
				FileInfo fileInfo = new FileInfo(FilePath);
				FileSystemItem fileSystemItem = new FileSystemItem(null, fileInfo);
				fileSystemItem.Path = fileInfo.FullName;
				fileSystemItem.CreatedDate = fileInfo.CreationTime;
				fileSystemItem.ModifiledDate = fileInfo.LastWriteTime;
				fileSystemItem.SizeEstimate = fileInfo.Length;
				FileStream fileStream = null;
				try
				{
					fileStream = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read);
					if (fileStream.CanRead)
					{
						fileSystemItem.IsFileAccessible = true;
					}
				}
				catch (Exception)
				{
					fileSystemItem.IsFileAccessible = false;
				}
				finally
				{
					if (fileStream != null)
					{
						fileStream.Close();
					}
					fileStream?.Dispose();
					fileStream = null;
				}
				return fileSystemItem;
			}

			/// <summary>
			/// Must run before GetPageData, because it creates FileList and ExtList and sets every
			/// filter field. A null ContentType makes the Where call throw, and a missing XML node
			/// or attribute throws as well; neither is wrapped here.
			/// </summary>
			public override bool Initialize(ProviderQuery ProviderQuery)
			{
				string[] contentParts = ProviderQuery.ContentType?.Split('|');
				this.FilePath = contentParts.Where(key => key.Contains("Path")).Select(key => key.Substring("Path=".Length)).FirstOrDefault();
				this.ChunkSize = contentParts.Where(key => key.Contains("ChunkSize")).Select(key => Convert.ToInt32(key.Split('=')[1])).FirstOrDefault();
				this.FileList = new List<FileInfo>();
				// Each line of the file is one ExtList entry, taken as it stands; lines are not
				// split on commas.
				this.ExtList = File.ReadAllLines(this.ExtCsvPath).ToList();
				this.FilterXml = new XmlDocument();
				// A null resolver stops Load from fetching external resources such as DTDs
				// referenced by the filter file.
				this.FilterXml.XmlResolver = null;
				this.FilterXml.Load(this.FilterXmlPath);
				this.xmlNode = this.FilterXml.SelectSingleNode("//FileExtension");
				// Convert.ToBoolean accepts "True" or "False" in any case; other text throws a
				// FormatException.
				this.bl_IsFileTypeInclude = Convert.ToBoolean(this.xmlNode.Attributes["Include"].Value);
				this.str_IncExc = this.xmlNode.Attributes["IncExc"].Value;
				this.xmlNode = this.FilterXml.SelectSingleNode("//Size");
				this.bl_IsSizeInclude = Convert.ToBoolean(this.xmlNode.Attributes["Include"].Value);
				// Non-numeric size bounds become 0, and a To of 0 switches GetPageData to the
				// one-sided size test.
				if (!long.TryParse(this.xmlNode.Attributes["From"].Value, out this.int_SizeFrom))
				{
					this.int_SizeFrom = 0L;
				}
				if (!long.TryParse(this.xmlNode.Attributes["To"].Value, out this.int_SizeTo))
				{
					this.int_SizeTo = 0L;
				}
				this.str_SizeType = this.xmlNode.Attributes["Type"].Value;
				this.xmlNode = this.FilterXml.SelectSingleNode("//Date");
				this.bl_IsDateInclude = Convert.ToBoolean(this.xmlNode.Attributes["Include"].Value);
				// The literal "null" means no bound: the earliest date for From, the current time
				// for To.
				this.FromDate = this.xmlNode.Attributes["From"].Value != "null" ? Convert.ToDateTime(this.xmlNode.Attributes["From"].Value) : DateTime.MinValue;
				// A given To is pushed to the last tick of that day: midnight plus one day minus
				// one tick, which is 23:59:59.9999999 on the same day.
				this.ToDate = this.xmlNode.Attributes["To"].Value != "null" ? Convert.ToDateTime(this.xmlNode.Attributes["To"].Value).AddDays(1).AddTicks(-1) : DateTime.Now;
				this.str_DateType = this.xmlNode.Attributes["Type"].Value;
				// True only when a Path part was found. All settings have already been loaded by
				// this point either way.
				return !string.IsNullOrEmpty(this.FilePath);
			}

			/// <summary>
			/// Folder whose top-level files are scanned; subfolders are not searched.
			/// </summary>
			private string FilePath;

			private string str_DateType;

			private string str_SizeType;

			private string str_IncExc;

			/// <summary>
			/// Extension entries used either for Contains tests or as "*" + entry search patterns;
			/// GetPageData may replace them with a single wildcard.
			/// </summary>
			private List<string> ExtList;

			private List<FileInfo> FileList;

			private XmlDocument FilterXml;

			private XmlNode xmlNode;

			private bool bl_IsFileTypeInclude;

			private bool bl_IsSizeInclude;

			private bool bl_IsDateInclude;

			/// <summary>
			/// Always assigned by Initialize, which is why GetPageData reads .Value without a null
			/// check.
			/// </summary>
			private DateTime? FromDate;

			private DateTime? ToDate;

			private IEnumerable<FileInfo> IE_FileInfo;

			/// <summary>
			/// Size bounds in bytes. A To of 0 means no upper bound, and From then serves as the
			/// single threshold.
			/// </summary>
			private long int_SizeFrom;

			private long int_SizeTo;

			private int ChunkSize;

			/// <summary>
			/// Only the two resource file paths are stored here; the files themselves are read in
			/// Initialize.
			/// </summary>
			public FileIterator()
			{
				ExtCsvPath = ResourceFile.ExtCsvPath;
				FilterXmlPath = ResourceFile.FilterXmlPath;
			}

			private string ExtCsvPath;

			private string FilterXmlPath;
		}
	}
}
