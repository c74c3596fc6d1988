using System;
using ResourceManager.Rules;
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// Texture resource component applying a loaded texture to a material.
    /// </summary>
    [AddComponentMenu("Harbor Studio/Resource Manager/Resource Material Texture")]
    public sealed class ResourceMaterialTexture : ResourceBehaviour
    {
        /// <summary>
        /// The material to set the texture on.
        /// </summary>
        [Tooltip("The material to set the texture on.")]
        [SerializeField]
        private Material material;

        /// <summary>
        /// The name of the property in the material.
        /// </summary>
        [Tooltip("The name of the property in the material.")]
        [SerializeField]
        private string propertyName = "_MainTex";

        /// <summary>
        /// The material set to, if any.
        /// </summary>
        private Material usedMaterial;

        /// <summary>
        /// The preview material.
        /// </summary>
        private Material previewMaterial;

        /// <summary>
        /// The property id.
        /// </summary>
        private int propertyID = -1;

        /// <summary>
        /// The preview property id.
        /// </summary>
        private int previewPropertyID = -1;

        /// <summary>
        /// The previous texture on the preview material.
        /// </summary>
        private Texture previousTexture;

        /// <summary>
        /// Gets the asset type of the textures this resource takes.
        /// </summary>
        public override Type AssetType
        {
            get { return typeof(Texture); }
        }

        /// <summary>
        /// Gets a value indicating if the resource supports previews of what the texture will look like.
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
            get { return "texture"; }
        }

        /// <summary>
        /// Gets or sets the material to set the texture on.
        /// </summary>
        public Material Material
        {
            get { return material; }
            set { material = value; }
        }

        /// <summary>
        /// Gets or sets the property name to set the texture to.
        /// </summary>
        public string PropertyName
        {
            get { return propertyName; }
            set { propertyName = value; }
        }

        /// <summary>
        /// Called when the resource has been released.
        /// </summary>
        protected override void OnReleased()
        {
            if (usedMaterial != null)
            {
                usedMaterial.SetTexture(propertyID, null);
            }
            usedMaterial = null;
        }

        /// <summary>
        /// Called to check if the resource can be loaded.
        /// </summary>
        /// <param name="error">The error with the result, if any.</param>
        /// <returns>True if the resource can be loaded, false if it could not.</returns>
        protected override bool CanLoad(out string error)
        {
            // Check for the target material.
            if (material != null)
            {
                // Remember the material.
                usedMaterial = material;
                error = null;
                return true;
            }

            // No target material.
            error = "There is no material available.";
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
            // Check for the target material.
            spawnedObject = null;
            if (usedMaterial == null)
            {
                error = "There is no material available.";
                return false;
            }

            // Try cast the asset to a texture.
            var texture = loadedAsset as Texture;
            if (texture != null)
            {
                // Check if the property ID should be determined.
                if (propertyID == -1)
                {
                    propertyID = Shader.PropertyToID(propertyName);
                }

                // Set the texture.
                usedMaterial.SetTexture(propertyID, texture);
                error = null;
                return true;
            }

            // Wrong type.
            error = string.Format("The loaded asset is not a Texture. Asset type: {0}", loadedAsset.GetType().FullName);
            return false;
        }

        /// <summary>
        /// Called when the preview needs to be setup.
        /// </summary>
        /// <param name="previewAsset">The preview asset, if any.</param>
        protected override void OnSetupPreview(UnityEngine.Object previewAsset)
        {
            // Check for the target material.
            previewMaterial = material;
            if (previewMaterial != null)
            {
                previewPropertyID = Shader.PropertyToID(propertyName);
                previousTexture = previewMaterial.GetTexture(previewPropertyID);
                var texture = previewAsset as Texture;
                previewMaterial.SetTexture(previewPropertyID, texture);
            }
        }

        /// <summary>
        /// Called to destroy any previously made preview.
        /// </summary>
        protected override void OnDestroyPreview()
        {
            if (previewMaterial != null)
            {
                previewMaterial.SetTexture(previewPropertyID, previousTexture);
            }
            previewMaterial = null;
        }

        /// <summary>
        /// Loads a texture and applies it to the given material using the given property name.
        /// <para/>
        /// This version will generate a new gameobject that has this resource behaviour on it. This object will be tied to the material until destroyed.
        /// <para/>
        /// If you want better control you can add a ResourceMaterialTexture component to an object and set the fields manually.
        /// </summary>
        /// <param name="material">The target material to set the texture on.</param>
        /// <param name="propertyName">The name of the property to set on the material.</param>
        /// <param name="rules">The rules to get the resource.</param>
        /// <param name="assumePreloaded">If the resource should assume that the requested resource is preloaded using a <see cref="ResourcePreloader"/>. This improves performance.</param>
        /// <returns>The new <see cref="ResourceMaterialTexture"/>. This may be null if the component could not be created.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="material"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="propertyName"/> is null.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="rules"/> is null.</exception>
        public static ResourceMaterialTexture SetMaterialTexture(Material material, string propertyName, ResourceFilterRules rules, bool assumePreloaded = false)
        {
            // Check if we can create the component.
            if (material == null)
            {
                throw new ArgumentNullException("material");
            }

            // Check if there is a name.
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }

            // Check if the rules are given.
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            // Ignore if in edit mode.
            if (!Application.isPlaying)
            {
                return null;
            }

            // Add a material texture resource to an object.
            var behaviour = new GameObject("_ResourceMaterialTexture_", typeof(ResourceMaterialTexture)).GetComponent<ResourceMaterialTexture>();
            behaviour.material = material;
            behaviour.propertyName = propertyName;
            behaviour.propertyID = Shader.PropertyToID(propertyName);
            behaviour.Rules = rules;

            // Set if we should assume the resource is preloaded.
            behaviour.AssumePreloaded = assumePreloaded;

            // Start the behaviour.
            behaviour.Respawn(false);

            return behaviour;
        }
    }
}
