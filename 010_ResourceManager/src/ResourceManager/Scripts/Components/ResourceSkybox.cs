/*
 * A component that loads a Material matching its filter rules and assigns it to the Skybox on the
 * same game object. CanLoad caches the Skybox, FinishLoadRequest sets the material, and OnReleased
 * clears it. Previews save the current material and restore it afterwards. SpawnSkybox reuses a
 * ResourceSkybox already on the parent, or adds one, and then starts loading.
 */
using System;
using ResourceManager.Rules;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ResourceManager.Components
{
    /// <summary>
    /// Loads and changes a skybox material.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof (Skybox))]
    [AddComponentMenu("SolvoVex/Resource Manager/Resource Skybox")]
    public sealed class ResourceSkybox : ResourceBehaviour
    {
        /// <summary>
        /// Cached lazily by CanLoad or OnSetupPreview, and set back to null by release and when the
        /// preview ends.
        /// </summary>
        private Skybox skybox;
        /// <summary>
        /// Holds the material that was shown before a preview, so OnDestroyPreview can restore it.
        /// </summary>
        private Material previousMaterial;

        public override Type AssetType
        {
            get { return typeof (Material); }
        }

        public override bool SupportsPreviews
        {
            get { return true; }
        }

        protected override string ResourceTypeName
        {
            get { return "skybox"; }
        }

        protected override void OnReleased()
        {
            // Removes the material and drops the cached component.
            if (this.skybox != null)
            {
                this.skybox.material = null;
                this.skybox = null;
            }
        }

        protected override bool CanLoad(out string error)
        {
            // Looks the component up only when nothing is cached.
            if (this.skybox == null)
            {
                this.skybox = this.GetComponent<Skybox>();
            }

            if (this.skybox != null)
            {
                error = null;
                return true;
            }
            else
            {
                error = "There is no skybox component available.";
                return false;
            }
        }

        protected override bool FinishLoadRequest(ResourceLoadRequest loadRequest, UnityEngine.Object loadedAsset,
                                                  out UnityEngine.Object spawnedObject, out string error)
        {
            spawnedObject = null;
            if (this.skybox == null)
            {
                error = "There is no skybox component available.";
                return false;
            }

            // A failed cast goes to the error branch, which reports the actual asset type, for
            // example "UnityEngine.Texture2D".
            var material = loadedAsset as Material;
            if (material != null)
            {
                this.skybox.material = material;
                error = null;
                return true;
            }
            else
            {
                error = string.Format("The loaded asset is not a Material. Asset type: {0}",
                                      loadedAsset.GetType().FullName);
                return false;
            }
        }

        protected override void OnSetupPreview(Object previewAsset)
        {
            // Always fetches the component again. A preview asset that is not a Material leaves
            // the skybox with no material.
            this.skybox = this.GetComponent<Skybox>();
            this.previousMaterial = this.skybox.material;
            this.skybox.material = previewAsset as Material;
        }

        protected override void OnDestroyPreview()
        {
            if (this.skybox != null)
            {
                // Restores only when a preview set up the cached component.
                this.skybox.material = this.previousMaterial;
                this.skybox = null;
                this.previousMaterial = null;
            }
        }

        /// <summary>
        /// Creates or modifies the skybox behaviour to load a new skybox material.
        /// </summary>
        /// <param name="parent">The parent skybox game object.</param>
        /// <param name="rules">The resource filtering rules.</param>
        /// <param name="assumePreloaded">Assume that the resource was preloaded?</param>
        /// <returns>The affected skybox behaviour instance.</returns>
        public static ResourceSkybox SpawnSkybox(Transform parent, ResourceFilterRules rules, bool assumePreloaded = false)
        {
            // The parent is required because the component is attached to the parent itself, not
            // to a new child object.
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            if (!Application.isPlaying)
            {
                return null;
            }

            // The add flag records whether the component was new, so Respawn gets true when an
            // existing component is reused and false when one was just added.
            bool add = false;
            var skybox = parent.GetComponent<ResourceSkybox>();
            if (skybox == null)
            {
                skybox = parent.gameObject.AddComponent<ResourceSkybox>();
                add = true;
            }

            skybox.Rules = rules;
            skybox.AssumePreloaded = assumePreloaded;
            skybox.Respawn(!add);
            return skybox;
        }
    }
}
