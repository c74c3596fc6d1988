namespace ResourceManager.Cloud
{
    /// <summary>
    /// The kinds of cloud that host resource databases and bundles.
    /// </summary>
    public enum CloudType
    {
        /// <summary>
        /// A cloud on the development machine, reached at an endpoint that is a folder or a loopback URL.
        /// </summary>
        LocalCloud
    }
}
