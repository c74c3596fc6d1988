/*
 * Tracks which resource behaviours are loading and passes load events on to every subscriber. A
 * behaviour reports a start, then a finish. A behaviour already loading is counted once, and a
 * finish from one that is not loading is ignored. Progress is finished over started since the
 * loading list last emptied. When the list empties again, subscribers learn that all are loaded,
 * and the next start resets both counts. Events go to a copy of the subscriber list, so a
 * subscriber may subscribe or unsubscribe while it is being notified.
 */
using System.Collections.Generic;
using ResourceManager.Components;
using UnityEngine;

namespace ResourceManager.Events
{
    /// <summary>
    /// Tells the subscribers about resource behaviours loading: each resource loaded or failed, the combined progress
    /// of the behaviours loading since the last time all were done, and when all are done.
    /// </summary>
    public static class ResourceEventManager
    {
        private static readonly List<IResourceEventsSubscriber> subscribers = new List<IResourceEventsSubscriber>();
        private static readonly List<ResourceBehaviour> loadingBehaviours = new List<ResourceBehaviour>();
        private static int startedCount;
        private static int finishedCount;

        /// <summary>
        /// Subscribes to the resource events.
        /// </summary>
        public static void Subscribe(IResourceEventsSubscriber subscriber)
        {
            // Duplicates are skipped, so a subscriber is notified once per event however often it
            // subscribes.
            if (!subscribers.Contains(subscriber))
            {
                subscribers.Add(subscriber);
            }
        }

        /// <summary>
        /// Unsubscribes from the resource events.
        /// </summary>
        public static void Unsubscribe(IResourceEventsSubscriber subscriber)
        {
            subscribers.Remove(subscriber);
        }

        internal static void OnLoadStarted(ResourceBehaviour behaviour)
        {
            // Counts reset only when no behaviour is loading, so progress covers every behaviour
            // started since the list last emptied.
            if (loadingBehaviours.Count == 0)
            {
                startedCount = 0;
                finishedCount = 0;
            }

            if (!loadingBehaviours.Contains(behaviour))
            {
                loadingBehaviours.Add(behaviour);
                startedCount++;
            }
        }

        internal static void OnLoadFinished(ResourceBehaviour behaviour)
        {
            // Remove returns false for a behaviour that is not loading, such as a second finish
            // from the same one, so nothing is counted twice.
            if (!loadingBehaviours.Remove(behaviour))
            {
                return;
            }

            finishedCount++;
            IResourceEventsSubscriber[] current = subscribers.ToArray();
            // Every behaviour in the list was counted when added, so startedCount is at least one
            // here. With three started, the second finish gives 2/3 ≈ 0.67.
            float progress = (float)finishedCount / startedCount;
            for (int i = 0; i < current.Length; i++)
            {
                current[i].OnResourcesLoadingProgress(progress);
            }

            // An empty list means every behaviour started has finished, so the progress just sent
            // was 1.
            if (loadingBehaviours.Count == 0)
            {
                for (int i = 0; i < current.Length; i++)
                {
                    current[i].OnAllResourcesLoaded();
                }
            }
        }

        internal static void OnResourceLoaded(ResourceBehaviour behaviour, Resource resource, Transform parent, Object spawnedObject)
        {
            IResourceEventsSubscriber[] current = subscribers.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                current[i].OnResourceLoaded(behaviour, resource, parent, spawnedObject);
            }
        }

        internal static void OnResourceFailedToLoad(ResourceBehaviour behaviour, Resource resource, Transform parent)
        {
            IResourceEventsSubscriber[] current = subscribers.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                current[i].OnResourceFailedToLoad(behaviour, resource, parent);
            }
        }
    }
}
