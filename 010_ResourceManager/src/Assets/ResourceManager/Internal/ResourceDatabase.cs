using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using ResourceManager.Databases;
using Utils;

namespace ResourceManager
{
    /// <summary>
    /// A database that contains meta-data for <see cref="ResourceBundle"/>s and <see cref="Resource"/>s.
    /// </summary>
    public static class ResourceDatabase
    {
        private const int DefaultResourceListCapacity = 10;
        private const float WeightPerTimeSinceSelection = 3;
        private const float MaximumWeightTimeSinceSelection = 100f;
        private const float RepeatedSelectionChance = 0.2f;
        internal const string LocalDependencyMapFileName = "localdependencies";

        /// <summary>
        /// Gets the number of <see cref="ResourceBundle"/>s that are present in the database.
        /// </summary>
        /// <value><c>int</c> representing the number of bundles available.</value>
        public static int BundleCount { get { return resourcBundleList.Count; } }

        /// <summary>
        /// Gets the number of <see cref="Resource"/>s that are present in the database.
        /// </summary>
        /// <value><c>int</c> representing the number of resources loaded.</value>
        public static int ResourceCount { get { return resourceList.Count; } }

        /// <summary>
        /// Gets a <see cref="ResourceBundle"/> from the database.
        /// </summary>
        /// <param name="index">Zero-based index of the bundle to retrieve. Must be between zero(inclusive) and <see cref="BundleCount"/>.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">index</exception>
        /// <returns>The <see cref="ResourceBundle"/> at the <paramref name="index"/>.</returns>
        public static ResourceBundle GetBundle(int index)
        {
            if (index < 0 || index >= resourcBundleList.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return resourcBundleList[index];
        }

        /// <summary>
        /// Finds and returns a <see cref="ResourceBundle"/> in the database that has the same ID as <paramref name="bundleID"/>.
        /// </summary>
        /// <param name="bundleID"><c>string</c> containing the ID of the bundle to find.</param>
        /// <returns>Returns a <see cref="ResourceBundle"/> that has a matching ID to <paramref name="bundleID"/> or <c>null</c> if there is no match.</returns>
        public static ResourceBundle FindBundle(string bundleID)
        {
            if (bundleID == null)
            {
                throw new ArgumentNullException("bundleID");
            }

            ResourceBundle bundle;
            if (resourcBundleMap.TryGetValue(bundleID.ToLower(), out bundle))
            {
                return bundle;
            }

            return null;
        }

        /// <summary>
        /// Gets a <see cref="Resource"/> from the database.
        /// </summary>
        /// <param name="index">Zero-based index of the resource to retrieve. Must be between zero(inclusive) and <see cref="ResourceCount"/>.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">index</exception>
        /// <returns>The <see cref="Resource"/> at the <paramref name="index"/>.</returns>
        public static Resource GetResource(int index)
        {
            if (index < 0 || index >= resourceList.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return resourceList[index];
        }

        /// <summary>
        /// Finds and returns an <see cref="Resource"/> contained within the database.
        /// </summary>
        /// <param name="assetPath"><c>string</c> containing the path to the file asset without the filename extension.</param>
        /// <returns>Returns a <see cref="Resource"/> that has a matching asset path to <paramref name="assetPath"/> or <c>null</c> if there is no match.</returns>
        public static Resource FindResource(string assetPath)
        {
            if (assetPath == null)
            {
                throw new ArgumentNullException("assetPath");
            }

            Resource resource;
            string assetPathLower = assetPath.ToLower();
            if (resourceMap.TryGetValue(assetPathLower, out resource))
            {
                return resource;
            }

            return null;
        }

        /// <summary>
        /// Finds and returns an <see cref="Resource"/> contained within the database.
        /// </summary>
        /// <param name="resourceName"><c>string</c> containing the name of the asset file.</param>
        /// <returns>Returns a <see cref="Resource"/> that has a matching resource name to <paramref name="resourceName"/> or <c>null</c> if there is no match.</returns>
        public static Resource FindResourceWithName(string resourceName)
        {
            if (resourceName == null)
            {
                throw new ArgumentNullException("resourceName");
            }

            int count = resourceList.Count;
            for (int i = 0; i < count; i++)
            {
                if (string.Equals(resourceList[i].Name, resourceName))
                {
                    return resourceList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Finds and returns an <see cref="Resource"/> contained within the database.
        /// </summary>
        /// <param name="fileName"><c>string</c> containing the file name of the asset file.</param>
        /// <returns>Returns a <see cref="Resource"/> that has a matching file name to <paramref name="fileName"/> or <c>null</c> if there is no match.</returns>
        public static Resource FindResourceWithFileName(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            int count = resourceList.Count;
            for (int i = 0; i < count; i++)
            {
                if (string.Equals(resourceList[i].FileName, fileName))
                {
                    return resourceList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Collects all <see cref="Resource"/>s found in the database that match the parameters.
        /// </summary>
        /// <param name="type"><see cref="Type"/> to match.</param>
        /// <param name="filterRules">Rules to filter which resources to return.</param>
        /// <param name="list"><c>List&lt;Resource&gt;</c> to store the matching resources.</param>
        /// <param name="onlyPreloaded"><c>true</c> to only return resources that are loaded or loading, otherwise <c>false</c> to return all.</param>
        /// <exception cref="System.ArgumentNullException">filterRules
        /// or
        /// type</exception>
        public static void GetResources(Type type, ResourceManager.Rules.ResourceFilterRules filterRules, List<Resource> list, bool onlyPreloaded = false)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (filterRules == null)
            {
                throw new ArgumentNullException("filterRules");
            }

            int count = resourceList.Count;
            for (int i = 0; i < count; i++)
            {
                Resource resource = resourceList[i];
                if (resource.MatchType(type) && filterRules.IsMatch(resource))
                {
                    if (list.Contains(resource))
                    {
                        continue;
                    }

                    if (!onlyPreloaded || resource.IsLoaded || resource.IsLoading)
                    {
                        list.Add(resource);
                    }
                }
            }
        }

        /// <summary>
        /// Collects and returns all <see cref="Resource"/>s found in the database that match the parameters.
        /// </summary>
        /// <param name="type"><see cref="Type"/> to match.</param>
        /// <param name="filterRules">Rules to filter which resources to return.</param>
        /// <param name="onlyPreloaded"><c>true</c> to only return resources that are loaded or loading, otherwise <c>false</c> to return all.</param>
        /// <exception cref="System.ArgumentNullException">filterRules
        /// or
        /// type</exception>
        /// <returns><see cref="Resource"/>[]</returns>
        public static Resource[] GetResources(Type type, ResourceManager.Rules.ResourceFilterRules filterRules, bool onlyPreloaded = false)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (filterRules == null)
            {
                throw new ArgumentNullException("filterRules");
            }

            List<Resource> outList = new List<Resource>(DefaultResourceListCapacity);
            GetResources(type, filterRules, outList, onlyPreloaded);
            return outList.ToArray();
        }

        /// <summary>
        /// Gets a random <see cref="Resource"/> from the database based on the supplied parameters.
        /// </summary>
        /// <param name="type">Type to match.</param>
        /// <param name="filterRules"><see cref="ResourceFilterRules"/> containing rules to filter results.</param>
        /// <param name="onlyPreloaded">if set to <c>true</c> it will only return <see cref="Resource"/>s that are loaded or loading.</param>
        /// <param name="lastResource">An optional <see cref="Resource"/> that was previously retrieved and would like to avoid repeated selection.</param>
        /// <exception cref="System.ArgumentNullException">filterRules
        /// or
        /// type</exception>
        /// <returns>A randomly chosen <see cref="Resource"/> that matches the parameters or <c>null</c> if there is none available.</returns>
        public static Resource GetRandomResource(Type type, ResourceManager.Rules.ResourceFilterRules filterRules, bool onlyPreloaded = false, Resource lastResource = null)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (filterRules == null)
            {
                throw new ArgumentNullException("filterRules");
            }

            List<Resource> resultList = new List<Resource>(DefaultResourceListCapacity);
            GetResources(type, filterRules, resultList, onlyPreloaded);
            if (resultList.Count == 0)
            {
                return null;
            }

            if (resultList.Count == 1)
            {
                return resultList[0];
            }

            int count = resultList.Count;
            resultList.Sort();
            int reference = resultList[0].ReferenceCount;
            int referenceCount = count;
            float totalWeight = GetRandomSelectWeight(resultList[0], lastResource);
            for (int i = 1; i < count; i++)
            {
                if (resultList[i].ReferenceCount == reference)
                {
                    totalWeight += GetRandomSelectWeight(resultList[i], lastResource);
                }
                else
                {
                    referenceCount = i;
                    break;
                }
            }

            Resource result = null;
            if (referenceCount == 1)
            {
                result = resultList[0];
            }
            else
            {
                float randomWeight = UnityEngine.Random.value * totalWeight;

                float weight = 0;
                for (int i = 0; i < referenceCount; i++)
                {
                    float timeWeight = GetRandomSelectWeight(resultList[i], lastResource);
                    weight += timeWeight;
                    if (randomWeight <= weight)
                    {
                        result = resultList[i];
                        break;
                    }
                }

                if (result == null)
                {
                    result = resultList[0];
                }
            }

            result.OnRandomSelected();
            return result;
        }

        /// <summary>
        /// Collects random <see cref="Resource"/>s found in the database that match the parameters.
        /// </summary>
        /// <param name="type"><see cref="Type"/> to match.</param>
        /// <param name="filterRules">Rules to filter which resources to return.</param>
        /// <param name="count">Number of matching <see cref="Resource"/>s to return. Must be greater than or equal to zero.</param>
        /// <param name="allowDuplicates">if set to <c>true</c> then if the <paramref name="count"/> is greater than the number of resources found they will be repeated to ensure the correct number are returned.</param>
        /// <param name="resultList"><c>List&lt;Resource&gt;</c> to store the matching resources.</param>
        /// <param name="onlyPreloaded"><c>true</c> to only return resources that are loaded or loading, otherwise <c>false</c> to return all.</param>
        /// <exception cref="System.ArgumentNullException">filterRules
        /// or
        /// type
        /// or
        /// resultList</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">count</exception>
        public static void GetRandomResources(Type type, ResourceManager.Rules.ResourceFilterRules filterRules, int count, bool allowDuplicates, List<Resource> resultList, bool onlyPreloaded = false)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (filterRules == null)
            {
                throw new ArgumentNullException("filterRules");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (resultList == null)
            {
                throw new ArgumentNullException("resultList");
            }

            if (count == 0)
            {
                return;
            }

            List<Resource> resourceList = new List<Resource>(DefaultResourceListCapacity);
            GetResources(type, filterRules, resourceList, onlyPreloaded);

            if (resourceList.Count == 0)
            {
                return;
            }

            int resourceCount = resourceList.Count;
            do
            {
                resourceList.Sort();

                int lastReference = 0;
                List<Resource> referenceGroup = new List<Resource>(resourceCount);
                for (int i = 0; i < resourceCount; i++)
                {
                    Resource resource = resourceList[i];
                    int reference = resource.ReferenceCount;

                    if (reference != lastReference)
                    {
                        lastReference = reference;
                        CollectRandomResources(referenceGroup, resultList, count);

                        if (resultList.Count >= count)
                        {
                            break;
                        }
                    }

                    referenceGroup.Add(resource);
                }

                CollectRandomResources(referenceGroup, resultList, count);
            }
            while (allowDuplicates && resultList.Count < count);
        }

        /// <summary>
        /// Collects and returns random <see cref="Resource"/>s found in the database that match the parameters.
        /// </summary>
        /// <param name="type"><see cref="Type"/> to match.</param>
        /// <param name="filterRules">Rules to filter which resources to return.</param>
        /// <param name="count">Number of matching <see cref="Resource"/>s to return. Must be greater than or equal to zero.</param>
        /// <param name="allowDuplicates">if set to <c>true</c> then if the <paramref name="count"/> is greater than the number of resources found they will be repeated to ensure the correct number are returned.</param>
        /// <param name="onlyPreloaded"><c>true</c> to only return resources that are loaded or loading, otherwise <c>false</c> to return all.</param>
        /// <exception cref="System.ArgumentNullException">filterRules
        /// or
        /// type</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">count</exception>
        /// <returns><see cref="Resource"/>[]</returns>
        public static Resource[] GetRandomResources(Type type, ResourceManager.Rules.ResourceFilterRules filterRules, int count, bool allowDuplicates, bool onlyPreloaded = false)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            if (filterRules == null)
            {
                throw new ArgumentNullException("filterRules");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }

            if (count == 0)
            {
                return EmptyResourceArray;
            }

            List<Resource> resultList = new List<Resource>(count);
            GetRandomResources(type, filterRules, count, allowDuplicates, resultList, onlyPreloaded);

            return resultList.ToArray();
        }

        /// <summary>
        /// Gets all the <see cref="Resource"/>s that have a specific tag associated.
        /// </summary>
        /// <param name="tag">The name of the tag to find when enumerating resources.</param>
        /// <param name="resources">The <c>List&lt;Resource&gt;</c> to return all of the resources in.</param>
        /// <exception cref="System.ArgumentNullException">
        /// tag
        /// or
        /// resources
        /// </exception>
        public static void GetTaggedResources(string tag, List<Resource> resources)
        {
            if (tag == null)
            {
                throw new ArgumentNullException("tag");
            }

            if (resources == null)
            {
                throw new ArgumentNullException("resources");
            }

            TagCollection collection = GetTagCollection(tag);
            if (collection != null)
            {
                collection.CollectAll(resources);
            }
        }

        /// <summary>
        /// Gets all the <see cref="Resource"/>s that have a specific tag associated.
        /// </summary>
        /// <param name="tag">The name of the tag to find when enumerating resources.</param>
        /// <exception cref="System.ArgumentNullException">tag</exception>
        /// <returns>An <c>Array</c> of all the <see cref="Resource"/>s found.</returns>
        public static Resource[] GetTaggedResources(string tag)
        {
            if (tag == null)
            {
                throw new ArgumentNullException("tag");
            }

            List<Resource> resources = new List<Resource>();
            GetTaggedResources(tag, resources);

            return resources.ToArray();
        }

        /// <summary>
        /// Gets a value indicating whether the database is currently downloading or not.
        /// </summary>
        /// <value><c>true</c> if the database is downloading; otherwise, <c>false</c>.</value>
        public static bool IsDownloadingDatabase
        {
            get
            {
                return isDownloadingDatabase;
            }
        }

        internal static ResourceBundle GetOrCreateBundle(string bundleID)
        {
            ResourceBundle bundle;
            string key = bundleID.ToLower();
            if (!resourcBundleMap.TryGetValue(key, out bundle))
            {
                bundle = new ResourceBundle(bundleID);
                resourcBundleMap.Add(key, bundle);
                resourcBundleList.Add(bundle);
            }

            return bundle;
        }

        internal static void RegisterResource(Resource resource)
        {
            string pathLower = resource.Path.ToLower();
            Resource outResource;
            if (!resourceMap.TryGetValue(pathLower, out outResource))
            {
                resourceMap.Add(pathLower, resource);
                resourceList.Add(resource);

                string[] tags = resource.Tags;
                if (tags != null)
                {
                    for (int i = 0; i < tags.Length; i++)
                    {
                        GetOrCreateTagCollection(tags[i]).RegisterResource(resource);
                    }
                }
            }
            else
            {
                if (outResource != null)
                {
                    Debug.LogErrorFormat("Unable to register resource because a resource with the same path already exists: {0}\nExisting resource from bundle: {1}\nNew resource from bundle: {2}", resource.Path, outResource.Bundle.AssetBundleID, resource.Bundle.AssetBundleID);
                }
                else
                {
                    Debug.LogErrorFormat("Unable to register resource because a resource with the same path already exists: {0}", resource.Path);
                }
            }
        }

        internal static void RegisterResourceTags(Resource resource)
        {
            string[] tags = resource.Tags;
            if (tags != null)
            {
                for (int i = 0; i < tags.Length; i++)
                {
                    GetOrCreateTagCollection(tags[i]).RegisterResource(resource);
                }
            }
        }

        internal static void UnregisterResource(Resource resource)
        {
            string pathLower = resource.Path.ToLower();
            if (resourceList.Remove(resource))
            {
                resourceMap.Remove(pathLower);
                string[] tags = resource.Tags;
                if (tags != null)
                {
                    for (int i = 0; i < tags.Length; i++)
                    {
                        TagCollection collection = GetTagCollection(tags[i]);
                        if (collection != null)
                        {
                            if (collection.UnregisterResource(resource) && collection.IsEmpty)
                            {
                                DestroyTagCollection(collection);
                            }
                        }
                    }
                }
            }
        }

        private static string GetLocalDependencyMapPath()
        {
            string streamingAssetsPath = Application.streamingAssetsPath;
            if (streamingAssetsPath.StartsWith(AndroidJarPrefix))
            {
                string extMapPath = Path.Combine(Path.GetFullPath(Application.temporaryCachePath), LocalDependencyMapFileName);
                string sourceMapPath = streamingAssetsPath + "/" + "LocalBundles" + "/" + LocalDependencyMapFileName;
                if (CalmAndroid.AndroidAssets.FileExists(sourceMapPath))
                {
                    CalmAndroid.AndroidAssets.FileExtract(sourceMapPath, extMapPath);
                }

                return extMapPath;
            }
            else
            {
                streamingAssetsPath = Path.GetFullPath(streamingAssetsPath);
                return Path.Combine(Path.Combine(streamingAssetsPath, "LocalBundles"), LocalDependencyMapFileName);
            }
        }

        private static void LoadLocalDependencyMap()
        {
            if (LoadEditorLocalDependencyMap())
            {
                return;
            }

            try
            {
                string mapPath = GetLocalDependencyMapPath();
                if (!File.Exists(mapPath))
                {
                    return;
                }

                using (StreamReader reader = File.OpenText(mapPath))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        int separatorIndex = line.IndexOf(':');
                        if (separatorIndex != -1)
                        {
                            string bundleID = line.Substring(0, separatorIndex).Trim();
                            string[] dependencies = line.Substring(separatorIndex + 1).Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                            if (dependencies != null && dependencies.Length > 0)
                            {
                                for (int i = 0; i < dependencies.Length; i++)
                                {
                                    dependencies[i] = dependencies[i].Trim();
                                }

                                localBundleDepencencies.Add(bundleID, dependencies);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }

        private static bool LoadEditorLocalDependencyMap()
        {
#if UNITY_EDITOR
            //load the dependency map directly from the editor local manifest when in editor
            if (!Application.isEditor)
            {
                return false;
            }

            string manifestPath = ResourceEditorLoader.GetEditorLocalManifestBundlePath();
            if (!File.Exists(manifestPath))
            {
                return false;
            }

            AssetBundle manifestBundle = AssetBundle.LoadFromFile(manifestPath);
            if (manifestBundle == null)
            {
                return false;
            }

            try
            {
                AssetBundleManifest manifest = manifestBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
                if (manifest == null)
                {
                    return false;
                }

                foreach (string manifestBundleName in manifest.GetAllAssetBundles())
                {
                    string[] manifestBundleDependencies = manifest.GetDirectDependencies(manifestBundleName);
                    if (manifestBundleDependencies != null && manifestBundleDependencies.Length > 0)
                    {
                        string bundleID = ResourceLoader.GetBundleIDFromFilename(manifestBundleName);
                        string[] dependencies = new string[manifestBundleDependencies.Length];
                        for (int i = 0; i < dependencies.Length; i++)
                        {
                            dependencies[i] = ResourceLoader.GetBundleIDFromFilename(manifestBundleDependencies[i]);
                        }

                        localBundleDepencencies.Add(bundleID, dependencies);
                    }
                }

                return true;
            }
            finally
            {
                manifestBundle.Unload(true);
            }
#else
            return false;
#endif //UNITY_EDITOR
        }

        internal static string[] GetLocalBundleDependencies(string bundleID)
        {
            string[] localDependencies;
            if (localBundleDepencencies.TryGetValue(bundleID, out localDependencies))
            {
                return localDependencies;
            }

            return null;
        }

        private static void LoadDatabase()
        {
            if (!Application.isEditor)
            {
                ExtractBundledDatabase();
                if (!LoadDownloadedDatabase())
                {
                    Debug.LogWarning("Failed to load the resource database.\nThis means that there is no resource database bundled and none has been downloaded.\nNo resources will be available to load.");
                }
            }
            else
            {
                loadedDatabaseInfo = RuntimeEditorHelper.GetEditorDatabase();
                loadedDatabaseInfo.Register();
            }
        }

        /// <summary>
        /// Sets the URL for the local cloud web services endpoint. A local cloud is used to host bundles generated by the editor in a development environment.
        /// Bundles hosted after it's been set will be referenced with the new endpoint.
        /// </summary>
        /// <param name="endpointUrl">The endpoint URL.</param>
        [Obsolete("This method will no longer be supported in future versions. Please set the configuration using the editor, rather than setting it at run-time.")]
        public static void SetLocalCloudEndpoint(string endpointUrl)
        {
            ResourceManager.Cloud.ResourceCloud.UpdateCloudConfiguration(new Cloud.CloudConfiguration("LocalCloud", ResourceManager.Cloud.CloudType.LocalCloud, endpointUrl));
        }

        /// <summary>
        /// Replaces the database active in memory in the current session with a new database. This method should only be called when no resources are loaded.
        /// </summary>
        /// <param name="databaseInfo">The database information.</param>
        public static void ReplaceDatabase(ResourceDatabaseInfo databaseInfo)
        {
            UnregisterLoadedDatabase();
            loadedDatabaseInfo = databaseInfo;
            SaveDownloadedDatabase();
            loadedDatabaseInfo.Register();
        }

        /// <summary>
        /// Reloads a database that has either been bundled with the application or that has previously been downloaded to the persistent storage directory.
        /// </summary>
        public static void ReloadDatabase()
        {
            UnregisterLoadedDatabase();
            LoadDownloadedDatabase();
        }

        /// <summary>
        /// Downloads the database from the configured cloud endpoint if possible.
        /// Upon successful download it will call <see cref="ReplaceDatabase"/> with the new database.
        /// </summary>
        public static void DownloadDatabaseFromCloud()
        {
            if (!Cloud.ResourceCloud.Enabled)
            {
                return;
            }

            isDownloadingDatabase = true;
            ResourceUpdater.RunCoroutine(DownloadDatabaseFromCloudRoutine());
        }

        /// <summary>
        /// Registers an external source that can be used to load resource asset bundles if it fails to load asset bundles on the local file system.
        /// It will be possible to call <see cref="ResourceBundle.MarkDownloadRequired"/> successfully when
        /// an asset bundle from an external source has failed to load. However, if the asset bundle no longer exists at the given source address
        /// it still won't be possible to load the asset bundle until the address has been updated.
        /// This will need to be updated before <see cref="ResourceBundle.MarkDownloadRequired"/> is called to force either an automatic updating
        /// of the address or for the external source to call <see cref="ResourceBundle.UpdateExternalAddress"/> with a new address.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The externalSource cannot be <c>null</c>.</exception>
        public static void RegisterExternalSource(IExternalBundleSource externalSource)
        {
            if (externalSource == null)
            {
                throw new ArgumentNullException("externalSource");
            }

            ResourceLoader.RegisterExternalSource(externalSource);
        }

        /// <summary>
        /// Unregisters an external source that was previously registered with <see cref="RegisterExternalSource"/>.
        /// </summary>
        /// <exception cref="System.ArgumentNullException">The externalSource cannot be <c>null</c>.</exception>
        public static void UnregisterExternalSource(IExternalBundleSource externalSource)
        {
            if (externalSource == null)
            {
                throw new ArgumentNullException("externalSource");
            }

            ResourceLoader.UnregisterExternalSource(externalSource);
        }

        #region Loading Database

        /// <summary>
        /// Gets the path of the resource database bundled with the application.
        /// </summary>
        public static string BundledDatabasePath
        {
            get
            {
                return Path.Combine(Application.streamingAssetsPath, ResourceDatabaseFileName);
            }
        }

        /// <summary>
        /// Gets the path of the resource database in the persistent storage directory.
        /// </summary>
        public static string DownloadedDatabasePath
        {
            get
            {
                return Path.Combine(Application.persistentDataPath, ResourceDatabaseFileName);
            }
        }

        private static bool ExtractBundledDatabase()
        {
            string bundledDatabasePath = BundledDatabasePath;
            string downloadedDatabasePath = DownloadedDatabasePath;

            FileInfo info = new FileInfo(downloadedDatabasePath);
            if (info.Exists)
            {
                DateTime lastWrite = info.LastWriteTimeUtc;

                if (ResourceBuildInfo.BuildDate.ToUniversalTime() <= lastWrite)
                {
                    Debug.LogFormat("The downloaded resource database is newer than the bundled database.");
                    return false;
                }
            }

            string downloadDatabaseDirectory = Path.GetDirectoryName(downloadedDatabasePath);

            if (!Directory.Exists(downloadDatabaseDirectory))
                Directory.CreateDirectory(downloadDatabaseDirectory);

            //check for jar path
            if (Application.platform == RuntimePlatform.Android && bundledDatabasePath.StartsWith(AndroidJarPrefix))
            {
                if (!CalmAndroid.AndroidAssets.FileExists(bundledDatabasePath))
                {
                    Debug.LogWarningFormat("Unable to find a bundled resource database at: {0}", bundledDatabasePath);
                    return false;
                }

                CalmAndroid.AndroidAssets.FileExtract(bundledDatabasePath, downloadedDatabasePath);
                Debug.LogFormat("Extracted the bundled resource database.");

                return true;
            }

            if (!File.Exists(bundledDatabasePath))
            {
                Debug.LogWarningFormat("Unable to find a bundled resource database at: {0}", bundledDatabasePath);
                return false;
            }

            File.Copy(bundledDatabasePath, downloadedDatabasePath, true);
            Debug.LogFormat("Extracted the bundled resource database.");

            return true;
        }

        private static bool LoadDownloadedDatabase()
        {
            string downloadedDatabasePath = DownloadedDatabasePath;
            if (!File.Exists(downloadedDatabasePath))
            {
                return false;
            }

            using (FileStream stream = File.OpenRead(downloadedDatabasePath))
            {
                using (Stream deflater = Compression.CreateDecompressionStream(stream))
                {
                    ResourceDatabaseInfo info;
                    if (Json.TryDeserialize(deflater, false, out info))
                    {
                        loadedDatabaseInfo = info;
                        loadedDatabaseInfo.Register();
                        return true;
                    }

                    return false;
                }
            }
        }

        private static void SaveDownloadedDatabase()
        {
            string downloadedDatabasePath = DownloadedDatabasePath;

            if (loadedDatabaseInfo.Bundles == null)
            {
                //delete the existing database
                if (File.Exists(downloadedDatabasePath))
                {
                    File.Delete(downloadedDatabasePath);
                }

                return;
            }

            string directory = Path.GetDirectoryName(downloadedDatabasePath);

            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);

            using (FileStream stream = File.Create(downloadedDatabasePath))
            {
                using (Stream deflater = Compression.CreateCompressionStream(stream, CompressionLevel.Maximum))
                {
                    Json.Serialize(loadedDatabaseInfo, deflater, true);
                }
            }
        }

        #endregion

        #region Downloading Database

        private static IEnumerator DownloadDatabaseFromCloudRoutine()
        {
            try
            {
                isDownloadingDatabase = true;

                yield return ResourceManager.Cloud.ResourceCloud.DownloadManifestAsync();

                ResourceDatabaseInfo databaseInfo = ResourceManager.Cloud.ResourceCloud.GetResourceDatabaseInfo();
                if (databaseInfo.Bundles != null)
                {
                    ReplaceDatabase(databaseInfo);
                }
            }
            finally
            {
                isDownloadingDatabase = false;
            }
        }

        #endregion

        internal static void UnregisterLoadedDatabase()
        {
            loadedDatabaseInfo.Unregister();
            loadedDatabaseInfo = new ResourceDatabaseInfo();
        }

        #region Tag Helpers

        private static TagCollection GetTagCollection(string tagName)
        {
            TagCollection tagCollection;
            string tagNameLower = tagName.ToLower();
            if (tagMap.TryGetValue(tagNameLower, out tagCollection))
            {
                return tagCollection;
            }
            return null;
        }

        private static TagCollection GetOrCreateTagCollection(string tagName)
        {
            TagCollection tagCollection;
            string tagNameLower = tagName.ToLower();
            if (!tagMap.TryGetValue(tagNameLower, out tagCollection))
            {
                tagCollection = new TagCollection(tagName);
                tagMap.Add(tagNameLower, tagCollection);
            }

            return tagCollection;
        }

        private static void DestroyTagCollection(TagCollection tagCollection)
        {
            string tagNameLower = tagCollection.Name.ToLower();
            tagMap.Remove(tagNameLower);
        }

        #endregion

        #region Random Helpers

        private static void CollectRandomResources(List<Resource> resourceList, List<Resource> resultList, int maxCount)
        {
            if (resourceList.Count == 1)
            {
                resultList.Add(resourceList[0]);
            }
            else if (resourceList.Count > 0)
            {
                int count = resourceList.Count;
                float totalTimeWeight = 0f;
                for (int i = 0; i < count; i++)
                {
                    totalTimeWeight += GetRandomSelectWeight(resourceList[i]);
                }

                while (resultList.Count < maxCount && count > 0)
                {
                    if (count > 1)
                    {
                        float randomWeight = UnityEngine.Random.value * totalTimeWeight;

                        float weight = 0;
                        int index = count - 1;
                        for (int i = 0; i < count; i++)
                        {
                            float timeWeight = GetRandomSelectWeight(resourceList[i]);
                            weight += timeWeight;
                            if (randomWeight <= weight)
                            {
                                index = i;
                                break;
                            }
                        }

                        Resource resource = resourceList[index];
                        totalTimeWeight -= GetRandomSelectWeight(resource);
                        resource.OnRandomSelected();
                        resourceList.RemoveAt(index);
                        resultList.Add(resource);
                        count--;
                    }
                    else
                    {
                        Resource resource = resourceList[0];
                        resource.OnRandomSelected();
                        resultList.Add(resource);
                        resourceList.RemoveAt(0);
                        totalTimeWeight = 0f;
                        count--;
                    }
                }
            }

            resourceList.Clear();
        }

        private static float GetRandomSelectWeight(Resource resource, Resource lastResource = null)
        {
            float weight = Math.Min(resource.TimeSinceLastSelection * WeightPerTimeSinceSelection, MaximumWeightTimeSinceSelection);
            if (lastResource == resource)
            {
                weight *= RepeatedSelectionChance;
            }

            return weight;
        }

        #endregion

        #region Private Data

        private static readonly Resource[] EmptyResourceArray = new Resource[0];

        private const string AndroidJarPrefix = "jar:";

        internal const string ResourceDatabaseFileName = "resourcedb.data";

        private static List<ResourceBundle> resourcBundleList = new List<ResourceBundle>();
        private static Dictionary<string, ResourceBundle> resourcBundleMap = new Dictionary<string, ResourceBundle>();
        private static List<Resource> resourceList = new List<Resource>();
        private static Dictionary<string, Resource> resourceMap = new Dictionary<string, Resource>();
        private static Dictionary<string, TagCollection> tagMap = new Dictionary<string, TagCollection>();

        private static Dictionary<string, string[]> localBundleDepencencies = new Dictionary<string, string[]>();

        private static bool isDownloadingDatabase = false;

        private static ResourceDatabaseInfo loadedDatabaseInfo;

        #endregion

        static ResourceDatabase()
        {
            ResourceUpdater.CreateIfNotExisting();
            LoadDatabase();
            LoadLocalDependencyMap();
        }

        private class TagCollection
        {
            private readonly string name;
            public string Name { get { return name; } }

            public int ResourceCount { get { return resources.Count; } }
            public bool IsEmpty { get { return resources.Count == 0; } }

            private List<Resource> resources = new List<Resource>();

            internal TagCollection(string name)
            {
                this.name = name;
            }

            internal void RegisterResource(Resource resource)
            {
                if (!resources.Contains(resource))
                {
                    resources.Add(resource);
                }
            }

            internal bool UnregisterResource(Resource resource)
            {
                return resources.Remove(resource);
            }

            internal void CollectAll(List<Resource> resources)
            {
                resources.AddRange(this.resources);
            }
        }
    }
}
