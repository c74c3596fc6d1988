using System;
using ResourceManager.Rules;
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// A prefab resource component.
    /// </summary>
    [AddComponentMenu("Harbor Studio/Resource Manager/Resource Prefab")]
    public sealed class ResourcePrefab : ResourceBehaviour
    {
        /// <summary>
        /// If the original offsets of the prefab should be kept when instantiated.
        /// </summary>
        [Tooltip("If the original offsets of the prefab should be kept when instantiated.")]
        [SerializeField]
        private bool keepOriginalOffsets;

        /// <summary>
        /// The object that was spawned, if any.
        /// </summary>
        private GameObject spawnedObject;

        /// <summary>
        /// The preview object that was made, if any.
        /// </summary>
        private GameObject previewObject;

        /// <summary>
        /// Gets the asset the resource takes.
        /// </summary>
        public override Type AssetType
        {
            get { return typeof(GameObject); }
        }

        /// <summary>
        /// Gets a value indicating if the resource supports previews of what the prefab will look like.
        /// </summary>
        public override bool SupportsPreviews
        {
            get { return true; }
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
        /// Gets the object that was spawned, if any.
        /// </summary>
        public GameObject SpawnedObject
        {
            get { return spawnedObject; }
        }

        /// <summary>
        /// The resource name. Used for debugging.
        /// </summary>
        protected override string ResourceTypeName
        {
            get { return "prefab"; }
        }

        /// <summary>
        /// Creates a prefab resource behaviour.
        /// </summary>
        /// <param name="name">The name of the spawned game object that has the prefab behaviour on it.</param>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="keepOriginalOffsets">If the spawn should keep its original local offsets in the prefab.</param>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        private static ResourcePrefab CreatePrefab(string name, ResourceFilterRules rules, Transform parent, bool keepOriginalOffsets, bool assumePreloaded)
        {
            // Check if there is a name.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name.Length == 0)
            {
                throw new ArgumentException("The name cannot be empty.", "name");
            }

            // Check if there are rules.
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            // Check if the app is playing.
            if (!Application.isPlaying)
            {
                return null;
            }

            // Spawn a new game object with a prefab resource component.
            var gameObject = new GameObject(name, typeof(ResourcePrefab));
            var transform = gameObject.transform;
            transform.SetParent(parent);
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            var prefabResource = gameObject.GetComponent<ResourcePrefab>();
            prefabResource.Rules = rules;
            prefabResource.AssumePreloaded = assumePreloaded;
            prefabResource.keepOriginalOffsets = keepOriginalOffsets;
            return prefabResource;
        }

        /// <summary>
        /// Called when the component is destroyed.
        /// </summary>
        protected override void OnDestroying()
        {
            // Forget our spawned prefab, any spawned object will automatically be destroyed.
            spawnedObject = null;
        }

        /// <summary>
        /// Called when the resource has been released.
        /// </summary>
        protected override void OnReleased()
        {
            if (spawnedObject != null)
            {
                Destroy(spawnedObject);
                spawnedObject = null;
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
            // Cast the loaded asset to the correct type.
            var prefab = loadedAsset as GameObject;
            if (prefab != null)
            {
                // Spawn the prefab.
                this.spawnedObject = Instantiate(prefab, transform);

                // Return the spawned one.
                spawnedObject = this.spawnedObject;

                // Check if the original offsets should be changed.
                if (!keepOriginalOffsets)
                {
                    var spawnedTransform = this.spawnedObject.transform;
                    spawnedTransform.localPosition = Vector3.zero;
                    spawnedTransform.localRotation = Quaternion.identity;
                }

                // Success.
                error = null;
                return true;
            }

            // Wrong type.
            spawnedObject = null;
            error = string.Format("The loaded asset is not a GameObject. Asset type: {0}", loadedAsset.GetType().FullName);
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

            // Spawn the preview object.
            previewObject = Instantiate(prefab);
            previewObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector | HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild;
            var transform = previewObject.transform;
            var localScale = transform.localScale;
            transform.parent = this.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = localScale;
        }

        /// <summary>
        /// Called to destroy any previously made preview.
        /// </summary>
        protected override void OnDestroyPreview()
        {
            // Check if a preview object was made and destroy it.
            if (previewObject != null)
            {
                DestroyImmediate(previewObject);
                previewObject = null;
            }
        }

        /// <summary>
        /// Spawns a prefab under the given parent.
        /// <para/>
        /// If you want better control you can add a resource prefab component to an object and set the fields manually.
        /// <para/>
        /// You can further control the bounds by adding a resource prefab spawn bounds component after you have set the rules and optionally the parent transform.
        /// </summary>
        /// <param name="name">The name of the spawned game object that has the prefab behaviour on it.</param>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <returns>The new <see cref="ResourcePrefab"/>. This may be null if the component could not be created.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        public static ResourcePrefab SpawnPrefab(string name, ResourceFilterRules rules, Transform parent, bool assumePreloaded = false)
        {
            return SpawnPrefab(name, rules, parent, false, assumePreloaded);
        }

        /// <summary>
        /// Spawns a prefab under the given parent.
        /// <para/>
        /// If you want better control you can add a resource prefab component to an object and set the fields manually.
        /// <para/>
        /// You can further control the bounds by adding a resource prefab spawn bounds component after you have set the rules and optionally the parent transform.
        /// </summary>
        /// <param name="name">The name of the spawned game object that has the prefab behaviour on it.</param>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="keepOriginalOffsets">If the spawn should keep its original local offsets in the prefab.</param>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <returns>The new <see cref="ResourcePrefab"/>. This may be null if the component could not be created.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        public static ResourcePrefab SpawnPrefab(string name, ResourceFilterRules rules, Transform parent, bool keepOriginalOffsets, bool assumePreloaded)
        {
            var prefabResource = CreatePrefab(name, rules, parent, keepOriginalOffsets, assumePreloaded);
            if (prefabResource == null)
            {
                return null;
            }

            // Start the resource.
            prefabResource.Respawn(false);

            return prefabResource;
        }

        /// <summary>
        /// Spawns a prefab under the given parent.
        /// <para/>
        /// If you want better control you can add a resource prefab component and a resource prefab spawn bounds component to an object and set the fields manually.
        /// <para/>
        /// Remember to set the bounds before spawning the prefab.
        /// </summary>
        /// <param name="name">The name of the spawned game object that has the prefab behaviour on it.</param>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="boundsSize">The bounds size to spawn the object within.</param>
        /// <param name="positionInBounds">The positioning of the spawned object in the bounds.</param>
        /// <returns>The new <see cref="ResourcePrefab"/>. This may be null if the component could not be created.</returns>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        public static ResourcePrefab SpawnPrefabWithBounds(string name, ResourceFilterRules rules, Transform parent, float boundsSize, ResourcePrefabSpawnBounds.Positioning positionInBounds, bool assumePreloaded = false)
        {
            return SpawnPrefabWithBounds(name, rules, parent, false, boundsSize, positionInBounds, assumePreloaded);
        }

        /// <summary>
        /// Spawns a prefab under the given parent.
        /// <para/>
        /// If you want better control you can add a resource prefab component and a resource prefab spawn bounds component to an object and set the fields manually.
        /// <para/>
        /// Remember to set the bounds before spawning the prefab.
        /// </summary>
        /// <param name="name">The name of the spawned game object that has the prefab behaviour on it.</param>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <param name="parent">The parent to spawn the object under.</param>
        /// <param name="keepOriginalOffsets">If the spawn should keep its original local offsets in the prefab.</param>
        /// <param name="boundsSize">The bounds size to spawn the object within.</param>
        /// <param name="positionInBounds">The positioning of the spawned object in the bounds.</param>
        /// <returns>The new <see cref="ResourcePrefab"/>. This may be null if the component could not be created.</returns>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is null.</exception>
        /// <exception cref="ArgumentException"><paramref name="name"/> is empty.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        public static ResourcePrefab SpawnPrefabWithBounds(string name, ResourceFilterRules rules, Transform parent, bool keepOriginalOffsets, float boundsSize, ResourcePrefabSpawnBounds.Positioning positionInBounds, bool assumePreloaded)
        {
            var prefabResource = CreatePrefab(name, rules, parent, keepOriginalOffsets, assumePreloaded);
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
