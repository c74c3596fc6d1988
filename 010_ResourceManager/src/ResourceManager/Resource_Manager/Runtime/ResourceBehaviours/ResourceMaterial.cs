using System;
using ResourceManager.Rules;
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// Material resource component applying a loaded material to a scene <see cref="Renderer"/>.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Renderer))]
    [AddComponentMenu("Harbor Studio/Resource Manager/Resource Material")]
    public sealed class ResourceMaterial : ResourceBehaviour
    {
        /// <summary>
        /// If the material should be instantiated.
        /// </summary>
        [Tooltip("If the material should be instantiated.")]
        [SerializeField]
        private bool instantiateMaterial;

        /// <summary>
        /// The renderer that had the material set.
        /// </summary>
        private Renderer renderer;

        /// <summary>
        /// The instantiated material, when instantiated material is used.
        /// </summary>
        private Material instantiatedMaterial;

        /// <summary>
        /// The previous materials before we started a preview.
        /// </summary>
        private Material[] previousMaterials;

        /// <summary>
        /// Gets the asset type of the materials this resource takes.
        /// </summary>
        public override Type AssetType
        {
            get { return typeof(Material); }
        }

        /// <summary>
        /// Gets a value indicating if the resource supports previews of what the material will look like.
        /// </summary>
        public override bool SupportsPreviews
        {
            get { return true; }
        }

        /// <summary>
        /// The resource name. Used for debugging.
        /// </summary>
        protected override string ResourceTypeName
        {
            get { return "material"; }
        }

        /// <summary>
        /// Gets or sets if the material should be instantiated.
        /// </summary>
        public bool InstantiateMaterial
        {
            get { return instantiateMaterial; }
            set { instantiateMaterial = value; }
        }

        /// <summary>
        /// Called when the component is destroyed.
        /// </summary>
        protected override void OnDestroying()
        {
            if (instantiatedMaterial != null)
            {
                Destroy(instantiatedMaterial);
                instantiatedMaterial = null;
            }
        }

        /// <summary>
        /// Called when the resource has been released.
        /// </summary>
        protected override void OnReleased()
        {
            if (renderer != null)
            {
                renderer.sharedMaterial = null;
                renderer = null;
            }

            if (instantiatedMaterial != null)
            {
                Destroy(instantiatedMaterial);
                instantiatedMaterial = null;
            }
        }

        /// <summary>
        /// Called to check if the resource can be loaded.
        /// </summary>
        /// <param name="error">The error with the result, if any.</param>
        /// <returns>True if the resource can be loaded, false if it could not.</returns>
        protected override bool CanLoad(out string error)
        {
            // Try fetch the renderer.
            if (renderer == null)
            {
                renderer = GetComponent<Renderer>();
            }

            // Check if there is a renderer.
            if (renderer != null)
            {
                error = null;
                return true;
            }

            // No renderer.
            error = "There is no renderer component available.";
            return false;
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
            // Check for the target renderer.
            if (renderer == null)
            {
                spawnedObject = null;
                error = "There is no renderer component available.";
                return false;
            }

            // Try cast the asset to a material.
            var material = loadedAsset as Material;
            if (material != null)
            {
                // Check if we should instantiate.
                if (instantiateMaterial)
                {
                    // Instantiate the material.
                    var instantiatedMat = new Material(material);
                    instantiatedMaterial = instantiatedMat;

                    // Apply and take ownership of it.
                    renderer.material = instantiatedMat;
                    spawnedObject = instantiatedMat;
                }
                else
                {
                    // Use the shared material.
                    renderer.sharedMaterial = material;
                    spawnedObject = null;
                }

                // Success.
                error = null;
                return true;
            }

            // Wrong type.
            spawnedObject = null;
            error = string.Format("The loaded asset is not a Material. Asset type: {0}", loadedAsset.GetType().FullName);
            return false;
        }

        /// <summary>
        /// Called when the preview needs to be setup.
        /// </summary>
        /// <param name="previewAsset">The preview asset, if any.</param>
        protected override void OnSetupPreview(UnityEngine.Object previewAsset)
        {
            // Try fetch the renderer.
            renderer = GetComponent<Renderer>();

            // Remember the current materials and apply the preview one.
            previousMaterials = renderer.sharedMaterials;
            renderer.sharedMaterial = previewAsset as Material;
        }

        /// <summary>
        /// Called to destroy any previously made preview.
        /// </summary>
        protected override void OnDestroyPreview()
        {
            // Check if anything was allocated.
            if (renderer != null)
            {
                // Restore the material.
                renderer.sharedMaterials = previousMaterials;
                renderer = null;
                previousMaterials = null;
            }
        }

        /// <summary>
        /// Binds a material resource to the given renderers.
        /// </summary>
        /// <param name="renderer">The renderer to set the material on.</param>
        /// <param name="rules">The rules used for fetching the resource and determining the result.</param>
        /// <returns>The new <see cref="ResourceMaterial"/>. This may be null if the component could not be created.</returns>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <exception cref="ArgumentNullException"><paramref name="renderer"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        public static ResourceMaterial SpawnMaterial(Renderer renderer, ResourceFilterRules rules, bool assumePreloaded = false)
        {
            // Check if we can create the component.
            if (renderer == null)
            {
                throw new ArgumentNullException("renderer");
            }

            // Check if a rules was given.
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            // Ignore if in edit mode.
            if (!Application.isPlaying)
            {
                return null;
            }

            // See if there is already such a component on the renderer.
            var gameObject = renderer.gameObject;
            var fresh = false;
            var resourceMat = gameObject.GetComponent<ResourceMaterial>();
            if (resourceMat == null)
            {
                // No such component, create one.
                resourceMat = gameObject.AddComponent<ResourceMaterial>();
                fresh = true;
            }

            // Set the rules.
            resourceMat.Rules = rules;

            // Set if we should assume the resource is preloaded.
            resourceMat.AssumePreloaded = assumePreloaded;

            // Ensure a new load request is made to override any other rules that may be active.
            resourceMat.Respawn(!fresh);
            return resourceMat;
        }
    }
}
