/*
 * A component that loads a Texture matching its filter rules and shows it on the RawImage on the
 * same game object. CanLoad finds and caches the RawImage, FinishLoadRequest assigns the loaded
 * texture, and OnReleased clears it again. For previews, OnSetupPreview remembers the current
 * texture and shows the preview asset, and OnDestroyPreview puts the remembered texture back.
 * SpawnTexture creates a new game object with both components and starts loading.
 */
using System;
using ResourceManager.Rules;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ResourceManager.Components
{
    /// <summary>
    /// Loads and shows a raw image texture from the its slug.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof (RawImage))]
    [AddComponentMenu("SolvoVex/Resource Manager/Resource Raw Image Texture")]
    public sealed class ResourceRawImageTexture : ResourceBehaviour
    {
        /// <summary>
        /// Cached lazily by CanLoad or OnSetupPreview, and set back to null on release or when the
        /// preview ends, so the next use looks it up again.
        /// </summary>
        private RawImage rawImage;
        /// <summary>
        /// Holds a value only between OnSetupPreview and OnDestroyPreview.
        /// </summary>
        private Texture previousTexture;

        public override Type AssetType
        {
            get { return typeof (Texture); }
        }

        public override bool SupportsPreviews
        {
            get { return true; }
        }

        protected override string ResourceTypeName
        {
            get { return "texture"; }
        }

        private static void ForceImageUpdate(RawImage rawImage)
        {
            // Marks the graphic's layout, vertices and material as dirty so it redraws with the
            // swapped texture.
            rawImage.SetAllDirty();
        }

        protected override void OnReleased()
        {
            // Clears both the shown texture and the cached reference. A later CanLoad will then
            // fetch the component again.
            if (this.rawImage != null)
            {
                this.rawImage.texture = null;
                this.rawImage = null;
            }
        }

        protected override bool CanLoad(out string error)
        {
            // Looks the component up only when nothing is cached.
            if (this.rawImage == null)
            {
                this.rawImage = this.GetComponent<RawImage>();
            }

            if (this.rawImage != null)
            {
                error = null;
                return true;
            }
            else
            {
                error = "There is no raw image UI component available.";
                return false;
            }
        }

        protected override bool FinishLoadRequest(ResourceLoadRequest loadRequest, Object loadedAsset,
                                                  out Object spawnedObject, out string error)
        {
            spawnedObject = null;
            // Fails if no RawImage is cached, for example after a release that happened before
            // this request finished.
            if (this.rawImage == null)
            {
                error = "There is no raw image UI component available.";
                return false;
            }

            var texture = loadedAsset as Texture;
            if (texture != null)
            {
                this.rawImage.texture = texture;
                error = null;
                return true;
            }
            else
            {
                // The message names the actual type. For example, a loaded Sprite gives "Asset
                // type: UnityEngine.Sprite".
                error = string.Format("The loaded asset is not a Texture. Asset type: {0}",
                                      loadedAsset.GetType().FullName);
                return false;
            }
        }

        protected override void OnSetupPreview(Object previewAsset)
        {
            // The component is always fetched again here, and the earlier texture is saved for
            // restoring. A preview asset that is not a Texture shows as no texture.
            this.rawImage = this.GetComponent<RawImage>();
            this.previousTexture = this.rawImage.texture;
            this.rawImage.texture = previewAsset as Texture;
            ResourceRawImageTexture.ForceImageUpdate(this.rawImage);
        }

        protected override void OnDestroyPreview()
        {
            // Restores only if a preview was set up and no release has cleared the cached
            // component since.
            if (this.rawImage != null)
            {
                this.rawImage.texture = this.previousTexture;
                ResourceRawImageTexture.ForceImageUpdate(this.rawImage);
                this.rawImage = null;
                this.previousTexture = null;
            }
        }

        /// <summary>
        /// Create a new resource raw image texture instance with a given texture from its name.
        /// </summary>
        /// <param name="name">The name of the instance.</param>
        /// <param name="rules">The resource filtering rules.</param>
        /// <param name="parent">The parent for the resource instance.</param>
        /// <param name="assumePreloaded">Assume that the resource was preloaded?</param>
        /// <returns>The instance of the resource.</returns>
        public static ResourceRawImageTexture SpawnTexture(string name, ResourceFilterRules rules, Transform parent,
                                                           bool assumePreloaded = false)
        {
            // Arguments are checked before the play-mode check. Outside play mode the method
            // returns null and creates nothing.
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

            if (!Application.isPlaying)
            {
                return null;
            }

            // The RawImage is created together with the loader, so CanLoad finds it on the first
            // load.
            var newGameObject = new GameObject(name, typeof(RawImage), typeof(ResourceRawImageTexture));
            Transform newTransform = newGameObject.transform;
            newTransform.SetParent(parent);
            newTransform.localPosition = Vector3.zero;
            newTransform.localRotation = Quaternion.identity;
            newTransform.localScale = Vector3.one;

            var resourceInstance = newGameObject.GetComponent<ResourceRawImageTexture>();
            resourceInstance.Rules = rules;
            // The caller's preload hint is passed on before Respawn starts loading.
            resourceInstance.AssumePreloaded = assumePreloaded;
            resourceInstance.Respawn(false);
            return resourceInstance;
        }
    }
}
