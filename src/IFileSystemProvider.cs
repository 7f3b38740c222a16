/*
 * Provider contract that adds chunked reads and writes of a file-system item to the generic
 * provider and authenticator contracts; chunk data is passed by reference.
 */
using System.Security.AccessControl;
using System.Runtime.CompilerServices;
using PrinoVex.Web.Common;
using PrinoVex.Web;
using PrinoVex.Web.FileSystem;

namespace PrinoVex.Web.FileSystem
{
    public interface IFileSystemProvider<T> : IProvider<T>, IProviderAuthenticator
    {
        bool WriteChunk(FileSystemItem FileSystemItem, ref ChunkData p_objChunkItem);
        bool ReadChunk(FileSystemItem FileSystemItem, ref ChunkData p_ObjChunkData);
    }
}
