using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Playlist instance can be used to configure playlists on <see cref="MusicPlayer"/> instances.
    ///
    /// The class is serializable. To add new playlist instance,
    /// right-click Unity editor Assets folder and select Create, Music Player Playlist.
    /// </summary>
    [CreateAssetMenuAttribute(fileName = "New MusicPlayerPlaylist", menuName = "Music Player Playlist", order = 221)]
    [System.Serializable]
    public class MusicPlayerPlaylist : ScriptableObject
    {
        /// <summary>
        /// Playlist contains a set of audio clips and volumes, and the length of playlist
        /// in number of clips.
        /// </summary>
        [SerializeField]
        [Tooltip("Array of audio clips in this playlist.")]
        private MusicPlayerClip[] playlistClips = null;

        /// <summary>
        /// To avoid subscribing clips and volumes twice, a lenth query can be used.
        /// If there are no playlist clips, length will be zero.
        /// </summary>
        public int Length
        {
            get
            {
                if (playlistClips == null) return 0;
                return playlistClips.Length;
            }
        }

        /// <summary>
        /// Data in each playlist instance will be copied by reference to the MusicPlayer instance.
        /// </summary>
        public MusicPlayerClip[] Clips { get { return playlistClips; } }
    }
}
