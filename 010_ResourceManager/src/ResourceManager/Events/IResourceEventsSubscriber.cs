using ResourceManager.Components;
using UnityEngine;

namespace ResourceManager.Events
{
    /// <summary>
    /// Receives the events of resource behaviours loading their resources.
    /// Subscribe with <see cref="ResourceEventManager.Subscribe"/>.
    /// </summary>
    public interface IResourceEventsSubscriber
    {
        /// <summary>
        /// Called when every resource behaviour that was loading is done.
        /// </summary>
        void OnAllResourcesLoaded();

        /// <summary>
        /// Called when a resource behaviour failed to load a resource.
        /// </summary>
        /// <param name="behaviour">The resource behaviour.</param>
        /// <param name="resource">The resource, or <c>null</c> if none was found.</param>
        /// <param name="parent">The transform the resource was meant for.</param>
        void OnResourceFailedToLoad(ResourceBehaviour behaviour, Resource resource, Transform parent);

        /// <summary>
        /// Called when a resource behaviour loaded and applied a resource.
        /// </summary>
        /// <param name="behaviour">The resource behaviour.</param>
        /// <param name="resource">The resource.</param>
        /// <param name="parent">The transform the resource was applied to.</param>
        /// <param name="spawnedObject">The object made from the resource, if any.</param>
        void OnResourceLoaded(ResourceBehaviour behaviour, Resource resource, Transform parent, Object spawnedObject);

        /// <summary>
        /// Called when the combined progress of the resource behaviours loading changes.
        /// </summary>
        /// <param name="progress">The progress between 0 and 1.</param>
        void OnResourcesLoadingProgress(float progress);
    }
}
