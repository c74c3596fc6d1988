using System.IO;
using System.IO.Compression;

namespace Utils
{
    /// <summary>
    /// Deflate compression of streams, through System.IO.Compression.
    /// The streams leave the stream they wrap open.
    /// </summary>
    public static class Compression
    {
        /// <summary>
        /// Creates a stream that compresses what is written to it into <paramref name="stream"/>.
        /// </summary>
        public static Stream CreateCompressionStream(Stream stream, CompressionLevel level)
        {
            // The compressed data is complete only once the returned stream is disposed, which
            // writes the final block; the wrapped stream stays open for the caller to close.
            return new DeflateStream(stream, System.IO.Compression.CompressionLevel.Optimal, true);
        }

        /// <summary>
        /// Creates a stream that reads <paramref name="stream"/> decompressed.
        /// </summary>
        public static Stream CreateDecompressionStream(Stream stream)
        {
            return new DeflateStream(stream, CompressionMode.Decompress, true);
        }
    }
}
