using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ResourceManager
{
    /// <summary>
    /// An asset bundle that holds <see cref="Resource"/>s. It is loaded, with the bundles it depends on, while any of
    /// its resources is loaded, and unloaded after the last one.
    /// </summary>
    public sealed class ResourceBundle
    {
        private readonly string assetBundleID;
        private readonly List<ResourceBundle> dependencies = new List<ResourceBundle>();
        private AssetBundle assetBundle;
        private bool isLoading;
        private string error;
        private int referenceCount;

        internal ResourceBundle(string bundleID)
        {
            assetBundleID = bundleID;
        }

        /// <summary>
        /// Gets the ID of the asset bundle, with its global parameters filled in.
        /// </summary>
        public string AssetBundleID
        {
            get { return Resource.ExpandParameters(assetBundleID); }
        }

        /// <summary>
        /// Gets a value indicating whether the asset bundle is loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return assetBundle != null; }
        }

        /// <summary>
        /// Gets a value indicating whether the asset bundle is being loaded.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
        }

        internal AssetBundle AssetBundle
        {
            get { return assetBundle; }
        }

        internal string Error
        {
            get { return error; }
        }

        public override string ToString()
        {
            return AssetBundleID;
        }

        /// <summary>
        /// References the bundle and waits until it is loaded, or has failed to load. Each call is matched by a <see cref="Release"/>.
        /// </summary>
        internal IEnumerator LoadAsync()
        {
            referenceCount++;
            if (assetBundle != null)
            {
                yield break;
            }

            if (isLoading)
            {
                while (isLoading)
                {
                    yield return null;
                }

                yield break;
            }

            isLoading = true;
            error = null;
            yield return ResourceLoader.LoadBundle(this, dependencies);
            isLoading = false;
        }

        internal void OnLoaded(AssetBundle assetBundle, string error)
        {
            this.assetBundle = assetBundle;
            this.error = error;
        }

        /// <summary>
        /// Drops a reference; the bundle and its dependencies are unloaded with the last one.
        /// </summary>
        internal void Release()
        {
            referenceCount--;
            if (referenceCount > 0)
            {
                return;
            }

            referenceCount = 0;
            if (assetBundle != null)
            {
                assetBundle.Unload(false);
                assetBundle = null;
                ReleaseDependencies(dependencies);
            }
        }

        internal static void ReleaseDependencies(List<ResourceBundle> dependencies)
        {
            for (int i = 0; i < dependencies.Count; i++)
            {
                dependencies[i].Release();
            }

            dependencies.Clear();
        }
    }
}
