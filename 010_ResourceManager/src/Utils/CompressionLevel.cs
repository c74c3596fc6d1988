namespace Utils
{
    /// <summary>
    /// How hard <see cref="Compression"/> compresses.
    /// </summary>
    public enum CompressionLevel
    {
        /// <summary>
        /// The smallest output, however long it takes.
        /// </summary>
        Maximum
    }
}
