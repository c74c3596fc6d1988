using System;
using ResourceManager.Rules;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace ResourceManager.Components
{
    /// <summary>
    /// Loads and plays sounds from their slug.
    /// </summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof (AudioSource))]
    [AddComponentMenu("SolvoVex/Resource Manager/Resource Sound")]
    public sealed class ResourceSound : ResourceBehaviour
    {
        private const string InstanceGameObjectName = "_ResourceSound_";

        [Tooltip("If the sound should be played once it has been fully loaded.")]
        [SerializeField]
        private bool playWhenLoaded = false;

        private AudioSource audioSource;
        private bool destroyWhenFinishedPlaying;

        public override Type AssetType
        {
            get { return typeof (AudioClip); }
        }

        protected override string ResourceTypeName
        {
            get { return "sound"; }
        }

        public bool PlayWhenLoaded
        {
            get { return this.playWhenLoaded; }
            set { this.playWhenLoaded = value; }
        }

        private void Update()
        {
            if (!this.IsDone)
            {
                return;
            }

            if (this.audioSource == null || !this.audioSource.isPlaying)
            {
                this.OnFinishedPlayingSound();
            }
        }

        private void OnFinishedPlayingSound()
        {
            if (this.destroyWhenFinishedPlaying)
            {
                Object.Destroy(this.gameObject);
            }
        }

        private static ResourceSound PlayResourceSound(ResourceFilterRules rules, Vector3 position, float volume,
                                                       float spatialBlend, AudioMixerGroup mixerGroup,
                                                       bool assumePreloaded)
        {
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            if (!Application.isPlaying)
            {
                return null;
            }

            var newGameObject = new GameObject(ResourceSound.InstanceGameObjectName, typeof(AudioSource),
                                               typeof(ResourceSound))
            {
                transform =
                {
                    position = position
                }
            };

            var audioSource = newGameObject.GetComponent<AudioSource>();
            audioSource.volume = volume;
            audioSource.outputAudioMixerGroup = mixerGroup;
            audioSource.spatialBlend = spatialBlend;

            var resourceSound = newGameObject.GetComponent<ResourceSound>();
            resourceSound.Rules = rules;
            resourceSound.AssumePreloaded = assumePreloaded;
            resourceSound.PlayWhenLoaded = true;
            resourceSound.destroyWhenFinishedPlaying = true;
            resourceSound.Respawn(false);
            return resourceSound;
        }

        protected override void OnReleased()
        {
            if (this.audioSource != null)
            {
                if (this.audioSource.isPlaying)
                {
                    this.audioSource.Stop();
                }

                this.audioSource.clip = null;
                this.audioSource = null;
            }
        }

        protected override bool CanLoad(out string error)
        {
            if (this.audioSource == null)
            {
                this.audioSource = this.GetComponent<AudioSource>();
            }

            if (this.audioSource != null)
            {
                error = null;
                return true;
            }
            else
            {
                error = "There is no audio source component available.";
                return false;
            }
        }

        protected override bool FinishLoadRequest(ResourceLoadRequest loadRequest, Object loadedAsset,
                                                  out Object spawnedObject, out string error)
        {
            spawnedObject = null;
            if (this.audioSource == null)
            {
                error = "There is no audio source component available.";
                return false;
            }

            var audioClip = loadedAsset as AudioClip;
            if (audioClip != null)
            {
                this.audioSource.clip = audioClip;
                if (this.playWhenLoaded)
                {
                    this.audioSource.Play();
                }

                error = null;
                return true;
            }
            else
            {
                error = string.Format("The loaded asset is not an AudioClip. Asset type: {0}",
                                      loadedAsset.GetType().FullName);
                return false;
            }
        }

        /// <summary>
        /// Plays a 2D sound by its tags.
        /// The sound is played at the audio listener.
        /// </summary>
        /// <param name="tags">The list of tags to filter for resources.</param>
        /// <param name="mixerGroup">The optional audio mixer group.</param>
        /// <param name="assumePreloaded">Flag that indicates that the resource was already preloaded, this is just an optimisation.</param>
        /// <returns>The resource instance to play the 2D sound.</returns>
        public static ResourceSound Play2DSound(string[] tags, float volume = 1f, AudioMixerGroup mixerGroup = null,
                                                bool assumePreloaded = false)
        {
            return ResourceSound.PlayResourceSound(ResourceFilterRules.CreateFromTags(tags), Vector3.zero, volume, 0f,
                                                   mixerGroup, assumePreloaded);
        }

        /// <summary>
        /// Plays a 2D sound with filter rules.
        /// The sound is played at the audio listener.
        /// </summary>
        /// <param name="rules">The resource filtering rules.</param>
        /// <param name="mixerGroup">The optional audio mixer group.</param>
        /// <param name="assumePreloaded">Flag that indicates that the resource was already preloaded, this is just an optimisation.</param>
        /// <returns>The resource instance to play the 2D sound.</returns>
        public static ResourceSound Play2DSound(ResourceFilterRules rules, float volume = 1f,
                                                AudioMixerGroup mixerGroup = null, bool assumePreloaded = false)
        {
            return ResourceSound.PlayResourceSound(rules, Vector3.zero, volume, 0f, mixerGroup, assumePreloaded);
        }

        /// <summary>
        /// Plays a 3D sound by its tags.
        /// </summary>
        /// <param name="tags">The list of tags to filter for resources.</param>
        /// <param name="position">The position to play the sound.</param>
        /// <param name="mixerGroup">The optional audio mixer group.</param>
        /// <param name="assumePreloaded">Flag that indicates that the resource was already preloaded, this is just an optimisation.</param>
        /// <returns>The resource instance to play the 3D sound.</returns>
        public static ResourceSound PlaySoundAtPoint(string[] tags, Vector3 position, float volume = 1f,
                                                     AudioMixerGroup mixerGroup = null, bool assumePreloaded = false)
        {
            return ResourceSound.PlayResourceSound(ResourceFilterRules.CreateFromTags(tags), position, volume, 1f,
                                                   mixerGroup, assumePreloaded);
        }

        /// <summary>
        /// Plays a 3D sound by its tags.
        /// </summary>
        /// <param name="rules">The resource filtering rules.</param>
        /// <param name="position">The position to play the sound.</param>
        /// <param name="mixerGroup">The optional audio mixer group.</param>
        /// <param name="assumePreloaded">Flag that indicates that the resource was already preloaded, this is just an optimisation.</param>
        /// <returns>The resource instance to play the 3D sound.</returns>
        public static ResourceSound PlaySoundAtPoint(ResourceFilterRules rules, Vector3 position, float volume = 1f,
                                                     AudioMixerGroup mixerGroup = null, bool assumePreloaded = false)
        {
            return ResourceSound.PlayResourceSound(rules, position, volume, 1f, mixerGroup, assumePreloaded);
        }
    }
}
