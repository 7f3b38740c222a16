namespace PrinoVex.Web.Common
{
    /// <summary>
    /// One slice of a file being moved: its index, its byte range and its data.
    /// </summary>
    public class ChunkData
    {
        /// <summary>
        /// The file size is given by the caller; the slice's range is worked out by the reader.
        /// </summary>
        public ChunkData(long chunkSize, long fileSize)
        {
            this.ChuckSize = chunkSize;
        }

        public long ChuckSize { get; set; }
        public int ChunkIndex { get; set; }
        public bool IsEOF { get; set; }
        public long StartOffset { get; set; }
        public long EndOffset { get; set; }
        public byte[] FileData { get; set; }
    }
}
