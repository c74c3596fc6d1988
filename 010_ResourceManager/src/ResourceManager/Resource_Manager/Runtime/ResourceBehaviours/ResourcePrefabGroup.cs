using System;
using System.Collections;
using ResourceManager.Rules;
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// A group of prefab resources.
    /// </summary>
    [AddComponentMenu("Harbor Studio/Resource Manager/Resource Prefab Group")]
    public sealed class ResourcePrefabGroup : ResourceBehaviour
    {
        /// <summary>
        /// If each prefab spawn is mixed, otherwise all would be the same.
        /// </summary>
        [Tooltip("If each prefab spawn is mixed, otherwise all would be the same.")]
        [SerializeField]
        private bool mixedPrefabs = true;

        /// <summary>
        /// If duplicated prefabs are allowed (only used with mixed prefabs).
        /// </summary>
        [Tooltip("If duplicated prefabs are allowed (only used with mixed prefabs).")]
        [SerializeField]
        private bool allowDuplicates = true;

        /// <summary>
        /// If the original offsets of the prefab should be kept when instantiated.
        /// </summary>
        [Tooltip("If the original offsets of the prefab should be kept when instantiated.")]
        [SerializeField]
        private bool keepOriginalOffsets;

        /// <summary>
        /// The child transforms that will have prefabs spawned under them.
        /// </summary>
        private Transform[] childTransforms;

        /// <summary>
        /// The objects that were spawned.
        /// </summary>
        private GameObject[] spawnedObjects;

        /// <summary>
        /// The preview objects that were made.
        /// </summary>
        private GameObject[] previewObjects;

        /// <summary>
        /// Gets the asset the resource takes.
        /// </summary>
        public override Type AssetType
        {
            get { return typeof(GameObject); }
        }

        /// <summary>
        /// Gets a value indicating if the resource supports previews of what the prefabs will look like.
        /// </summary>
        public override bool SupportsPreviews
        {
            get { return true; }
        }

        /// <summary>
        /// Gets or sets if each prefab spawn is mixed, otherwise all would be the same.
        /// </summary>
        public bool MixedPrefabs
        {
            get { return mixedPrefabs; }
            set { mixedPrefabs = value; }
        }

        /// <summary>
        /// Gets or sets if duplicated prefabs are allowed (only used with mixed prefabs).
        /// </summary>
        public bool AllowDuplicates
        {
            get { return allowDuplicates; }
            set { allowDuplicates = value; }
        }

        /// <summary>
        /// Gets or sets if the original offsets of the prefab should be kept when instantiated.
        /// </summary>
        public bool KeepOriginalOffsets
        {
            get { return keepOriginalOffsets; }
            set { keepOriginalOffsets = value; }
        }

        /// <summary>
        /// Gets the objects that were spawned.
        /// </summary>
        public GameObject[] SpawnedObjects
        {
            get { return spawnedObjects; }
        }

        /// <summary>
        /// The resource name. Used for debugging.
        /// </summary>
        protected override string ResourceTypeName
        {
            get { return "prefab"; }
        }

        /// <summary>
        /// Load routine that loads mixed prefabs.
        /// </summary>
        private IEnumerator LoadMixedPrefabs()
        {
            // Load the resources.
            var spawnCount = childTransforms.Length;
            var loadRequests = LoadResourcesAsync(spawnCount, allowDuplicates);
            if (loadRequests != null && loadRequests.Length > 0)
            {
                // Spawn each prefab individually.
                spawnedObjects = new GameObject[loadRequests.Length];
                for (var index = 0; index < loadRequests.Length; ++index)
                {
                    var loadRequest = loadRequests[index];
                    var childTransform = childTransforms[index];
                    if (loadRequest == null)
                    {
                        OnFailedToLoad(null, childTransform);
                        Debug.LogErrorFormat(this, "Unable to find a prefab resource for: {0}", name);
                        continue;
                    }

                    // Check if it needs to be loaded first.
                    if (!loadRequest.IsDone)
                    {
                        // Wait until it is done.
                        yield return loadRequest;
                    }

                    // Check if aborted.
                    if (loadRequest.IsAborted)
                    {
                        // Just stop.
                        yield break;
                    }

                    // Cast the loaded asset to the correct type.
                    var loadedPrefab = loadRequest.Asset as GameObject;
                    if (loadedPrefab != null)
                    {
                        // Spawn the prefab.
                        var spawnedObject = Instantiate(loadedPrefab, childTransform);

                        // Check if the original offsets should be changed.
                        if (!keepOriginalOffsets)
                        {
                            var spawnedTransform = spawnedObject.transform;
                            spawnedTransform.localPosition = Vector3.zero;
                            spawnedTransform.localRotation = Quaternion.identity;
                        }

                        spawnedObjects[index] = spawnedObject;

                        // Spawned.
                        OnLoaded(loadRequest, childTransform, spawnedObject);
                    }
                    else if (loadRequest.HasError)
                    {
                        OnFailedToLoad(loadRequest, childTransform);
                        Debug.LogErrorFormat(this, "Unable to load {0} resource: {1}\nReason: {2}", ResourceTypeName, loadRequest.Resource, loadRequest.Error);
                    }
                    else
                    {
                        // No such asset, no need to do anything.
                        spawnedObjects[index] = null;
                        OnFailedToLoad(loadRequest, childTransform);
                        Debug.LogErrorFormat(this, "Unable to load {0} resource: {1}", ResourceTypeName, loadRequest.Resource);
                    }
                }
            }
            else
            {
                // No asset loaded, no need to do anything.
                for (var i = 0; i < childTransforms.Length; ++i)
                {
                    OnFailedToLoad(null, childTransforms[i]);
                }
                Debug.LogWarningFormat(this, "Unable to find any prefab resource that matches the filter for group: {0}", name);
            }
        }

        /// <summary>
        /// Load routine that loads the same prefabs.
        /// </summary>
        private IEnumerator LoadSamePrefabs()
        {
            // Start a load to load one prefab.
            var spawnCount = childTransforms.Length;
            var loadRequest = LoadResourceAsync();
            if (loadRequest != null)
            {
                // Check if it needs to be loaded first.
                if (!loadRequest.IsDone)
                {
                    // Wait until it is done.
                    yield return loadRequest;
                }

                // Check if aborted.
                if (loadRequest.IsAborted)
                {
                    // Just stop.
                    yield break;
                }

                // Cast the loaded asset to the correct type.
                var loadedPrefab = loadRequest.Asset as GameObject;
                if (loadedPrefab != null)
                {
                    // Spawn each prefab individually.
                    spawnedObjects = new GameObject[spawnCount];
                    for (var index = 0; index < spawnCount; index++)
                    {
                        var childTransform = childTransforms[index];

                        // Spawn the prefab.
                        var spawnedObject = Instantiate(loadedPrefab, childTransform);

                        // Check if the original offsets should be changed.
                        if (!keepOriginalOffsets)
                        {
                            var spawnedTransform = spawnedObject.transform;
                            spawnedTransform.localPosition = Vector3.zero;
                            spawnedTransform.localRotation = Quaternion.identity;
                        }

                        spawnedObjects[index] = spawnedObject;

                        // Spawned.
                        OnLoaded(loadRequest, childTransform, spawnedObject);
                    }
                }
                else if (loadRequest.HasError)
                {
                    for (var i = 0; i < childTransforms.Length; ++i)
                    {
                        OnFailedToLoad(loadRequest, childTransforms[i]);
                    }
                    Debug.LogErrorFormat(this, "Unable to load {0} resource: {1}\nReason: {2}", ResourceTypeName, loadRequest.Resource, loadRequest.Error);
                }
                else
                {
                    // No such asset, no need to do anything.
                    for (var i = 0; i < childTransforms.Length; ++i)
                    {
                        OnFailedToLoad(loadRequest, childTransforms[i]);
                    }
                    Debug.LogErrorFormat(this, "Unable to load {0} resource: {1}", ResourceTypeName, loadRequest.Resource);
                }
            }
            else
            {
                // No asset loaded, no need to do anything.
                for (var i = 0; i < childTransforms.Length; ++i)
                {
                    OnFailedToLoad(null, childTransforms[i]);
                }
                Debug.LogWarningFormat(this, "Unable to find any prefab resource that matches the filter for group: {0}", name);
            }
        }

        /// <summary>
        /// Adds a prefab group resource behaviour to the given parent.
        /// </summary>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="mixedPrefabs">If each prefab spawn is mixed, otherwise all would be the same.</param>
        /// <param name="allowDuplicates">If duplicated prefabs are allowed (only used with mixed prefabs).</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="keepOriginalOffsets">If the spawn should keep its original local offsets in the prefab.</param>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="parent"/> is null.</exception>
        private static ResourcePrefabGroup CreatePrefabGroup(ResourceFilterRules rules, bool mixedPrefabs, bool allowDuplicates, Transform parent, bool keepOriginalOffsets, bool assumePreloaded)
        {
            // Check if there are rules.
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            // Check if there is a parent.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // Check if the app is playing.
            if (!Application.isPlaying)
            {
                return null;
            }

            // Add a prefab group resource component to the parent.
            var prefabGroupResource = parent.gameObject.AddComponent<ResourcePrefabGroup>();
            prefabGroupResource.Rules = rules;
            prefabGroupResource.AssumePreloaded = assumePreloaded;
            prefabGroupResource.mixedPrefabs = mixedPrefabs;
            prefabGroupResource.allowDuplicates = allowDuplicates;
            prefabGroupResource.keepOriginalOffsets = keepOriginalOffsets;

            return prefabGroupResource;
        }

        /// <summary>
        /// Called when the resource behaviour is set up.
        /// <para/>
        /// This should be used to cache child transforms or otherwise needed values.
        /// </summary>
        protected override void OnSetup()
        {
            var childrenTransform = transform;

            // Cache the child transforms.
            var childCount = childrenTransform.childCount;
            if (childCount == 0)
            {
                childTransforms = null;
                Debug.LogWarningFormat(this, "A resource prefab group [{0}] had no children to spawn prefabs under. Is this intended?", name);
                return;
            }
            childTransforms = new Transform[childCount];
            for (var i = 0; i < childCount; ++i)
            {
                childTransforms[i] = childrenTransform.GetChild(i);
            }
        }

        /// <summary>
        /// Called when the component is destroyed.
        /// </summary>
        protected override void OnDestroying()
        {
            // Clear the cached references.
            childTransforms = null;
            spawnedObjects = null;
        }

        /// <summary>
        /// Called when the resource has been released.
        /// </summary>
        protected override void OnReleased()
        {
            if (spawnedObjects != null)
            {
                // Destroy all spawned objects.
                for (var i = 0; i < spawnedObjects.Length; i++)
                {
                    Destroy(spawnedObjects[i]);
                }
                spawnedObjects = null;
            }
        }

        /// <summary>
        /// The load routine to start that loads the resource and sets it up.
        /// </summary>
        protected override IEnumerator LoadRoutine()
        {
            if (childTransforms == null || childTransforms.Length == 0)
            {
                Debug.LogErrorFormat(this, "Failed to load prefabs when missing child transforms.");
                OnFailedToLoad(null, transform);
                yield break;
            }

            // Check what prefab load routine should be started.
            if (mixedPrefabs)
            {
                yield return StartCoroutine(LoadMixedPrefabs());
            }
            else
            {
                yield return StartCoroutine(LoadSamePrefabs());
            }
        }

        /// <summary>
        /// Called when the load request has completed.
        /// </summary>
        /// <param name="loadRequest">The load request.</param>
        /// <param name="loadedAsset">The loaded asset.</param>
        /// <param name="spawnedObject">The spawned object, if applicable. This may also be null is none was spawned.</param>
        /// <param name="error">The error with the load result, if any. If not empty then the load request was deemed failed.</param>
        /// <returns>True if the resource should continue it's load request, false if it failed.</returns>
        protected override bool FinishLoadRequest(ResourceLoadRequest loadRequest, UnityEngine.Object loadedAsset, out UnityEngine.Object spawnedObject, out string error)
        {
            // Not used since the custom load routine doesn't use it.
            spawnedObject = null;
            error = "This is not implemented.";
            return false;
        }

        /// <summary>
        /// Called when the preview needs to be setup.
        /// </summary>
        /// <param name="previewAsset">The preview asset, if any.</param>
        protected override void OnSetupPreview(UnityEngine.Object previewAsset)
        {
            // Try cast the loaded asset to the prefab type.
            var prefab = previewAsset as GameObject;
            if (prefab == null)
            {
                return;
            }

            var count = transform.childCount;
            if (count == 0)
            {
                return;
            }

            previewObjects = new GameObject[count];
            for (int i = 0; i < count; i++)
            {
                var child = transform.GetChild(i);
                var previewObject = Instantiate(prefab);
                previewObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
                var previewObjectTransform = previewObject.transform;
                var localScale = previewObjectTransform.localScale;
                previewObjectTransform.parent = child;
                previewObjectTransform.localPosition = Vector3.zero;
                previewObjectTransform.localRotation = Quaternion.identity;
                previewObjectTransform.localScale = localScale;
                previewObjects[i] = previewObject;
            }
        }

        /// <summary>
        /// Called to destroy any previously made preview.
        /// </summary>
        protected override void OnDestroyPreview()
        {
            // Check if preview objects were made and destroy them.
            if (previewObjects != null)
            {
                for (int i = 0; i < previewObjects.Length; i++)
                {
                    DestroyImmediate(previewObjects[i]);
                }
                previewObjects = null;
            }
        }

        /// <summary>
        /// Called when the resource behaviour wants to draw gizmos.
        /// <para/>
        /// This is called both from when the editor has the component selected as well as when the editor wants to draw all gizmos.
        /// <para/>
        /// You should check 'selected' in your custom script if needed to determine if the object is selected.
        /// </summary>
        protected override void OnDrawResourceGizmos()
        {
            var count = transform.childCount;
            for (int i = 0; i < count; ++i)
            {
                var child = transform.GetChild(i);
                DrawGizmoIcon(child.position);
            }
        }

        /// <summary>
        /// Spawns a group of prefabs under the given parent.
        /// </summary>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="mixedPrefabs">If each prefab spawn is mixed, otherwise all would be the same.</param>
        /// <param name="allowDuplicates">If duplicated prefabs are allowed (only used with mixed prefabs).</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        public static ResourcePrefabGroup SpawnPrefabs(ResourceFilterRules rules, bool mixedPrefabs, bool allowDuplicates, Transform parent, bool assumePreloaded = false)
        {
            return SpawnPrefabs(rules, mixedPrefabs, allowDuplicates, parent, false, assumePreloaded);
        }

        /// <summary>
        /// Spawns a group of prefabs under the given parent.
        /// </summary>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="mixedPrefabs">If each prefab spawn is mixed, otherwise all would be the same.</param>
        /// <param name="allowDuplicates">If duplicated prefabs are allowed (only used with mixed prefabs).</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="keepOriginalOffsets">If the spawn should keep its original local offsets in the prefab.</param>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        public static ResourcePrefabGroup SpawnPrefabs(ResourceFilterRules rules, bool mixedPrefabs, bool allowDuplicates, Transform parent, bool keepOriginalOffsets, bool assumePreloaded)
        {
            var prefabResource = CreatePrefabGroup(rules, mixedPrefabs, allowDuplicates, parent, keepOriginalOffsets, assumePreloaded);
            if (prefabResource == null)
            {
                return null;
            }

            // Start the resource.
            prefabResource.Respawn(false);

            return prefabResource;
        }

        /// <summary>
        /// Spawns a group of prefabs under the given parent.
        /// </summary>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="mixedPrefabs">If each prefab spawn is mixed, otherwise all would be the same.</param>
        /// <param name="allowDuplicates">If duplicated prefabs are allowed (only used with mixed prefabs).</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="boundsSize">The bounds size to spawn the object within.</param>
        /// <param name="positionInBounds">The positioning of the spawned object in the bounds.</param>
        /// <returns>The new <see cref="ResourcePrefabGroup"/>. This may be null if the component could not be created.</returns>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        public static ResourcePrefabGroup SpawnPrefabsWithBounds(ResourceFilterRules rules, bool mixedPrefabs, bool allowDuplicates, Transform parent, float boundsSize, ResourcePrefabSpawnBounds.Positioning positionInBounds, bool assumePreloaded = false)
        {
            return SpawnPrefabsWithBounds(rules, mixedPrefabs, allowDuplicates, parent, false, boundsSize, positionInBounds, assumePreloaded);
        }

        /// <summary>
        /// Spawns a group of prefabs under the given parent.
        /// </summary>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="mixedPrefabs">If each prefab spawn is mixed, otherwise all would be the same.</param>
        /// <param name="allowDuplicates">If duplicated prefabs are allowed (only used with mixed prefabs).</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="keepOriginalOffsets">If the spawn should keep its original local offsets in the prefab.</param>
        /// <param name="boundsSize">The bounds size to spawn the object within.</param>
        /// <param name="positionInBounds">The positioning of the spawned object in the bounds.</param>
        /// <returns>The new <see cref="ResourcePrefabGroup"/>. This may be null if the component could not be created.</returns>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        public static ResourcePrefabGroup SpawnPrefabsWithBounds(ResourceFilterRules rules, bool mixedPrefabs, bool allowDuplicates, Transform parent, bool keepOriginalOffsets, float boundsSize, ResourcePrefabSpawnBounds.Positioning positionInBounds, bool assumePreloaded)
        {
            var prefabResource = CreatePrefabGroup(rules, mixedPrefabs, allowDuplicates, parent, keepOriginalOffsets, assumePreloaded);
            if (prefabResource == null)
            {
                return null;
            }

            // Add a spawn bounds component.
            var spawnBounds = prefabResource.gameObject.AddComponent<ResourcePrefabSpawnBounds>();
            spawnBounds.ResourceComponent = prefabResource;
            spawnBounds.Size = boundsSize;
            spawnBounds.PositionInBounds = positionInBounds;

            // Start the resource.
            prefabResource.Respawn(false);

            return prefabResource;
        }
    }
}
