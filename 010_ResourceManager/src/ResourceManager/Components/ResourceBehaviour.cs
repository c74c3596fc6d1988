using System;
using System.Collections;
using System.Collections.Generic;
using ResourceManager.Events;
using ResourceManager.Rules;
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// The base of the resource components: it picks resources of its <see cref="AssetType"/> by its <see cref="Rules"/>,
    /// loads them, lets the component apply them, and holds references to them until released.
    /// <para/>
    /// It spawns at Start, unless spawned before; <see cref="Respawn()"/> releases and loads again; <see cref="Release"/> lets go.
    /// Loading is reported to the <see cref="ResourceEventManager"/>'s subscribers.
    /// </summary>
    public abstract class ResourceBehaviour : MonoBehaviour
    {
        private const string GizmoIconName = "ResourceManager/ResourceIcon.png";

        /// <summary>
        /// The rules used for fetching the resource.
        /// </summary>
        [Tooltip("The rules used for fetching the resource.")]
        [SerializeField]
        private ResourceFilterRules rules = new ResourceFilterRules();

        /// <summary>
        /// If only resources that are loaded or loading are picked, as preloaded by a <see cref="ResourcePreloader"/>.
        /// </summary>
        [Tooltip("If only resources that are loaded or loading are picked, as preloaded by a resource preloader.")]
        [SerializeField]
        private bool assumePreloaded;

        private readonly List<ResourceLoadRequest> loadRequests = new List<ResourceLoadRequest>();
        private Resource lastResource;
        private Coroutine loadCoroutine;
        private bool spawned;
        private bool started;
        private bool isDone;

        /// <summary>
        /// Gets the type of asset the resource component takes.
        /// </summary>
        public abstract Type AssetType { get; }

        /// <summary>
        /// Gets a value indicating if the component supports previews in the editor.
        /// </summary>
        public virtual bool SupportsPreviews
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the rules used for fetching the resource.
        /// </summary>
        public ResourceFilterRules Rules
        {
            get { return rules; }
            set { rules = value; }
        }

        /// <summary>
        /// Gets or sets if only resources that are loaded or loading are picked.
        /// </summary>
        public bool AssumePreloaded
        {
            get { return assumePreloaded; }
            set { assumePreloaded = value; }
        }

        /// <summary>
        /// Gets a value indicating whether the last load has finished, loaded or failed.
        /// </summary>
        public bool IsDone
        {
            get { return isDone; }
        }

        /// <summary>
        /// Gets a value indicating whether the component holds references to resources.
        /// </summary>
        public bool HasReferencedResources
        {
            get { return loadRequests.Count > 0; }
        }

        /// <summary>
        /// The resource name. Used for debugging.
        /// </summary>
        protected abstract string ResourceTypeName { get; }

        /// <summary>
        /// Gets if the component respawns each time it is enabled.
        /// </summary>
        protected virtual bool RespawnOnEnable
        {
            get { return false; }
        }

        /// <summary>
        /// Gets if the component releases its resources when it is disabled.
        /// </summary>
        protected virtual bool ReleaseOnDisable
        {
            get { return false; }
        }

        /// <summary>
        /// Releases the current resources and loads new ones by the rules.
        /// </summary>
        public void Respawn()
        {
            Respawn(true);
        }

        /// <summary>
        /// Releases the current resources and loads new ones by the rules.
        /// </summary>
        /// <param name="force"><c>true</c> to respawn even when the component has spawned since it was last released.</param>
        public void Respawn(bool force)
        {
            if (spawned && !force)
            {
                return;
            }

            Release();
            spawned = true;

            string error = null;
            if (rules == null || !CanLoad(out error))
            {
                isDone = true;
                OnFailedToLoad(null, transform);
                Debug.LogErrorFormat(this, "Unable to load {0} resource for: {1}\nReason: {2}", ResourceTypeName, name, rules == null ? "There are no rules." : error);
                return;
            }

            ResourceEventManager.OnLoadStarted(this);
            Coroutine coroutine = StartCoroutine(RunLoadRoutine());
            if (!isDone)
            {
                loadCoroutine = coroutine;
            }
        }

        /// <summary>
        /// Releases the resources the component holds, stopping a load in progress.
        /// </summary>
        public void Release()
        {
            if (loadCoroutine != null)
            {
                StopCoroutine(loadCoroutine);
                loadCoroutine = null;
                ResourceEventManager.OnLoadFinished(this);
            }

            for (int i = 0; i < loadRequests.Count; i++)
            {
                loadRequests[i].Release();
            }

            loadRequests.Clear();
            spawned = false;
            isDone = false;
            OnReleased();
        }

        private IEnumerator RunLoadRoutine()
        {
            IEnumerator routine = LoadRoutine();
            while (routine.MoveNext())
            {
                yield return routine.Current;
            }

            loadCoroutine = null;
            isDone = true;
            ResourceEventManager.OnLoadFinished(this);
        }

        /// <summary>
        /// The load routine that loads the resource and sets it up: by default one resource, applied by <see cref="FinishLoadRequest"/>.
        /// </summary>
        protected virtual IEnumerator LoadRoutine()
        {
            var loadRequest = LoadResourceAsync();
            if (loadRequest == null)
            {
                OnFailedToLoad(null, transform);
                Debug.LogWarningFormat(this, "Unable to find any {0} resource that matches the filter for: {1}", ResourceTypeName, name);
                yield break;
            }

            // Check if it needs to be loaded first.
            if (!loadRequest.IsDone)
            {
                yield return loadRequest;
            }

            if (loadRequest.IsAborted)
            {
                yield break;
            }

            var loadedAsset = loadRequest.Asset;
            if (loadedAsset != null)
            {
                UnityEngine.Object spawnedObject;
                string error;
                if (FinishLoadRequest(loadRequest, loadedAsset, out spawnedObject, out error))
                {
                    OnLoaded(loadRequest, transform, spawnedObject);
                }
                else
                {
                    OnFailedToLoad(loadRequest, transform);
                    Debug.LogErrorFormat(this, "Unable to load {0} resource: {1}\nReason: {2}", ResourceTypeName, loadRequest.Resource, error);
                }
            }
            else if (loadRequest.HasError)
            {
                OnFailedToLoad(loadRequest, transform);
                Debug.LogErrorFormat(this, "Unable to load {0} resource: {1}\nReason: {2}", ResourceTypeName, loadRequest.Resource, loadRequest.Error);
            }
            else
            {
                OnFailedToLoad(loadRequest, transform);
                Debug.LogErrorFormat(this, "Unable to load {0} resource: {1}", ResourceTypeName, loadRequest.Resource);
            }
        }

        /// <summary>
        /// Picks a resource by the rules, avoiding the last one picked, and starts loading it.
        /// </summary>
        /// <returns>The load request, or <c>null</c> if no resource matches.</returns>
        protected ResourceLoadRequest LoadResourceAsync()
        {
            Resource resource = ResourceDatabase.GetRandomResource(AssetType, rules, assumePreloaded, lastResource);
            if (resource == null)
            {
                return null;
            }

            lastResource = resource;
            return AddLoadRequest(resource);
        }

        /// <summary>
        /// Picks up to <paramref name="count"/> resources by the rules and starts loading them.
        /// </summary>
        /// <returns>The load requests, one for each resource picked.</returns>
        protected ResourceLoadRequest[] LoadResourcesAsync(int count, bool allowDuplicates)
        {
            return AddLoadRequests(ResourceDatabase.GetRandomResources(AssetType, rules, count, allowDuplicates, assumePreloaded));
        }

        /// <summary>
        /// Starts loading every resource that matches the rules.
        /// </summary>
        /// <returns>The load requests, one for each resource.</returns>
        protected ResourceLoadRequest[] LoadAllResourcesAsync()
        {
            return AddLoadRequests(ResourceDatabase.GetResources(AssetType, rules, assumePreloaded));
        }

        private ResourceLoadRequest[] AddLoadRequests(Resource[] resources)
        {
            ResourceLoadRequest[] requests = new ResourceLoadRequest[resources.Length];
            for (int i = 0; i < resources.Length; i++)
            {
                requests[i] = AddLoadRequest(resources[i]);
            }

            return requests;
        }

        private ResourceLoadRequest AddLoadRequest(Resource resource)
        {
            ResourceLoadRequest request = resource.LoadAsync();
            loadRequests.Add(request);
            return request;
        }

        /// <summary>
        /// Reports a resource loaded and applied.
        /// </summary>
        protected void OnLoaded(ResourceLoadRequest loadRequest, Transform parent, UnityEngine.Object spawnedObject)
        {
            ResourceEventManager.OnResourceLoaded(this, loadRequest.Resource, parent, spawnedObject);
        }

        /// <summary>
        /// Reports a resource that failed to load, or that none was found (<paramref name="loadRequest"/> is <c>null</c>).
        /// </summary>
        protected void OnFailedToLoad(ResourceLoadRequest loadRequest, Transform parent)
        {
            ResourceEventManager.OnResourceFailedToLoad(this, loadRequest != null ? loadRequest.Resource : null, parent);
        }

        /// <summary>
        /// Called when the component is set up, at Awake. This should be used to cache child transforms or otherwise needed values.
        /// </summary>
        protected virtual void OnSetup()
        {
        }

        /// <summary>
        /// Called when the component is destroyed, before its resources are released.
        /// </summary>
        protected virtual void OnDestroying()
        {
        }

        /// <summary>
        /// Called when the resources have been released.
        /// </summary>
        protected abstract void OnReleased();

        /// <summary>
        /// Called to check if the resource can be loaded.
        /// </summary>
        protected virtual bool CanLoad(out string error)
        {
            error = null;
            return true;
        }

        /// <summary>
        /// Called by the default load routine when the load request has completed, to apply the loaded asset.
        /// </summary>
        /// <returns>True if the asset was applied, false if it failed.</returns>
        protected abstract bool FinishLoadRequest(ResourceLoadRequest loadRequest, UnityEngine.Object loadedAsset, out UnityEngine.Object spawnedObject, out string error);

        /// <summary>
        /// Called by the editor to show what the asset will look like.
        /// </summary>
        protected virtual void OnSetupPreview(UnityEngine.Object previewAsset)
        {
        }

        /// <summary>
        /// Called by the editor to remove the preview.
        /// </summary>
        protected virtual void OnDestroyPreview()
        {
        }

        /// <summary>
        /// Called when the editor draws gizmos.
        /// </summary>
        protected virtual void OnDrawResourceGizmos()
        {
            DrawGizmoIcon(transform.position);
        }

        /// <summary>
        /// Draws the resource manager's icon at a position.
        /// </summary>
        protected void DrawGizmoIcon(Vector3 position)
        {
            Gizmos.DrawIcon(position, GizmoIconName, true);
        }

        private void Awake()
        {
            OnSetup();
        }

        private void Start()
        {
            started = true;
            Respawn(false);
        }

        private void OnEnable()
        {
            if (started && RespawnOnEnable)
            {
                Respawn(true);
            }
        }

        private void OnDisable()
        {
            if (ReleaseOnDisable)
            {
                Release();
            }
        }

        private void OnDestroy()
        {
            OnDestroying();
            Release();
        }

        private void OnDrawGizmos()
        {
            OnDrawResourceGizmos();
        }
    }
}
