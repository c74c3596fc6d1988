using System.Collections;
using UnityEngine;

namespace ResourceManager
{
    /// <summary>
    /// Runs the resource manager's coroutines (loading resources and bundles, downloading the database) on a
    /// GameObject that survives scene changes.
    /// </summary>
    [AddComponentMenu("")]
    internal sealed class ResourceUpdater : MonoBehaviour
    {
        private const string UpdaterName = "_ResourceUpdater_";

        private static ResourceUpdater instance;

        /// <summary>
        /// Creates the updater unless it exists.
        /// </summary>
        internal static void CreateIfNotExisting()
        {
            if (instance != null)
            {
                return;
            }

            GameObject updaterObject = new GameObject(UpdaterName);
            updaterObject.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(updaterObject);
            instance = updaterObject.AddComponent<ResourceUpdater>();
        }

        /// <summary>
        /// Starts a coroutine on the updater.
        /// </summary>
        internal static Coroutine RunCoroutine(IEnumerator routine)
        {
            CreateIfNotExisting();
            return instance.StartCoroutine(routine);
        }
    }
}
