using System;
using ResourceManager.Events;
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// Fits what a resource component spawns into a cube of <see cref="Size"/> around this transform: the spawned object
    /// is scaled so that the bounds of its renderers fit, then moved to its place in the cube.
    /// </summary>
    [AddComponentMenu("Harbor Studio/Resource Manager/Resource Prefab Spawn Bounds")]
    public sealed class ResourcePrefabSpawnBounds : MonoBehaviour, IResourceEventsSubscriber
    {
        /// <summary>
        /// Where a spawned object is placed in the bounds.
        /// </summary>
        public enum Positioning
        {
            /// <summary>
            /// The center of the object at the center of the bounds.
            /// </summary>
            Center,

            /// <summary>
            /// The object standing on the bottom of the bounds, centered on it.
            /// </summary>
            Bottom
        }

        [Tooltip("The resource component whose spawned objects are fitted.")]
        [SerializeField]
        private ResourceBehaviour resourceComponent;

        [Tooltip("The size of the cube to fit spawned objects into.")]
        [SerializeField]
        private float size = 1f;

        [Tooltip("Where a spawned object is placed in the bounds.")]
        [SerializeField]
        private Positioning positionInBounds = Positioning.Center;

        private Action onFinishedSpawning;

        /// <summary>
        /// Gets or sets the resource component whose spawned objects are fitted.
        /// </summary>
        public ResourceBehaviour ResourceComponent
        {
            get { return resourceComponent; }
            set { resourceComponent = value; }
        }

        /// <summary>
        /// Gets or sets the size of the cube to fit spawned objects into.
        /// </summary>
        public float Size
        {
            get { return size; }
            set { size = value; }
        }

        /// <summary>
        /// Gets or sets where a spawned object is placed in the bounds.
        /// </summary>
        public Positioning PositionInBounds
        {
            get { return positionInBounds; }
            set { positionInBounds = value; }
        }

        /// <summary>
        /// Raised when a spawned object has been fitted.
        /// </summary>
        public event Action OnFinishedSpawning
        {
            add { onFinishedSpawning += value; }
            remove { onFinishedSpawning -= value; }
        }

        private void Awake()
        {
            ResourceEventManager.Subscribe(this);
        }

        private void OnDestroy()
        {
            ResourceEventManager.Unsubscribe(this);
        }

        void IResourceEventsSubscriber.OnResourceLoaded(ResourceBehaviour behaviour, Resource resource, Transform parent, UnityEngine.Object spawnedObject)
        {
            GameObject spawnedGameObject = spawnedObject as GameObject;
            if (behaviour != resourceComponent || spawnedGameObject == null)
            {
                return;
            }

            Transform spawnedTransform = spawnedGameObject.transform;
            Bounds bounds;
            if (CalculateBounds(spawnedGameObject, out bounds))
            {
                float largest = Mathf.Max(bounds.size.x, Mathf.Max(bounds.size.y, bounds.size.z));
                if (largest > 0f)
                {
                    spawnedTransform.localScale *= size / largest;
                    CalculateBounds(spawnedGameObject, out bounds);
                }

                Vector3 center = transform.position;
                if (positionInBounds == Positioning.Bottom)
                {
                    spawnedTransform.position += new Vector3(center.x - bounds.center.x, center.y - size * 0.5f - bounds.min.y, center.z - bounds.center.z);
                }
                else
                {
                    spawnedTransform.position += center - bounds.center;
                }
            }

            if (onFinishedSpawning != null)
            {
                onFinishedSpawning();
            }
        }

        void IResourceEventsSubscriber.OnResourceFailedToLoad(ResourceBehaviour behaviour, Resource resource, Transform parent)
        {
        }

        void IResourceEventsSubscriber.OnAllResourcesLoaded()
        {
        }

        void IResourceEventsSubscriber.OnResourcesLoadingProgress(float progress)
        {
        }

        private static bool CalculateBounds(GameObject spawnedObject, out Bounds bounds)
        {
            Renderer[] renderers = spawnedObject.GetComponentsInChildren<Renderer>();
            bounds = new Bounds();
            if (renderers.Length == 0)
            {
                return false;
            }

            bounds = renderers[0].bounds;
            for (int i = 1; i < renderers.Length; i++)
            {
                bounds.Encapsulate(renderers[i].bounds);
            }

            return true;
        }
    }
}
