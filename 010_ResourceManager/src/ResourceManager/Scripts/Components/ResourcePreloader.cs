/*
 * A component that loads resources matching its filter rules and asset type without spawning
 * anything, so they are ready for later use. The asset type is held as a Type while running and
 * stored as its full name for serialization: OnBeforeSerialize writes the name from the type, and
 * OnAfterDeserialize resolves it back, dropping any type that does not derive from
 * UnityEngine.Object. LoadRoutine asks the base class for either all matching resources or a
 * capped number, waits on each request in order, and reports each one through OnLoaded or
 * OnFailedToLoad. Preload builds a game object carrying this component, configures it and starts
 * loading through Respawn.
 */
using System;
using System.Collections;
using ResourceManager.Rules;
using Utils;
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// Preloads resources for later use.
    /// </summary>
    [AddComponentMenu("SolvoVex/Resource Manager/Resource Preloader")]
    public sealed class ResourcePreloader : ResourceBehaviour, ISerializationCallbackReceiver
    {
        /// <summary>
        /// Serialized full name of the asset type. The AssetTypeFilter setter and OnBeforeSerialize
        /// keep it in step with assetType, and it is cleared to empty whenever the type is null.
        /// </summary>
        [Tooltip(
             "The asset type to filter for resource preloading.")]
        [SerializeField]
        private string assetTypeString = string.Empty;

        /// <summary>
        /// LoadRoutine reads this value: zero or below loads every matching resource, and any
        /// positive value caps the number requested.
        /// </summary>
        [Tooltip("The maximum count of resources to load. Zero or negative means unlimited count. Be careful with this.")]
        [SerializeField]
        private int maximumCount = 0;

        /// <summary>
        /// The resolved type is not serialized and is rebuilt from assetTypeString after
        /// deserialization. Null means no type was set or the name could not be resolved, and
        /// LoadRoutine then reports a failure.
        /// </summary>
        [NonSerialized] private Type assetType;

        public override Type AssetType
        {
            get { return this.assetType; }
        }

        protected override bool RespawnOnEnable
        {
            get { return true; }
        }

        protected override bool ReleaseOnDisable
        {
            get { return true; }
        }

        protected override string ResourceTypeName
        {
            // Reads assetType.Name directly, so it needs a resolved type.
            get { return this.assetType.Name; }
        }

        public Type AssetTypeFilter
        {
            get { return this.assetType; }
            set
            {
                // The value passes through TypeHelper.GetRuntimeSafeType first. If that gives
                // null, the string is cleared so the two fields never disagree.
                this.assetType = TypeHelper.GetRuntimeSafeType(value);
                if (this.assetType != null)
                {
                    this.assetTypeString = this.assetType.FullName;
                }
                else
                {
                    this.assetTypeString = string.Empty;
                }
            }
        }

        public int MaximumCount
        {
            get { return this.maximumCount; }
            set { this.maximumCount = value; }
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            // Normalises the type and refreshes the string before Unity writes the fields, so
            // whatever the type currently is gets saved.
            this.assetType = TypeHelper.GetRuntimeSafeType(this.assetType);
            if (this.assetType != null)
            {
                this.assetTypeString = this.assetType.FullName;
            }
            else
            {
                this.assetTypeString = string.Empty;
            }
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // An empty stored name always gives a null type.
            if (!string.IsNullOrEmpty(this.assetTypeString))
            {
                this.assetType = TypeHelper.FindType(this.assetTypeString);
                // A name that resolves to a type outside the UnityEngine.Object hierarchy is
                // discarded. For example, a name resolving to System.String leaves assetType null.
                if (this.assetType != null && this.assetType != typeof(UnityEngine.Object) &&
                    !this.assetType.IsSubclassOf(typeof(UnityEngine.Object)))
                {
                    this.assetType = null;
                }
            }
            else
            {
                this.assetType = null;
            }
        }

        protected override void OnSetup()
        {
            // preload is always loading, never preloaded
            this.AssumePreloaded = false;
        }

        /// <summary>
        /// The component keeps no references of its own, so there is nothing to clear here.
        /// </summary>
        protected override void OnReleased()
        {
        }

        protected override IEnumerator LoadRoutine()
        {
            // With no type, the error is logged only in play mode, but the single failure with a
            // null request is reported in every case.
            if (this.assetType == null)
            {
                if (Application.isPlaying)
                {
                    if (!string.IsNullOrEmpty(this.assetTypeString))
                    {
                        Debug.LogErrorFormat(this, "Unable to find the asset type: {0}", this.assetTypeString);
                    }
                    else
                    {
                        Debug.LogError("Asset type is not set.", this);
                    }
                }

                this.OnFailedToLoad(null, this.transform);
                yield break;
            }

            ResourceLoadRequest[] loadRequests;
            // Example: a maximumCount of 0 or -3 calls LoadAllResourcesAsync, while 5 calls
            // LoadResourcesAsync(5, false).
            if (this.maximumCount <= 0)
            {
                loadRequests = this.LoadAllResourcesAsync();
            }
            else
            {
                loadRequests = this.LoadResourcesAsync(this.maximumCount, false);
            }

            // A null or empty result counts as one failure and logs a warning naming this game
            // object.
            if (loadRequests != null && loadRequests.Length > 0)
            {
                for (int i = 0; i < loadRequests.Length; ++i)
                {
                    ResourceLoadRequest loadRequest = loadRequests[i];
                    if (loadRequest != null)
                    {
                        // Requests are awaited one after another in array order, so a later
                        // request may already be done by the time it is reached and is then not
                        // yielded.
                        if (!loadRequest.IsDone)
                        {
                            yield return loadRequest;
                        }

                        // An aborted request ends the whole routine, and the requests after it are
                        // never reported.
                        if (loadRequest.IsAborted)
                        {
                            yield break;
                        }

                        // A non-null asset counts as success. Otherwise the failure is reported,
                        // and the logged reason is included only when the request carries an
                        // error.
                        UnityEngine.Object loadedAsset = loadRequest.Asset;
                        if (loadedAsset != null)
                        {
                            this.OnLoaded(loadRequest, this.transform, loadedAsset);
                        }
                        else if (loadRequest.HasError)
                        {
                            this.OnFailedToLoad(loadRequest, this.transform);
                            Debug.LogErrorFormat(this, "Unable to preload {0} resource: {1}\nReason: {2}",
                                                 this.assetType.Name, loadRequest.Resource, loadRequest.Error);
                        }
                        else
                        {
                            this.OnFailedToLoad(loadRequest, this.transform);
                            Debug.LogErrorFormat(this, "Unable to preload {0} resource: {1}", this.assetType.Name,
                                                 loadRequest.Resource);
                        }
                    }
                    else
                    {
                        // A null entry in the array is reported as a failure with no request.
                        this.OnFailedToLoad(null, this.transform);
                        Debug.LogErrorFormat(this, "Unable to find a {0} resource during preloading.",
                                             this.assetType.Name);
                    }
                }
            }
            else
            {
                this.OnFailedToLoad(null, this.transform);
                Debug.LogWarningFormat(this, "Unable to find any resource that matches the filter for preloader: {0}",
                                       this.name);
            }
        }

        /// <summary>
        /// Returns false with an error message and no spawned object. LoadRoutine reports its
        /// results through OnLoaded directly and does not call this method.
        /// </summary>
        protected override bool FinishLoadRequest(ResourceLoadRequest loadRequest, UnityEngine.Object loadedAsset,
                                                  out UnityEngine.Object spawnedObject, out string error)
        {
            spawnedObject = null;
            error = "This is not implemented.";
            return false;
        }

        /// <summary>
        /// Creates a new instance that preloads a given type of resource.
        /// </summary>
        /// <param name="name">The name of the preload instance.</param>
        /// <param name="rules">The resource filtering rules.</param>
        /// <param name="parent">The parent for the preload instance.</param>
        /// <returns>The created preload instance.</returns>
        [Obsolete(
             "Preload without specifying an asset type is deprecated and will preload nothing, please use the overload that specifies asset type.")]
        public static ResourcePreloader Preload(string name, ResourceFilterRules rules, Transform parent)
        {
            // This overload always throws, whatever the arguments.
            throw new NotSupportedException(
                "Preload without specifying an asset type will preload nothing, please use the overload that specifies asset type.");
        }

        /// <summary>
        /// Creates a new instance that preloads a given type of resource.
        /// The amount of resources that are preloaded depend on the resource filter rules.
        /// </summary>
        /// <param name="name">The name of the preload instance.</param>
        /// <param name="rules">The resource filtering rules.</param>
        /// <param name="parent">The parent for the preload instance.</param>
        /// <param name="assetType">The type of resources to preload.</param>
        /// <returns>The created preload instance.</returns>
        public static ResourcePreloader Preload(string name, ResourceFilterRules rules, Transform parent, Type assetType)
        {
            // Forwards with a maximumCount of 0, which means every matching resource.
            return ResourcePreloader.Preload(name, rules, parent, assetType, 0);
        }

        /// <summary>
        /// Creates a new instance that preloads a given type of resource.
        /// The amount of resources that are preloaded depend on the resource filter rules and the maximum count.
        /// </summary>
        /// <param name="name">The name of the preload instance.</param>
        /// <param name="rules">The resource filtering rules.</param>
        /// <param name="parent">The parent for the preload instance.</param>
        /// <param name="assetType">The type of resources to preload.</param>
        /// <param name="maximumCount">The maximum count of resources to load. Zero or negative means unlimited count.</param>
        /// <returns>The created preload instance.</returns>
        public static ResourcePreloader Preload(string name, ResourceFilterRules rules, Transform parent, Type assetType, int maximumCount)
        {
            // All argument checks run before the play-mode check, so bad arguments throw even
            // outside play mode. Outside play mode the method returns null and creates nothing.
            // The parent is not checked and may be null.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (name.Length == 0)
            {
                throw new ArgumentException("The name cannot be empty.", "name");
            }

            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            if (assetType == null)
            {
                throw new ArgumentNullException("assetType");
            }

            if (!Application.isPlaying)
            {
                return null;
            }

            // The preloader is placed at the origin of its parent's local space, with identity
            // rotation and unit scale.
            var newGameObject = new GameObject(name, typeof(ResourcePreloader));
            Transform newTransform = newGameObject.transform;
            newTransform.SetParent(parent);
            newTransform.localPosition = Vector3.zero;
            newTransform.localRotation = Quaternion.identity;
            newTransform.localScale = Vector3.one;

            var preloader = newGameObject.GetComponent<ResourcePreloader>();
            preloader.Rules = rules;
            // This sets the field directly and bypasses the AssetTypeFilter setter. As a result,
            // assetTypeString is not updated and GetRuntimeSafeType is not applied.
            preloader.assetType = assetType;
            preloader.maximumCount = maximumCount;
            // Loading begins here, once the rules, type and count are all assigned.
            preloader.Respawn(false);
            return preloader;
        }
    }
}
