namespace ResourceManager
{
    /// <summary>
    /// A source of asset bundles outside the local file system, asked for a bundle that is not there.
    /// Register one with <see cref="ResourceDatabase.RegisterExternalSource"/>.
    /// </summary>
    public interface IExternalBundleSource
    {
        /// <summary>
        /// Gets the address of a bundle at this source: a file path or a URL.
        /// </summary>
        /// <param name="bundleID">The ID of the bundle.</param>
        /// <returns>The address, or <c>null</c> if the source does not have the bundle.</returns>
        string GetBundleAddress(string bundleID);
    }
}
