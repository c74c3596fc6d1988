using System.Collections;
using System.IO;
using System.Threading.Tasks;
using ResourceManager.Databases;
using UnityEngine;
using Utils;

namespace ResourceManager.Cloud
{
    /// <summary>
    /// The client of the cloud that hosts resource databases and bundles, for each platform group:
    /// <c>{endpoint}/{platform group}/resourcedb.data</c> and <c>{endpoint}/{platform group}/{bundle id}</c>.
    /// Its configuration is the one the editor saved as the text asset <c>ResourceCloudConfiguration</c> in the
    /// Resources (JSON of a <see cref="CloudConfiguration"/>), unless one is set with <see cref="UpdateCloudConfiguration"/>.
    /// </summary>
    public static class ResourceCloud
    {
        internal const string ConfigurationResourceName = "ResourceCloudConfiguration";

        private static CloudConfiguration configuration;
        private static ResourceDatabaseInfo manifestDatabaseInfo;

        /// <summary>
        /// Gets a value indicating whether a cloud endpoint is configured.
        /// </summary>
        public static bool Enabled
        {
            get
            {
                CloudConfiguration current = Configuration;
                return current != null && !string.IsNullOrEmpty(current.Endpoint);
            }
        }

        private static CloudConfiguration Configuration
        {
            get
            {
                // A configuration set in code wins. The saved one is not cached, so every read
                // loads and parses the asset again.
                if (configuration != null)
                {
                    return configuration;
                }

                TextAsset asset = Resources.Load<TextAsset>(ConfigurationResourceName);
                // Without the asset there is no configuration and Enabled is false.
                if (asset == null)
                {
                    return null;
                }

                using (MemoryStream stream = new MemoryStream(asset.bytes))
                {
                    CloudConfiguration saved;
                    // Text that does not parse also counts as no configuration.
                    return Json.TryDeserialize(stream, false, out saved) ? saved : null;
                }
            }
        }

        /// <summary>
        /// Sets the configuration to use from now on; <c>null</c> goes back to the saved one.
        /// </summary>
        public static void UpdateCloudConfiguration(CloudConfiguration configuration)
        {
            ResourceCloud.configuration = configuration;
        }

        /// <summary>
        /// Downloads the manifest of the cloud: its resource database for this platform group.
        /// Yield it from a coroutine; then <see cref="GetResourceDatabaseInfo"/> gives the database.
        /// </summary>
        public static IEnumerator DownloadManifestAsync()
        {
            // Reset before any check so a disabled cloud or a failed download never leaves the
            // previous manifest in place.
            manifestDatabaseInfo = new ResourceDatabaseInfo();
            if (!Enabled)
            {
                yield break;
            }

            string address = GetAddress(ResourceDatabase.ResourceDatabaseFileName);
            Task<byte[]> download = ResourceLoader.ReadAddressAsync(address);
            // The task is polled once per frame, so the coroutine resumes on Unity's main thread.
            while (!download.IsCompleted)
            {
                yield return null;
            }

            // On a faulted or cancelled download the manifest stays empty.
            if (download.Status != TaskStatus.RanToCompletion)
            {
                Debug.LogWarningFormat("Unable to download the resource database from {0}: {1}", address, download.Exception != null ? download.Exception.GetBaseException().Message : "cancelled");
                yield break;
            }

            using (MemoryStream stream = new MemoryStream(download.Result))
            {
                // The database file is compressed and is inflated before the JSON is read.
                using (Stream deflater = Compression.CreateDecompressionStream(stream))
                {
                    ResourceDatabaseInfo info;
                    // Data that does not parse leaves the empty database without a warning.
                    if (Json.TryDeserialize(deflater, false, out info))
                    {
                        manifestDatabaseInfo = info;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the database of the last downloaded manifest; its bundles are <c>null</c> when there is none.
        /// </summary>
        public static ResourceDatabaseInfo GetResourceDatabaseInfo()
        {
            return manifestDatabaseInfo;
        }

        internal static string GetBundleAddress(string bundleID)
        {
            // Bundle IDs are lowercased, so "Ui_Main" is fetched as ".../ui_main".
            return GetAddress(bundleID.ToLowerInvariant());
        }

        private static string GetAddress(string fileName)
        {
            // Callers must check Enabled first, because Configuration is null without a saved or
            // set one. Trailing separators are trimmed: "C:\cloud\" gives
            // "C:\cloud/{group}/{file}".
            return Configuration.Endpoint.TrimEnd('/', '\\') + "/" + PlatformHelper.PlatformGroupName + "/" + fileName;
        }
    }
}
