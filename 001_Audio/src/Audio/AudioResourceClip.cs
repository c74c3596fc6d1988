using System;
using ResourceManager.Rules;
using UnityEngine;

namespace Audio
{
    /// <summary>
    /// Serializable class for storing audio resources.
    /// </summary>
    [Serializable]
    public sealed class AudioResourceClip
    {
        /// <summary>
        /// If this is a direct asset link, otherwise it's a resource.
        /// </summary>
        [Tooltip("If this is a direct asset link, otherwise it's a resource.")]
        [SerializeField]
        bool isAsset = true;

        /// <summary>
        /// The audio clip.
        /// </summary>
        [Tooltip("The audio clip.")]
        [SerializeField]
        AudioClip audioClip;

        /// <summary>
        /// The resource filtering rules.
        /// </summary>
        [Tooltip("The resource filtering rules.")]
        [SerializeField]
        ResourceFilterRules filterRules;


        /// <summary>
        /// Checks if this is a null-instance.
        /// </summary>
        public bool IsNull
        {
            get
            {
                // Only the field selected by isAsset matters. For example, isAsset true with a
                // clip assigned is not null even when filterRules is null.
                return (isAsset && audioClip == null) || (!isAsset && filterRules == null);
            }
        }


        /// <summary>
        /// Plays the saved sound using an AudioMaster instance, will return true if playing, false if not.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="channel">
        /// The channel (mixer group).
        /// </param>
        /// <param name="looping">
        /// If the clip should loop. Default is false.
        /// </param>
        /// <param name="fade">
        /// The fade-in time in seconds. Default is 0.
        /// </param>
        /// <param name="playExclusively">
        /// If the sound should be played exclusively.
        /// </param>
        /// <returns>
        /// true if playing, false if not.
        /// </returns>
        public bool Play(string channel, bool looping = false, float fade = 0f, bool playExclusively = false)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            // When no AudioMaster exists this logs a warning, and Play returns false instead of
            // throwing.
            AudioMaster audioMaster = AudioMaster.GetAudioMaster();

            if (audioMaster != null)
            {
                // These checks mirror IsNull, so a null-instance plays nothing and returns false.
                if (isAsset && audioClip != null)
                {
                    // AudioMaster returns null when the channel is missing or playExclusively
                    // finds the clip already playing, so both cases give false.
                    return audioMaster.PlayAudioClip(audioClip, channel, looping, fade, playExclusively) != null;
                }
                else if (!isAsset && filterRules != null)
                {
                    // A missing channel, an exclusive rule match already playing, or rules
                    // matching no resources all make AudioMaster return null, giving false.
                    return audioMaster.PlayResourceSound(filterRules, channel, looping, fade, playExclusively) != null;
                }
            }

            return false;
        }
    }
}
