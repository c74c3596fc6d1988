/*
 * Loads asset bundles as a coroutine that ResourceBundle.LoadAsync starts. Each dependency listed
 * by ResourceDatabase is loaded first, then the bundle itself is tried from the local
 * streaming-assets folder. If there is no local file, it tries each external address in order
 * until one gives a bundle: registered sources first, then the cloud if it is enabled. Downloads
 * run as Tasks that the coroutine polls. The outcome reaches the bundle only through OnLoaded. The
 * registered sources and the lazily created HttpClient are static state shared by all loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace ResourceManager
{
    /// <summary>
    /// Loads asset bundles: first the bundles it depends on locally, then the bundle from the local bundles among the
    /// streaming assets, else from the registered external sources, else from the cloud.
    /// </summary>
    internal static class ResourceLoader
    {
        internal const string LocalBundlesFolderName = "LocalBundles";
        private const string AndroidJarPrefix = "jar:";

        /// <summary>
        /// Order of registration is the order in which addresses are tried.
        /// </summary>
        private static readonly List<IExternalBundleSource> externalSources = new List<IExternalBundleSource>();
        private static HttpClient httpClient;

        internal static void RegisterExternalSource(IExternalBundleSource externalSource)
        {
            // A duplicate registration is ignored, so a source is never asked twice for one
            // bundle.
            if (!externalSources.Contains(externalSource))
            {
                externalSources.Add(externalSource);
            }
        }

        internal static void UnregisterExternalSource(IExternalBundleSource externalSource)
        {
            externalSources.Remove(externalSource);
        }

        /// <summary>
        /// Gets the path of a bundle among the local bundles of the streaming assets.
        /// </summary>
        internal static string GetLocalBundlePath(string bundleID)
        {
            // The ID is lowercased, so "Props/Trees" maps to ".../LocalBundles/props/trees".
            return Application.streamingAssetsPath + "/" + LocalBundlesFolderName + "/" + bundleID.ToLowerInvariant();
        }

        /// <summary>
        /// Loads the bundle and, first, the bundles it depends on, which are added to <paramref name="dependencies"/>.
        /// </summary>
        internal static IEnumerator LoadBundle(ResourceBundle bundle, List<ResourceBundle> dependencies)
        {
            string bundleID = bundle.AssetBundleID;
            string[] dependencyIDs = ResourceDatabase.GetLocalBundleDependencies(bundleID);
            if (dependencyIDs != null)
            {
                for (int i = 0; i < dependencyIDs.Length; i++)
                {
                    ResourceBundle dependency = ResourceDatabase.GetOrCreateBundle(dependencyIDs[i]);
                    // LoadAsync adds a reference even when the dependency fails, so the dependency
                    // goes into the list before the check; that keeps every reference matched by a
                    // later Release.
                    yield return dependency.LoadAsync();
                    dependencies.Add(dependency);
                    // A failed dependency only logs a warning; the bundle itself is still loaded.
                    if (!dependency.IsLoaded)
                    {
                        Debug.LogWarningFormat("Unable to load the bundle {0} that the bundle {1} depends on.\nReason: {2}", dependencyIDs[i], bundleID, dependency.Error);
                    }
                }
            }

            AssetBundle assetBundle = null;
            string localPath = GetLocalBundlePath(bundleID);
            // Paths starting with jar: point inside an Android archive, so they are checked
            // through AndroidAssets.FileExists instead of File.Exists.
            if (localPath.StartsWith(AndroidJarPrefix) ? CalmAndroid.AndroidAssets.FileExists(localPath) : File.Exists(localPath))
            {
                AssetBundleCreateRequest request = AssetBundle.LoadFromFileAsync(localPath);
                yield return request;
                assetBundle = request.assetBundle;
            }
            else
            {
                List<string> addresses = GetExternalAddresses(bundleID);
                // The loop stops at the first address that yields a bundle; later addresses are
                // not tried.
                for (int i = 0; i < addresses.Count && assetBundle == null; i++)
                {
                    Task<byte[]> download = ReadAddressAsync(addresses[i]);
                    // The Task is checked once per frame, so the main thread is never blocked
                    // while waiting.
                    while (!download.IsCompleted)
                    {
                        yield return null;
                    }

                    // A faulted or cancelled download is logged and the next address is tried.
                    if (download.Status != TaskStatus.RanToCompletion)
                    {
                        Debug.LogWarningFormat("Unable to download the bundle {0} from {1}: {2}", bundleID, addresses[i], download.Exception != null ? download.Exception.GetBaseException().Message : "cancelled");
                        continue;
                    }

                    AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(download.Result);
                    yield return request;
                    // If the bytes are not a valid bundle, this is null and the loop moves on.
                    assetBundle = request.assetBundle;
                }
            }

            if (assetBundle == null)
            {
                // When the bundle failed, ResourceBundle.Release never reaches its dependencies
                // because no asset bundle was set, so the references taken above are dropped here.
                ResourceBundle.ReleaseDependencies(dependencies);
                bundle.OnLoaded(null, string.Format("Unable to load the bundle {0}: it is neither among the local bundles nor at an external source.", bundleID));
            }
            else
            {
                bundle.OnLoaded(assetBundle, null);
            }
        }

        private static List<string> GetExternalAddresses(string bundleID)
        {
            List<string> addresses = new List<string>();
            // Iterates a snapshot, so a source that registers or unregisters during
            // GetBundleAddress does not disturb the loop.
            IExternalBundleSource[] sources = externalSources.ToArray();
            for (int i = 0; i < sources.Length; i++)
            {
                string address = sources[i].GetBundleAddress(bundleID);
                if (!string.IsNullOrEmpty(address))
                {
                    addresses.Add(address);
                }
            }

            if (Cloud.ResourceCloud.Enabled)
            {
                // The cloud address is always the last one tried.
                addresses.Add(Cloud.ResourceCloud.GetBundleAddress(bundleID));
            }

            return addresses;
        }

        /// <summary>
        /// Reads the bytes at an address: an http(s) URL, a file URL or a file path.
        /// </summary>
        internal static async Task<byte[]> ReadAddressAsync(string address)
        {
            if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                if (httpClient == null)
                {
                    httpClient = new HttpClient();
                }

                return await httpClient.GetByteArrayAsync(address);
            }

            if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                address = new Uri(address).LocalPath;
            }

            // Any other address is read as a file path.
            return await File.ReadAllBytesAsync(address);
        }
    }
}
