using System;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Collective data of audio clip and related settings.
    /// 
    /// Associated with <see cref="MusicPlayerPlaylist"/>.
    /// </summary>
    [Serializable]
    public class MusicPlayerClip
    {
        /// <summary>
        /// The audio clip.
        /// </summary>
        [SerializeField]
        [Tooltip("The audio clip.")]
        private AudioClip clip = null;

        /// <summary>
        /// The audio clip.
        /// </summary>
        public AudioClip Clip { get { return clip; } set { clip = value; } }

        /// <summary>
        /// The audio clip volume.
        /// </summary>
        [SerializeField]
        [Tooltip("The audio clip volume.")]
        private float volumeModifier = 1.0f;

        /// <summary>
        /// The audio clip volume.
        /// </summary>
        public float VolumeModifier
        {
            get { return volumeModifier; }
            set { volumeModifier = value; }
        }

        /// <summary>
        /// Creates a default instance. Clip is null, volume modifier is 1.0F.
        /// </summary>
        public MusicPlayerClip()
        {
            this.clip = null;
            this.volumeModifier = 1.0f;
        }
    }
}
