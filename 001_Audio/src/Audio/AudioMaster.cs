using System;
using System.Collections.Generic;
using ResourceManager.Components;
using ResourceManager.Rules;
using UnityEngine;
using UnityEngine.Audio;
 
namespace Audio
{
    /// <summary>
    /// The AudioMaster class that handles all audio playback, and synchronization between different sound
    /// channels in a project.
    /// </summary>
    [AddComponentMenu("Modules/Audio/Audio Master")]
    public class AudioMaster : MonoBehaviour
    {
        /// <summary>
        /// The instance of the AudioMaster in the scene. You can access the AudioMaster instance easier by using 
        /// the collected function GetAudioMaster().
        /// </summary>
        static AudioMaster audioMasterSingleton;

        /// <summary>
        /// A struct that is used for keep track of sound queues on audio sources.
        /// </summary>
        struct QueuedAudio
        {
            /// <summary>
            /// An audio clip asset.
            /// </summary>
            public AudioClip clip;

            /// <summary>
            /// Resource management rules.
            /// </summary>
            public ResourceFilterRules rules;

            /// <summary>
            /// The mixer group that the AudioSource is going to play on.
            /// </summary>
            public AudioMixerGroup mixerGroup;


            /// <summary>
            /// Constructor for AudioClip assets.
            /// </summary>
            public QueuedAudio(AudioClip clip, AudioMixerGroup channel)
            {
                // A clip entry leaves rules null. Update checks clip first and falls back to rules
                // only when clip is null.
                this.clip = clip;
                mixerGroup = channel;
                rules = null;
            }

            /// <summary>
            /// Constructor for Resource Sounds.
            /// </summary>
            public QueuedAudio(ResourceFilterRules rules, AudioMixerGroup channel)
            {
                // A rules entry leaves clip null, so Update takes the ResourceSound path for it.
                this.rules = rules;
                mixerGroup = channel;
                clip = null;
            }
        }

        /// <summary>
        /// A struct that is used for keeping track of audio players and their own state and clips.
        /// </summary>
        struct AudioPlayer
        {
            /// <summary>
            /// The gameObject that the AudioSource is on.
            /// </summary>
            public GameObject gameObject;

            /// <summary>
            /// The AudioSource.
            /// </summary>
            public AudioSource audioSource;

            /// <summary>
            /// The ResourceSound component.
            /// </summary>
            public ResourceSound resourceSound;

            /// <summary>
            /// The filtering rules.
            /// </summary>
            public ResourceFilterRules filteringRules;

            /// <summary>
            /// If the AudioSource was created by AudioMaster, and will be destroyed if the scene changes. Use
            /// AudioMaster.CreateAudioSource() to create an AudioSource that is owned by the AudioMaster.
            /// </summary>
            public bool isOwnedByAudioMaster;

            /// <summary>
            /// The queue of audio clips waiting for the current audio clip to stop playing.
            /// </summary>
            public Queue<QueuedAudio> queuedAudio;
        }


        /// <summary>
        /// Play modes for AudioSources.
        /// 
        /// Override:        This will override the current audio source's sound completely.
        /// Queue:           This will wait for the audio source to stop playing, and then play this audio source.
        /// DiscardIfBusy:   This will discard the sound if the audio source is playing.
        /// </summary>
        public enum AudioSourcePlayMode
        {
            /// <summary>
            /// Override also clears anything queued on the source. Queue plays at once when the
            /// source has no entry in the playing list yet. DiscardIfBusy looks only at
            /// source.isPlaying.
            /// </summary>
            Override,
            Queue,
            DiscardIfBusy
        }


        /// <summary>
        /// The AudioMixer to play all audio on.
        /// </summary>
        [SerializeField]
        [Tooltip("The AudioMixer to play all audio on.")]
        AudioMixer mixer;

        /// <summary>
        /// Whether to keep the AudioMaster instance if the scene is changed.
        /// </summary>
        [SerializeField]
        [Tooltip("Whether to keep the AudioMaster instance if the scene is changed.")]
        bool doNotDestroy;

        /// <summary>
        /// The list of audio players that are ready to be used for playing audio. Will be appended to and populated
        /// when calling audio methods.
        /// </summary>
        List<AudioPlayer> audioPlayerList = new List<AudioPlayer>();

        /// <summary>
        /// List of audio players that are currently playing.
        /// </summary>
        List<AudioPlayer> currentlyPlayingAudio = new List<AudioPlayer>();

        /// <summary>
        /// The AudioCommunicator component that is attached to the AudioMaster instance.
        /// </summary>
        AudioCommunicator communicator;


        /// <summary>
        /// Retrieves the AudioMaster singleton instance from the currently loaded scene. If no AudioMaster exists in the
        /// current scene, this method will raise a warning and return null.
        /// </summary>
        ///
        /// <returns>
        /// the AudioMaster singleton instance, or null.
        /// </returns>
        public static AudioMaster GetAudioMaster()
        {
            // Unity's == null is also true for an AudioMaster that has been destroyed. In that
            // case the caller gets null and the warning.
            if (audioMasterSingleton == null)
            {
                Debug.LogWarning("no AudioMaster in scene");
            }

            return audioMasterSingleton;
        }


        /// <summary>
        /// Find the mixer group that matches a channel name.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="channel">
        /// The exposed channel name.
        /// </param>
        /// <returns>
        /// An AudioMixerGroup object.
        /// </returns>
        public AudioMixerGroup FindChannel(string channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            // Several groups can match one path. Only the first returned group is used, and null
            // means no group matched.
            AudioMixerGroup[] channels = mixer.FindMatchingGroups(channel);
            
            if (channels != null && channels.Length > 0)
            {
                return channels[0];
            }

            return null;
        }


        /// <summary>
        /// Finds the mixer group that matches a channel name.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="channel">
        /// The exposed channel name.
        /// </param>
        /// <returns>
        /// A list of AudioMixerGroup objects.
        /// </returns>
        public AudioMixerGroup[] FindChannels(string channel)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            return mixer.FindMatchingGroups(channel);
        }


        /// <summary>
        /// Plays an audio clip.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="clip">
        /// The AudioClip to play.
        /// </param>
        /// <param name="channel">
        /// The channel to play the sound in.
        /// </param>
        /// <param name="looping">
        /// If the clip should loop. Default is false.
        /// </param>
        /// <param name="fade">
        /// The fade-in time in seconds. Default is 0.
        /// </param>
        /// <param name="playExclusively">
        /// If the audio source should only play if no one else is using it to play something.
        /// </param>
        /// <returns>
        /// The AudioSource playing the AudioClip.
        /// </returns>
        public AudioSource PlayAudioClip(AudioClip clip, string channel, bool looping = false, float fade = 0f,
            bool playExclusively = false)
        {
            if (clip == null)
            {
                throw new ArgumentNullException("clip");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            // Only currentlyPlayingAudio is searched, and that includes sources owned by callers.
            // An entry leaves the list only when Update finds it free, so a clip that just ended
            // can still count as playing until that happens.
            if (playExclusively && IsClipPlaying(clip))
            {
                // The clip is already playing and this call requested that it should only play if it
                // wasn't playing on an AudioSource already. No audio will be played, and null is returned.
                return null;
            }

            // The channel is looked up after the exclusivity test. An exclusive call for a busy
            // clip therefore returns null without checking the channel.
            var mixerGroup = FindChannel(channel);

            if (mixerGroup == null)
            {
                Debug.LogErrorFormat("Failed to play audio on channel {0}, an AudioMixerGroup with the given channel could not be found on Audio Master's AudioMixer.", channel);
                return null;
            }

            // This is either a free pooled player, with any earlier resource state released, or a
            // new AudioMaster-owned player that is added to the pool.
            var player = GetAudioPlayer();

            player.audioSource.clip = clip;
            player.audioSource.outputAudioMixerGroup = mixerGroup;
            player.audioSource.loop = looping;
            player.audioSource.Play();

            // Tracking the player lets Update notice when it goes idle and lets IsClipPlaying see
            // it. The fade call that follows always resets the volume, to 1 or to 0 rising to 1,
            // so a pooled source's volume from earlier use does not carry over.
            currentlyPlayingAudio.Add(player);

            // deal with volume if fade-in
            StartFadeIn(player.audioSource, fade);

            return player.audioSource;
        }


        /// <summary>
        /// Plays a resource sound.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="rules">
        /// The resource management rules to use for playing the sound.
        /// </param>
        /// <param name="channel">
        /// The channel to play the sound in.
        /// </param>
        /// <param name="looping">
        /// If the clip should loop. Default is false.
        /// </param>
        /// <param name="fade">
        /// The fade-in time in seconds. Default is 0.
        /// </param>
        /// <param name="playExclusively">
        /// If the audio source should only play if no one else is using it to play something.
        /// </param>
        /// <returns>
        /// The AudioSource playing the ResourceSound.
        /// </returns>
        public AudioSource PlayResourceSound(ResourceFilterRules rules, string channel, bool looping = false,
            float fade = 0f, bool playExclusively = false)
        {
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            if (playExclusively && IsResourceSoundPlaying(rules))
            {
                // The sound is already playing and this call requested that it should only play it
                // wasn't playing on an AudioSource already. No audio will be played, and null is returned.
                return null;
            }

            var mixerGroup = FindChannel(channel);

            if (mixerGroup == null)
            {
                Debug.LogErrorFormat("Failed to play audio on channel {0}, an AudioMixerGroup with the given channel could not be found on Audio Master's AudioMixer.", channel);
                return null;
            }

            var player = GetAudioPlayer();

            player.audioSource.outputAudioMixerGroup = mixerGroup;
            player.audioSource.loop = looping;
            player.resourceSound.enabled = true;
            player.resourceSound.Rules = rules;
            player.resourceSound.PlayWhenLoaded = true;
            // Rules and PlayWhenLoaded are assigned before Respawn, which is the call that acts on
            // them. The source's clip is left to ResourceSound.
            player.resourceSound.Respawn();

            // No resources matched. Releasing and disabling the component makes the player count
            // as free again. It was never added to the playing list, so nothing else needs
            // undoing.
            if (!player.resourceSound.HasReferencedResources)
            {
                player.resourceSound.Release();
                player.resourceSound.enabled = false;
                Debug.LogError("Failed to play audio with rules that did match any results.");
                return null;
            }

            // The rules are recorded only after at least one resource matched.
            player.filteringRules = rules;

            currentlyPlayingAudio.Add(player);

            // deal with volume if fade-in
            StartFadeIn(player.audioSource, fade);

            return player.audioSource;
        }


        /// <summary>
        /// Plays a resource sound.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="tags">
        /// The tags to use for playing the resource behaviour.
        /// </param>
        /// <param name="channel">
        /// The channel to play the sound in.
        /// </param>
        /// <param name="looping">
        /// If the clip should loop. Default is false.
        /// </param>
        /// <param name="fade">
        /// The fade-in time in seconds. Default is 0.
        /// </param>
        /// <param name="playExclusively">
        /// If the audio source should only play if no one else is using it to play something.
        /// </param>
        /// <returns>
        /// The AudioSource playing the ResourceSound.
        /// </returns>
        public AudioSource PlayResourceSound(string[] tags, string channel, bool looping = false, float fade = 0f,
            bool playExclusively = false)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            // A new rules object is built on every call. Exclusivity then depends on how
            // ResourceFilterRules compares separately built instances.
            var rules = ResourceFilterRules.CreateFromTags(tags);
            return PlayResourceSound(rules, channel, looping, fade, playExclusively);
        }


        /// <summary>
        /// Plays an audio clip on an AudioSource with a set play mode.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="clip">
        /// The AudioClip to play.
        /// </param>
        /// <param name="source">
        /// The AudioSource to play the clip on.
        /// </param>
        /// <param name="channel">
        /// The channel to play the sound in.
        /// </param>
        /// <param name="playMode">
        /// The AudioSourcePlayMode to use for playing the AudioClip.
        /// </param>
        /// <returns>
        /// true when the clip was played on the AudioSource, false if the clip wasn't played, because the desired play
        /// mode couldn't be used.
        /// </returns>
        public bool PlayAudioClipOnSource(AudioClip clip, AudioSource source, string channel, AudioSourcePlayMode playMode)
        {
            if (clip == null)
            {
                throw new ArgumentNullException("clip");
            }

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            var mixerGroup = FindChannel(channel);

            if (mixerGroup == null)
            {
                Debug.LogErrorFormat("Failed to play audio on channel {0}, an AudioMixerGroup with the given channel could not be found on Audio Master's AudioMixer.", channel);
                return false;
            }

            AudioPlayer audioPlayer = new AudioPlayer();
            bool isAudioPlayerCreated = false;

            // Only the first entry found for this source is used. If the source came from the
            // pool, it is found here like any caller source.
            for (int i = 0; i < currentlyPlayingAudio.Count; i++)
            {
                if (currentlyPlayingAudio[i].audioSource == source)
                {
                    audioPlayer = currentlyPlayingAudio[i];
                    isAudioPlayerCreated = true;
                    break;
                }
            }

            // deal with play modes
            if (playMode == AudioSourcePlayMode.Override)
            {
                if(source.isPlaying)
                {
                    // stop whatever it was playing
                    source.Stop();

                    // transfer ownership over to the one who calls this method
                    if (isAudioPlayerCreated)
                    {
                        // Releases the ResourceSound state of the sound that was stopped. The
                        // queue is a reference type, so clearing it through this struct copy also
                        // empties the queue of the stored entry.
                        OnAudioFinishedPlaying(audioPlayer);

                        // clear the queue
                        audioPlayer.queuedAudio.Clear();
                    }
                }

                // play the clip on the AudioSource, if the audio player doesn't exist, add a new one
                if (!isAudioPlayerCreated)
                {
                    // add this new audioplayer to a custom audioPlayer object
                    AudioPlayer player = CreateAudioPlayer(source);
                    // CreateAudioPlayer also removes this source from the pool, so GetAudioPlayer
                    // never hands it out to other sounds.
                    currentlyPlayingAudio.Add(player);
                }
                else
                {
                    // Marks the entry as caller-owned and writes it back into the list, because
                    // audioPlayer is only a copy of the list element.
                    TransferOwnership(audioPlayer);
                }

                // Loop and volume are not touched here; the source keeps whatever settings it
                // already had.
                source.clip = clip;
                source.outputAudioMixerGroup = mixerGroup;
                source.Play();

                return true;
            }
            else if (playMode == AudioSourcePlayMode.Queue)
            {
                // An existing entry always queues, even when its source is idle. Update starts the
                // sound once it finds the entry free.
                if (isAudioPlayerCreated)
                {
                    // queue the sound
                    audioPlayer.queuedAudio.Enqueue(new QueuedAudio(clip, mixerGroup));
                    TransferOwnership(audioPlayer);
                }
                else
                {
                    // add this new audioplayer to a custom audioPlayer object
                    AudioPlayer player = CreateAudioPlayer(source);
                    // With no entry yet, the clip starts immediately and replaces whatever the
                    // source was playing. Nothing tracked here would start it later.
                    currentlyPlayingAudio.Add(player);

                    // play the clip on the AudioSource
                    source.clip = clip;
                    source.outputAudioMixerGroup = mixerGroup;
                    source.Play();
                }

                return true;
            }
            else if (playMode == AudioSourcePlayMode.DiscardIfBusy)
            {
                // Only the source's own playback state decides. Pending queue items on an idle
                // source do not block this call.
                if (source.isPlaying)
                {
                    return false;
                }
                else
                {
                    // play the clip on the AudioSource, if the audio player doesn't exist, add a new one
                    if (!isAudioPlayerCreated)
                    {
                        // add this new audioplayer to a custom audioPlayer object
                        AudioPlayer player = CreateAudioPlayer(source);
                        currentlyPlayingAudio.Add(player);
                    }
                    else
                    {
                        TransferOwnership(audioPlayer);
                    }

                    // play the clip on the AudioSource
                    source.clip = clip;
                    source.outputAudioMixerGroup = mixerGroup;
                    source.Play();

                    return true;
                }
            }

            // Reached only for values outside the three defined modes.
            return false;
        }


        /// <summary>
        /// Plays a resource sound on an AudioSource with a sert play mode.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="rules">
        /// The rules to use. 
        /// </param>
        /// <param name="source">
        /// The AudioSource to play the resource sound on.
        /// </param>
        /// <param name="channel">
        /// The channel to play the sound in.
        /// </param>
        /// <param name="playMode">
        /// The AudioSourcePlayMode to use when playing the resource sound.
        /// </param>
        /// <returns>
        /// If resource sound has been played on the AudioSource. If false, the clip wasn't played, because the desired
        /// play mode couldn't be used.
        /// </returns>
        public bool PlayResourceSoundOnSource(ResourceFilterRules rules, AudioSource source, string channel,
            AudioSourcePlayMode playMode)
        {
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            var mixerGroup = FindChannel(channel);

            if (mixerGroup == null)
            {
                Debug.LogErrorFormat("Failed to play audio on channel {0}, an AudioMixerGroup with the given channel could not be found on Audio Master's AudioMixer.", channel);
                return false;
            }

            AudioPlayer audioPlayer = new AudioPlayer();
            bool isAudioPlayerCreated = false;

            for (int i = 0; i < currentlyPlayingAudio.Count; i++)
            {
                if (currentlyPlayingAudio[i].audioSource == source)
                {
                    audioPlayer = currentlyPlayingAudio[i];
                    isAudioPlayerCreated = true;
                    break;
                }
            }

            // deal with play modes
            if (playMode == AudioSourcePlayMode.Override)
            {
                if (source.isPlaying)
                {
                    // stop whatever it was playing
                    source.Stop();

                    // transfer ownership over to the one who calls this method
                    if (isAudioPlayerCreated)
                    {
                        OnAudioFinishedPlaying(audioPlayer);

                        // clear the queue
                        audioPlayer.queuedAudio.Clear();
                    }
                }

                AudioPlayer player;

                if (!isAudioPlayerCreated)
                {
                    // add this new audioplayer to a custom audioPlayer object
                    player = CreateAudioPlayer(source);
                    // If no resources match below, the new entry stays in the playing list with a
                    // disabled ResourceSound. Update then removes it and destroys that component,
                    // because the source is caller-owned.
                    player.filteringRules = rules;
                    currentlyPlayingAudio.Add(player);
                }
                else
                {
                    TransferOwnership(audioPlayer);
                    player = audioPlayer;
                }

                source.outputAudioMixerGroup = mixerGroup;
                player.resourceSound.enabled = true;
                player.resourceSound.Rules = rules;
                player.resourceSound.PlayWhenLoaded = true;
                // The same order applies as in PlayResourceSound: rules and PlayWhenLoaded are set
                // first, then Respawn.
                player.resourceSound.Respawn();

                if (!player.resourceSound.HasReferencedResources)
                {
                    player.resourceSound.Release();
                    player.resourceSound.enabled = false;
                    Debug.LogError("Failed to play audio with rules that did match any results.");

                    return false;
                }
                else
                {
                    player.filteringRules = rules;
                }

                return true;
            }
            else if (playMode == AudioSourcePlayMode.Queue)
            {
                if (isAudioPlayerCreated)
                {
                    // queue the sound
                    audioPlayer.queuedAudio.Enqueue(new QueuedAudio(rules, mixerGroup));
                    // The rules-based entry is played by Update when the source frees up. A match
                    // failure at that point is handled there, not here.
                    TransferOwnership(audioPlayer);
                }
                else
                {
                    // add this new audioplayer to a custom audioPlayer object
                    AudioPlayer player = CreateAudioPlayer(source);
                    player.filteringRules = rules;
                    currentlyPlayingAudio.Add(player);

                    // play the clip on the AudioSource
                    source.outputAudioMixerGroup = mixerGroup;
                    player.resourceSound.enabled = true;
                    player.resourceSound.Rules = rules;
                    player.resourceSound.PlayWhenLoaded = true;
                    player.resourceSound.Respawn();

                    if (!player.resourceSound.HasReferencedResources)
                    {
                        player.resourceSound.Release();
                        player.resourceSound.enabled = false;
                        Debug.LogError("Failed to play audio with rules that did match any results.");

                        return false;
                    }
                    else
                    {
                        player.filteringRules = rules;
                    }
                }

                return true;
            }
            else if (playMode == AudioSourcePlayMode.DiscardIfBusy)
            {
                // A resource sound that is still loading may not have started the source yet, so
                // it does not count as busy here.
                if (source.isPlaying)
                {
                    return false;
                }
                else
                {
                    AudioPlayer player;

                    // play the clip on the AudioSource, if the audio player doesn't exist, add a new one
                    if (!isAudioPlayerCreated)
                    {
                        // add this new audioplayer to a custom audioPlayer object
                        player = CreateAudioPlayer(source);
                        player.filteringRules = rules;
                        currentlyPlayingAudio.Add(player);
                    }
                    else
                    {
                        TransferOwnership(audioPlayer);
                        player = audioPlayer;
                    }

                    // play the clip on the source
                    source.outputAudioMixerGroup = mixerGroup;
                    player.resourceSound.enabled = true;
                    player.resourceSound.Rules = rules;
                    player.resourceSound.PlayWhenLoaded = true;
                    player.resourceSound.Respawn();

                    if (player.resourceSound.HasReferencedResources == false)
                    {
                        player.resourceSound.Release();
                        player.resourceSound.enabled = false;
                        Debug.LogError("Failed to play audio with rules that did match any results.");

                        return false;
                    }
                    else
                    {
                        player.filteringRules = rules;
                    }


                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Plays a resource sound on an AudioSource with a sert play mode.
        /// </summary>
        ///
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="tags">
        /// The tags to use for playing the ResourceSound.
        /// </param>
        /// <param name="source">
        /// The AudioSource to play the ResourceSound on.
        /// </param>
        /// <param name="channel">
        /// The channel to play the sound in.
        /// </param>
        /// <param name="playMode">
        /// The AudioSourcePlayMode to use when playing the ResourceSound.
        /// </param>
        /// <returns>
        /// If ResourceSound has been played on the AudioSource. If false, the clip wasn't played, because the desired
        /// play mode couldn't be used.
        /// </returns>
        public bool PlayResourceSoundOnSource(string[] tags, AudioSource source, string channel,
            AudioSourcePlayMode playMode)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }

            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            var rules = ResourceFilterRules.CreateFromTags(tags);
            return PlayResourceSoundOnSource(rules, source, channel, playMode);
        }


        /// <summary>
        /// Stops playing a specific AudioSource.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        /// 
        /// <param name="audioSource">
        /// The AudioSource to stop playing.
        /// </param>
        /// <param name="fade">
        /// Fade-out time in seconds.
        /// </param>
        public void StopAudioSource(AudioSource audioSource, float fade = 0f)
        {
            if (audioSource == null)
            {
                throw new ArgumentNullException("audioSource");
            }

            // 0 is counted as zero, so below this we only fade.
            if (fade > 0f)
            {
                // An existing FadeAudio on the source is reused. Zero, negative and NaN fade
                // values all skip this branch and stop at once.
                FadeAudio fadeAudioComponent = audioSource.gameObject.GetComponent<FadeAudio>();

                if (fadeAudioComponent == null)
                {
                    fadeAudioComponent = audioSource.gameObject.AddComponent<FadeAudio>();
                }

                // The fade starts from the current volume, not from 1, so a source in the middle
                // of a fade-in ramps down from its present level.
                fadeAudioComponent.StartFade(audioSource.volume, 0f, fade, audioSource);
            }
            else
            {
                // Neither list is updated here. Update drops the entry once the source is idle.
                audioSource.Stop();
            }
        }


        /// <summary>
        /// Removes all stored AudioPlayer.
        /// </summary>
        ///
        /// <param name="fade">
        /// Fade-out time in seconds.
        /// </param>
        public void ClearAudioPlayers(float fade = 0f)
        {
            // audioPlayerList holds only AudioMaster-owned players, because CreateAudioPlayer with
            // a source and TransferOwnership both remove caller sources from it. Only owned
            // GameObjects reach DeletePlayer.
            for (int i = 0; i < audioPlayerList.Count; i++)
            {
                GameObject player = audioPlayerList[i].gameObject;

                FadeAudio fadeAudioComponent = player.GetComponent<FadeAudio>();

                if (fadeAudioComponent == null)
                {
                    fadeAudioComponent = player.AddComponent<FadeAudio>();
                }

                fadeAudioComponent.DeletePlayer(fade);
            }

            // for the ones currently playing that AudioMaster does not own, remove the ResourceSound it added
            for (int i = 0; i < currentlyPlayingAudio.Count; i++)
            {
                // Caller-owned entries keep their GameObject and AudioSource. Only the
                // ResourceSound component is destroyed, whether it was added here or was already
                // on the source.
                if (!currentlyPlayingAudio[i].isOwnedByAudioMaster)
                {
                    Destroy(currentlyPlayingAudio[i].resourceSound);
                }
            }

            // Both lists are emptied at once, even while pooled players may still be fading. From
            // here on they are neither tracked nor reused.
            audioPlayerList.Clear();
            currentlyPlayingAudio.Clear();
        }


        /// <summary>
        /// Sets the value of an exposed float in a channel.
        /// </summary>
        /// 
        /// <exception cref="ArgumentNullException">
        /// Thrown when one or more required arguments are null.
        /// </exception>
        ///
        /// <param name="channel">
        /// The channel to control.
        /// </param>
        /// <param name="parameter">
        /// The name of the exposed parameter.
        /// </param>
        /// <param name="value">
        /// The new value.
        /// </param>
        public void SetChannelParameterValue(string channel, string parameter, float value)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            var mixerGroup = FindChannel(channel);

            if (mixerGroup != null)
            {
                // Exposed parameters belong to the whole mixer, so the channel only selects which
                // mixer receives the value. SetFloat returns false when no exposed parameter has
                // that name.
                if (!mixerGroup.audioMixer.SetFloat(parameter, value))
                {
                    Debug.LogWarningFormat("AudioMaster: Couldn't change value of parameter: {0}", parameter);
                }
            }
            else
            {
                Debug.LogWarningFormat("AudioMaster: Channel not found: {0}", channel);
            }
        }


        /// <summary>
        /// Checks if a clip already is playing.
        /// </summary>
        ///
        /// <param name="clip">
        /// The AudioClip.
        /// </param>
        /// 
        /// <returns>
        /// true if it is already playing, false if not.
        /// </returns>
        bool IsClipPlaying(AudioClip clip)
        {
            for (int i = 0; i < currentlyPlayingAudio.Count; i++)
            {
                // Compares the assigned clip, not playback state. A finished source still matches
                // until Update removes its entry.
                if (currentlyPlayingAudio[i].audioSource.clip == clip)
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Checks if a resource sound already is playing with the same resource management rules.
        /// </summary>
        ///
        /// <param name="rules">
        /// The rules.
        /// </param>
        /// 
        /// <returns>
        /// true if it is already playing, false if not.
        /// </returns>
        bool IsResourceSoundPlaying(ResourceFilterRules rules)
        {
            for (int i = 0; i < currentlyPlayingAudio.Count; i++)
            {
                // Matching uses Equals on ResourceFilterRules. Unless that type overrides it, only
                // the same rules instance counts as a match.
                if (currentlyPlayingAudio[i].resourceSound.enabled &&
                    currentlyPlayingAudio[i].resourceSound.Rules.Equals(rules))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Checks if an AudioPlayer is ready for playing.
        /// </summary>
        ///
        /// <param name="player">
        /// The AudioPlayer.
        /// </param>
        /// 
        /// <returns>
        /// true if ready.
        /// </returns>
        bool IsPlayerFreeForPlaying(AudioPlayer player)
        {
            // if this audioplayer is connected to a fadeAudio component, 
            // dont return the player until the fade step is done.
            FadeAudio fadeAudio = player.audioSource.gameObject.GetComponent<FadeAudio>();

            // clips without rules will not register as "not done" if we don't do some magic here
            bool isDone = player.resourceSound.enabled == false || player.resourceSound.IsDone;

            // A disabled ResourceSound counts as done, so players used only for clips depend on
            // isPlaying and the fade state alone. The non-short-circuit & gives the same result as
            // &&.
            if (fadeAudio != null)
            {
                return !player.audioSource.isPlaying & isDone & fadeAudio.Started == false;
            }
            else
            {
                return !player.audioSource.isPlaying & isDone;
            }
        }


        /// <summary>
        /// Finds an AudioPlayer that is ready to play, or creates one.
        /// </summary>
        /// 
        /// <returns>
        /// An AudioPlayer that's ready to play, or null if no AudioPlayers exist and no new can be created.
        /// </returns>
        AudioPlayer GetAudioPlayer()
        {
            // if we don't find a free player in the list, we should create one and return it
            int index = -1;
            AudioPlayer audioPlayer;

            // The list is scanned in insertion order and the first free player is taken.
            if (audioPlayerList.Count > 0)
            {
                for (int i = 0; i < audioPlayerList.Count; i++)
                {
                    if (IsPlayerFreeForPlaying(audioPlayerList[i]))
                    {
                        index = i;
                        break;
                    }
                }
            }

            // we need a new audio player to use
            if (index == -1)
            {
                // With no free player, a new owned one is created and pooled. The pool grows to
                // the peak number of sounds playing at once and shrinks only through
                // ClearAudioPlayers.
                audioPlayer = CreateAudioPlayer();
                audioPlayerList.Add(audioPlayer);
            }
            else
            {
                audioPlayer = audioPlayerList[index];

                // check if there was anything hooked up to the resource behaviour earlier
                if (audioPlayer.resourceSound.enabled)
                {
                    // The player's last use was a resource sound. That sound is released before
                    // reuse and its old entry is dropped from the playing list.
                    OnAudioFinishedPlaying(audioPlayer);
                    currentlyPlayingAudio.Remove(audioPlayer);
                }
            }

            return audioPlayer;
        }


        /// <summary>
        /// Method for creating new AudioPlayers. If no AudioSource is passed, one will be created.
        /// </summary>
        ///
        /// <param name="source">
        /// The source attached to the AudioPlayer (can be left blank).
        /// </param>
        /// 
        /// <returns>
        /// An AudioPlayer object.
        /// </returns>
        AudioPlayer CreateAudioPlayer(AudioSource source = null)
        {
            AudioPlayer audioPlayer = new AudioPlayer();
            audioPlayer.queuedAudio = new Queue<QueuedAudio>();

            if (source == null)
            {
                audioPlayer.gameObject = new GameObject("_audioplayer");
                // Pooled players are children of this object, so destroying the AudioMaster's
                // GameObject destroys them too.
                audioPlayer.gameObject.transform.SetParent(transform);
                audioPlayer.audioSource = audioPlayer.gameObject.AddComponent<AudioSource>();
                audioPlayer.isOwnedByAudioMaster = true;
            }
            else
            {
                audioPlayer.gameObject = source.gameObject;
                audioPlayer.audioSource = source;
                audioPlayer.isOwnedByAudioMaster = false;

                // A caller-supplied source must not stay in the pool, or GetAudioPlayer could hand
                // it to unrelated sounds.
                audioPlayerList.RemoveAll(p => p.audioSource == source);
                // An existing ResourceSound on the source is reused rather than a second one being
                // added.
                audioPlayer.resourceSound = source.GetComponent<ResourceSound>();
            }

            if (audioPlayer.resourceSound == null)
            {
                audioPlayer.resourceSound = audioPlayer.gameObject.AddComponent<ResourceSound>();
            }
            // The component stays disabled until a resource sound is played, so
            // IsPlayerFreeForPlaying treats it as done.
            audioPlayer.resourceSound.enabled = false;

            audioPlayer.filteringRules = null;

            return audioPlayer;
        }


        /// <summary>
        /// Transfers ownership of a playing AudioPlayer over to the one who plays on its AudioSource: AudioMaster no
        /// longer owns it, and no longer hands it out or deletes it.
        /// </summary>
        ///
        /// <param name="audioPlayer">
        /// The AudioPlayer, as found in the list of currently playing audio.
        /// </param>
        void TransferOwnership(AudioPlayer audioPlayer)
        {
            // Precondition: the player is already in currentlyPlayingAudio. Otherwise FindIndex
            // returns -1 and the indexer throws. The write-back is needed because AudioPlayer is a
            // struct and this parameter is a copy.
            audioPlayer.isOwnedByAudioMaster = false;
            currentlyPlayingAudio[currentlyPlayingAudio.FindIndex(p => p.audioSource == audioPlayer.audioSource)] = audioPlayer;
            // Dropping the source from the pool means GetAudioPlayer will not reuse it and
            // ClearAudioPlayers will not delete its GameObject.
            audioPlayerList.RemoveAll(p => p.audioSource == audioPlayer.audioSource);
        }


        /// <summary>
        /// Starts the fading on the audio source.
        /// </summary>
        ///
        /// <param name="audioSource">
        /// The AudioSource.
        /// </param>
        /// <param name="fade">
        /// The fade time in seconds. Zero means immediately.
        /// </param>
        void StartFadeIn(AudioSource audioSource, float fade)
        {
            if (fade > 0f)
            {
                // The source starts silent and FadeAudio raises it from 0 to 1 over fade seconds.
                audioSource.volume = 0f;

                audioSource.gameObject.AddComponent<FadeAudio>()
                    .StartFade(0f, 1f, fade, audioSource);
            }
            else
            {
                // A fade of 0 or less, or NaN, plays at full volume immediately.
                audioSource.volume = 1f;
            }
        }


        /// <summary>
        /// Called (internally) when playing an AudioSource has finished.
        /// </summary>
        /// 
        /// <param name="audioPlayer">
        /// The AudioPlayer attached to the AudioSource that has finished playing.
        /// </param>
        void OnAudioFinishedPlaying(AudioPlayer audioPlayer)
        {
            // resourceSound is a component reference, so Release and disable act on the real
            // component even though audioPlayer is a copy.
            audioPlayer.resourceSound.Release();
            audioPlayer.resourceSound.enabled = false;
            audioPlayer.filteringRules = null;
        }


        /// <summary>
        /// Sets the static instance of AudioMaster to this object (AudioMaster), or if a different one exists, destroys
        /// this component.
        /// </summary>
        void Awake()
        {
            // DontDestroyOnLoad runs before the singleton test, so it also applies to a duplicate
            // just before that duplicate is destroyed.
            if (doNotDestroy)
            {
                DontDestroyOnLoad(gameObject);
            }

            if (audioMasterSingleton == null)
            {
                audioMasterSingleton = this;
                // Only the instance that becomes the singleton fetches the communicator, so only
                // that instance later destroys it.
                communicator = AudioCommunicator.GetAudioCommunicator();
            }
            else
            {
                // Destroys the duplicate's whole GameObject, including any other components on it.
                Destroy(gameObject);
            }
        }


        /// <summary>
        /// Deletes the AudioCommunicator.
        /// </summary>
        void OnDestroy()
        {
            // Only the registered instance clears the static and removes the communicator, so
            // destroying a duplicate leaves the live instance intact.
            if (audioMasterSingleton == this)
            {
                if (communicator != null)
                {
                    Destroy(communicator.gameObject);
                }

                audioMasterSingleton = null;
            }
        }


        /// <summary>
        /// Each frame, entries whose source is idle are released. Each one then either starts its
        /// next queued sound or leaves the playing list.
        /// </summary>
        void Update()
        {
            // handle queued sounds
            for (int i = 0; i < currentlyPlayingAudio.Count; i++)
            {
                // if an audio player has been destroyed from the outside
                if (currentlyPlayingAudio[i].audioSource == null ||
                    currentlyPlayingAudio[i].resourceSound == null)
                {
                    // Unity's == null is true for destroyed components. RemoveAt followed by i--
                    // keeps the element that shifts into this slot from being skipped.
                    currentlyPlayingAudio.RemoveAt(i);
                    i--;
                    continue;
                }

                if (IsPlayerFreeForPlaying(currentlyPlayingAudio[i]))
                {
                    // The finished sound is released first, so a queued resource sound starts from
                    // a disabled, released ResourceSound.
                    OnAudioFinishedPlaying(currentlyPlayingAudio[i]);
                    // player is a copy, but its queue is the same object as the list entry's
                    // queue, so Dequeue affects the stored entry.
                    var player = currentlyPlayingAudio[i];

                    if (player.queuedAudio.Count > 0)
                    {
                        var queuedAudio = player.queuedAudio.Dequeue();

                        // The clip path takes precedence. A queued item with neither clip nor
                        // rules is dequeued and nothing plays.
                        if (queuedAudio.clip != null)
                        {
                            player.audioSource.clip = queuedAudio.clip;
                            player.audioSource.outputAudioMixerGroup = queuedAudio.mixerGroup;
                            player.audioSource.Play();
                        }
                        else if (queuedAudio.rules != null)
                        {
                            player.audioSource.outputAudioMixerGroup = queuedAudio.mixerGroup;
                            player.resourceSound.enabled = true;
                            player.resourceSound.Rules = queuedAudio.rules;
                            player.resourceSound.PlayWhenLoaded = true;
                            player.resourceSound.Respawn();

                            if (!player.resourceSound.HasReferencedResources)
                            {
                                player.resourceSound.Release();
                                player.resourceSound.enabled = false;
                                Debug.LogError("Failed to play audio with rules that did match any results.");

                                // A queued resource sound that matches nothing ends tracking for
                                // this source. Any sounds still queued behind it go with the
                                // removed entry.
                                currentlyPlayingAudio.RemoveAt(i);

                                if (!player.isOwnedByAudioMaster)
                                {
                                    Destroy(player.resourceSound);
                                }
                            }

                            player.filteringRules = queuedAudio.rules;
                        }
                    }
                    else
                    {
                        // Nothing is queued, so tracking ends. Pooled players stay in
                        // audioPlayerList for reuse, while caller-owned sources lose their
                        // ResourceSound component.
                        currentlyPlayingAudio.RemoveAt(i);

                        if (!player.isOwnedByAudioMaster)
                        {
                            Destroy(player.resourceSound);
                        }
                    }
                    // The index steps back in every branch. After a removal the shifted element is
                    // visited, and an entry that just started its next sound is tested again in
                    // this pass.
                    i--;
                }
            }
        }
    }
}
