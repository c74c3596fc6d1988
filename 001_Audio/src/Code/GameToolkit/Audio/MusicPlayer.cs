using System;
using UnityEngine;

namespace Audio
{
	/// <summary>
	/// A music player capable of looped playback of music from an array of audio clips.
	/// </summary>
	[AddComponentMenu("Audio/Music Player")]
	public class MusicPlayer : MonoBehaviour
    {
        #region Singleton instance
        /// <summary>
        /// The singleton instance. There should be at most one instance of this
        /// class in a game scene at all times.
        /// </summary>
        private static MusicPlayer singletonInstance;

        /// <summary>
        /// The singleton instance.
        /// </summary>
        public static MusicPlayer Instance { get { return singletonInstance; } }
        #endregion

        #region Member variables and properties
        /// <summary>
        /// Primary audio source for music playback. Original attributes remain unaltered.
        /// </summary>
        private AudioSource source = null;

        /// <summary>
        /// Secondary audio source for music playback. This is used for crossfades when switching
        /// clips. Note that original attributes are altered!!! The volume is modified for fade, and
        /// the source is stopped after fade-out.
        /// </summary>
        private AudioSource sourceOut = null;

        /// <summary>
        /// Modifies volume linearly [0..1] on active audio source.
        /// </summary>
        private float sourceVolumeModifier = 1.0f;

        /// <summary>
        /// Modifies volume linearly [0..1] on secondary audio source.
        /// </summary>
        private float sourceOutVolumeModifier = 1.0f;
        
        /// <summary>
        /// If channel name is valid and there is a valid audio master instance,
        /// this channel will be looked up in the audio master and used as the audio source output.
        /// </summary>
        [SerializeField]
        [Tooltip("The channel to use in the audio master when playing the music. If empty, the audio master will not be used.")]
        private string channel = null;

        /// <summary>
        /// Music playback can be configured to use a new playlist.
        ///
        /// Playlist defines the order and number of clips to play.
        /// </summary>
        [SerializeField]
        [Tooltip("Instance of playlist to be used initially.")]
        private MusicPlayerPlaylist playlist = null;

        /// <summary>
        /// Number of seconds to crossfade between clips in a playlist.
        ///
        /// If crossfade is set to zero or less, there will not be cross-fade effect between clips.
        /// </summary>
        [SerializeField]
        [Tooltip("Crossfade time in seconds between clips in playlist.")]
        private float crossFade;

        /// <summary>
        /// Modifies volume linearly [0..1] for both audio sources.
        /// </summary>
        [SerializeField]
        [Range(0, 1)]
        [Tooltip("Music player audio source volume will be multiplied with this value.")]
        private float volumeModifier = 1.0f;

        /// <summary>
        /// Global volume modifier should be in range [0..1].
        /// </summary>
        public float MusicVolume { get { return volumeModifier; } set { volumeModifier = value; } }

        /// <summary>
        /// Playlist playback index (after playback has been started).
        /// Each time a new track is played, this index is incremented.
        /// If there is no playlist or playlist is empty,
        /// playlist playback index is not relevant.
        /// </summary>
        private int playlistPlaybackIndex;
        #endregion

        #region Fade volume modifier
        /// <summary>
        /// Pausing has an animated fade time modifier.
        /// This value defines the initial volume modifier for the animation.
        /// </summary>
        private float pauseVolumeStart = 1.0f;

        /// <summary>
        /// Pausing has an animated fade time modifier.
        /// This value defines the target volume modifier for the animation.
        /// </summary>
        private float pauseVolumeTarget = 1.0f;


        /// <summary>
        /// Pausing has an animated fade time modifier.
        /// When pausing is active, this is the current value for the animation.
        /// </summary>
        private float pauseVolumeModifier = 1.0f;

        /// <summary>
        /// Pausing has an animated fade time modifier.
        /// This value defines the pausing fade progress with time.
        /// This will grow towards pauseFadeLength.
        /// </summary>
        private float pauseFadeTime;

        /// <summary>
        /// Pausing has an animated fade time modifier.
        /// This value defines the pausing fade length in seconds.
        /// </summary>
        private float pauseFadeLength;
        #endregion

        #region Playback API
        /// <summary>
        /// Crossfade is only possible between two clips in the playlist.
        /// If you have flexible need for playlists, you can change playlist via parameters,
        /// even during playback.
        /// </summary>
        /// <param name="playlist">New playlist instance</param>
        /// <param name="crossFade">Crossfade length in seconds</param>
        public void SetPlaylist(MusicPlayerPlaylist playlist, float crossFade)
        {
            if (this.playlist == playlist)
            {
                return;
            }
            this.playlist = playlist;
            this.crossFade = crossFade;

            // restart playback from the first track
            playlistPlaybackIndex = 0;

            // before Start there are no audio sources yet: Start plays the playlist
            if (source == null)
            {
                return;
            }

            MusicPlayerClip clip = GetClipFromPlaylist();
            FlipSourceInOut();
            PreparePlayingClip(clip);
            ConfigureAudioSource(source);
            ConfigureAudioSource(sourceOut);
        }

        /// <summary>
        /// Playback can be modified to be paused or playing.
        /// </summary>
        /// <param name="paused">Music player desrired pause state</param>
        /// <param name="pauseFadeLength">Seconds to fade between pause states</param>
        public void SetPause(bool paused, float pauseFadeLength)
        {
            this.pauseFadeLength = pauseFadeLength;
            pauseVolumeTarget = paused ? 0.0f : 1.0f;
            pauseVolumeStart = pauseVolumeModifier;
            float pauseDelta = Mathf.Abs(pauseVolumeTarget - pauseVolumeStart);
            if (pauseDelta > 0.0f)
            {
                // continue fading progress towards the target state
                pauseFadeTime = pauseFadeLength * (1.0f - pauseDelta);
            }
            if (pauseFadeLength <= 0.0f)
            {
                // no fade time: the pause state changes at once
                pauseVolumeModifier = pauseVolumeTarget;
            }
        }
        #endregion

        #region Unity API
        /// <summary>
        /// Used to restrict that there is always at most
        /// one instance of this class in the scene.
        ///
        /// If an instance already exists, unity object is destroyed.
        /// </summary>
        void Awake()
		{
            // singleton has to be unique, scene should not have more than one instance
            if (singletonInstance != null)
            {
                Debug.LogWarning("Only one instance of music player allowed.", gameObject);
                Destroy(gameObject);
            }
            else
            {
                singletonInstance = this;
            }

		}

		/// <summary>
		/// Initializes audio sources for this instance.
		/// 
		/// AudioMaster singleton instance is used to route output, if configured.
		/// </summary>
		void Start()
		{
            source = CreateMusicPlayerAudioSource();
            sourceOut = CreateMusicPlayerAudioSource();

            MusicPlayerClip clip = GetClipFromPlaylist();

            PreparePlayingClip(clip);

            ConfigureAudioSource(source);
            ConfigureAudioSource(sourceOut);
        }

		/// <summary>
		/// Unity update method: update music playback state, audio volumes, etc.
		/// </summary>
		void Update()
		{
            if (pauseFadeTime < pauseFadeLength)
            {
                // continue fading; stop at mid-point-volume state if only pausing
                pauseFadeTime += Time.deltaTime;
                float fadeProgress = Mathf.Clamp01(pauseFadeTime / pauseFadeLength);
                pauseVolumeModifier =
                    Mathf.Lerp(pauseVolumeStart, pauseVolumeTarget, fadeProgress);
            }

            if (pauseVolumeModifier <= 0.0f)
            {
            	//volume is zero, optimize to use very cheap pause
                if (source.isPlaying)
                {
                    source.Pause();
                }
                if (sourceOut.isPlaying)
                {
                    sourceOut.Pause();
                }
            }
            else
            {
                // Unpause source, if not playing and it has clip
                if (source.clip != null && !source.isPlaying)
                {
                    source.UnPause();
                }
                // ditto
                if (sourceOut.clip != null && !sourceOut.isPlaying)
                {
                    sourceOut.UnPause();
                }
            }

            // if not looping but playing crossfade playlist, enter new clip as soon as outgoing one jhas crossfade time left
            if (source.clip != null && !source.loop &&
                (source.clip.length - source.time <= crossFade || (pauseVolumeModifier > 0.0f && !source.isPlaying)))
            {
                FlipSourceInOut();
                ++playlistPlaybackIndex;
                MusicPlayerClip readyClip = GetClipFromPlaylist();
                PreparePlayingClip(readyClip);
            }

            // volume factor for primary source
            float sourceInFactor = 1.0f;

            // volume factor for secondary source
            float sourceOutFactor = 1.0f;

            // If there is fading between the sources, apply the volume;
            // (note that if crossfade is negative, intensity will always be full [0...1])
            if (crossFade > 0)
            {
                // update the secondary source which is
                // always fading out (if it exists)
                if (sourceOut != null && sourceOut.clip != null)
                {
                    float fadeOutVolumeCurrent =
                        ComputeCrossFadeOut(sourceOut.clip.length, sourceOut.time, crossFade);
                    sourceOutFactor = fadeOutVolumeCurrent;
                    // Stop it when volume is zero
                    if (fadeOutVolumeCurrent <= 0.0f)
                    {
                        sourceOut.Stop();
                    }
                }

                // update the primary source which is
                // always fading in (if exists)
                if (source != null && source.clip != null)
                {
                    sourceInFactor =
                        ComputeCrossFadeIn(source.time, crossFade);
                }
            }

            // configure both audio sources to have correct volumes
            source.volume =
                pauseVolumeModifier * sourceInFactor * sourceVolumeModifier * volumeModifier;
            sourceOut.volume =
                pauseVolumeModifier * sourceOutFactor * sourceOutVolumeModifier * volumeModifier;
        }

        /// <summary>
        /// Clears the singleton instance when this instance is destroyed.
        /// </summary>
        void OnDestroy()
        {
            if (object.Equals(singletonInstance, this))
            {
                singletonInstance = null;
            }
        }
        #endregion

        #region Internal helpers

        /// <summary>
        /// If at least one audio in played playlist, data is read
        /// from the playlist. Otherwise null is returned.
        /// </summary>
        /// <returns></returns>
        MusicPlayerClip GetClipFromPlaylist()
        {
            MusicPlayerClip result = null;
            // if playlist is ready, provide next clip
            if (playlist != null && playlist.Length > 0)
            {
                result = playlist.Clips[playlistPlaybackIndex % playlist.Length];
            }
            return result;
        }

        /// <summary>
        /// Sets new clip to be played, or clears the playing clip.
        ///
        /// Before clip has effect, FlipSourceInOut has to be called.
        /// </summary>
        /// <param name="clip">Valid instance OR null for silence</param>
        void PreparePlayingClip(MusicPlayerClip clip)
        {
            // stop fading out audio, if crossfade is negative
            if (crossFade <= 0.0f && sourceOut.isPlaying)
            {
                sourceOut.Stop();
                sourceOut.clip = null;
            }
            if (clip != null && clip.Clip != null)
            {
                // set it and play
                sourceVolumeModifier = clip.VolumeModifier;
                source.clip = clip.Clip;
                source.Play();
            }
            else
            {
                // not playing anything (filler track)
                source.clip = null;
            }
        }

        /// <summary>
        /// Sets the audio source settings initially or when playlist changes.
        /// </summary>
        /// <param name="source">Audio source instance to configure</param>
        void ConfigureAudioSource(AudioSource source)
        {
            if (source == null)
            {
                return;
            }
            int playlistSize = 0;
            if (this.playlist != null)
            {
                playlistSize = this.playlist.Length;
            }

            // if only one clip in playlist, set playback to loop
            source.loop = (playlistSize == 1);

            // restart from beginning
            source.time = 0.0f;
        }

        /// <summary>
        /// Switches source audio sources. When one is deemed active (primary),
        /// it is swapped to the secondary audio source (fading out).
        /// </summary>
        void FlipSourceInOut()
        {
            AudioSource tmp = source;
            this.source = sourceOut;
            sourceOut = tmp;

            float tmpVolume = sourceVolumeModifier;
            sourceVolumeModifier = sourceOutVolumeModifier;
            sourceOutVolumeModifier = tmpVolume;
        }

        /// <summary>
        /// Creates a new child object with a new audio source.
        /// </summary>
        /// <returns>Audio source instance</returns>
        AudioSource CreateMusicPlayerAudioSource()
        {
            GameObject gameObject = new GameObject("AudioSource");
            gameObject.transform.SetParent(this.transform);
            AudioSource result = gameObject.AddComponent<AudioSource>();

            // Set attributes to use traditional clip playback only
            result.playOnAwake = false;
            result.loop = false;
            result.spatialBlend = 0;

            // mixing with audio master is optional
            if (!string.IsNullOrEmpty(channel))
            {
                // connect to audio master mixer if there is a channel in the audio mixer
                AudioMaster audioMaster = AudioMaster.GetAudioMaster();
                if (audioMaster != null)
                {
                    result.outputAudioMixerGroup = audioMaster.FindChannel(channel);
                }
            }

            return result;
        }

        /// <summary>
        /// Computes volume intensity during crossfade.
        ///
        /// Will produce smooth volume curve starting from 1.0 (before fade out midpoint),
        /// and towards 0.0 (at the end of playback).
        /// </summary>
        /// <param name="clipLength">Length of clip in seconds</param>
        /// <param name="clipPlaybackTime">Current playback time in seconds</param>
        /// <param name="crossFadeSeconds">Length of crossfade period in seconds</param>
        /// <returns>Current volume intensity [0..1]</returns>
        static float ComputeCrossFadeOut(float clipLength, float clipPlaybackTime, float crossFadeSeconds)
        {
            // default to no fadeout
            float fadePhase = 0.0f;

            // compute clip time left in seconds
            float timeLeft = clipLength - clipPlaybackTime;
            if (timeLeft <= crossFadeSeconds)
            {
                // convert seconds to volume intensity linearly
                fadePhase = Mathf.Clamp01(timeLeft / crossFadeSeconds);
            }
            return fadePhase;
        }

        /// <summary>
        /// Computes volume intensity during crossfade.
        ///
        /// Will produce smooth volume curve starting from 0.0 (before fade in midpoint),
        /// and towards 1.0 (crossfade at the beginning of playback).
        /// </summary>
        /// <param name="clipPlaybackTime">Current playback second of the new clip</param>
        /// <param name="crossFadeSeconds">Length of crossfade period in seconds</param>
        /// <returns>Current volume intensity [0..1]</returns>
        static float ComputeCrossFadeIn(float clipPlaybackTime, float crossFadeSeconds)
        {
            // convert clip playback time to volume intensity directly
            return Mathf.Clamp01(clipPlaybackTime / crossFadeSeconds);
        }
        #endregion
    }
}
