/*
 * Bridges a communicator channel to the audio system. It listens on a named channel, decodes
 * numeric messages whose arguments arrive as an untyped object array, and turns them into calls on
 * the object returned by AudioMaster.GetAudioMaster(). A single hidden instance is created on
 * demand; enabling it registers a communicator user and starts listening, and disabling undoes
 * both. When one of the three play handlers gets an audio source back, it broadcasts that source
 * on the same channel, paired with the original sender, while stop and clear messages produce no
 * reply.
 */
using UnityEngine;
using CalmCentral;
using ResourceManager;
using ResourceManager.Rules;

namespace Audio
{
    ///////////////////////////////////////////////////////////////////////////////
    //
    // AudioCommunicator
    // 
    // A component that receives messages from the communicator and forwards them
    // to the AudioMaster class.
    //
    // When a PlayAudioClip, PlayResourceSoundWithTags or PlayResourceSoundWithRules
    // message is received by the AudioCommunicator, a ReturnAudioSource message
    // holding the sender of the request and the resulting audio source is broadcast
    // once the audio request has been fulfilled.
    //
    ///////////////////////////////////////////////////////////////////////////////

    internal class AudioCommunicator : MonoBehaviour, IComChannelListener
    {
        /// <summary>
        /// Holds the lazily created instance and is cleared in OnDestroy, so the next
        /// GetAudioCommunicator call builds a fresh one.
        /// </summary>
        private static AudioCommunicator AudioCommunicatorSingleton;
        private const string CommunicationUser = "Audio";
        private const string AudioMasterChannelName = "AudioMaster";
        /// <summary>
        /// Message IDs travel as plain ints taken from declaration order (PlayAudioClip is 0,
        /// PlayResourceSoundWithRules is 5), so inserting or reordering members changes the numbers
        /// other senders must pass. ReturnAudioSource is only ever broadcast by this class.
        /// </summary>
        private enum MessageType : int
        {
            PlayAudioClip,
            ReturnAudioSource,
            StopAudioSource,
            ClearAudioPlayers,
            PlayResourceSoundWithTags,
            PlayResourceSoundWithRules
        }
        
        /// <summary>
        /// Both are obtained in OnEnable and released in OnDisable, and each play handler's reply
        /// goes out through comChannel with comUser as sender.
        /// </summary>
        private ComUser comUser = null;
        private ComChannel comChannel = null;


        /// <summary>
        /// Creates the hidden GameObject only when none exists. Unity runs OnEnable during
        /// AddComponent on an active object, so the returned instance has already tried to register
        /// and listen.
        /// </summary>
        public static AudioCommunicator GetAudioCommunicator()
        {
            if (AudioCommunicatorSingleton == null)
            {
                GameObject singletonObj = new GameObject("_AudioCommunicator");
                singletonObj.hideFlags = HideFlags.HideAndDontSave;
                AudioCommunicatorSingleton = singletonObj.AddComponent<AudioCommunicator>();
            }
            return AudioCommunicatorSingleton;
        }

        /// <summary>
        /// Dispatches on the numeric ID. IDs outside the handled set, including ReturnAudioSource,
        /// fall through with no effect and nothing logged.
        /// </summary>
        void IComChannelListener.OnComMessageReceived(ComChannel channel, ComUser sender, int messageID, object[] args)
        {
            if (messageID == (int)MessageType.PlayAudioClip)
            {
                HandlePlayAudioClipMessage(sender, args);
            }
            else if (messageID == (int)MessageType.StopAudioSource)
            {
                HandleStopAudioSourceMessage(args);
            }
            else if (messageID == (int)MessageType.ClearAudioPlayers)
            {
                HandleClearAudioPlayersMessage(args);
            }
            else if (messageID == (int)MessageType.PlayResourceSoundWithTags)
            {
                HandlePlayResourceSoundWithTagsMessage(sender, args);
            }
            else if (messageID == (int)MessageType.PlayResourceSoundWithRules)
            {
                HandlePlayResourceSoundWithRulesMessage(sender, args);
            }
        }

        void IComChannelListener.OnComMessageReceived(ComChannel channel, ComUser sender, string messageName, object[] args)
        {
            // We do not react to named messages.
        }

        /// <summary>
        /// Each reference is acquired only if it is missing, and listening starts only when both
        /// were obtained. If registration yields null, the component stays deaf until it is
        /// disabled and enabled again. Because OnDisable nulls both fields, every re-enable
        /// registers a new user.
        /// </summary>
        private void OnEnable()
        {
            if (comUser == null)
            {
                comUser = Communicator.RegisterUser(CommunicationUser, this);
            }
            if (comChannel == null)
            {
                comChannel = Communicator.FindOrCreateChannel(AudioMasterChannelName);
            }
            if (comUser != null && comChannel != null)
            {
                Communicator.ListenToChannel(comUser, comChannel);
            }
        }

        /// <summary>
        /// Stops listening before unregistering the user, then nulls both fields so the next
        /// OnEnable starts from scratch.
        /// </summary>
        private void OnDisable()
        {
            if (comChannel != null)
            {
                Communicator.UnlistenToChannel(comUser, comChannel);
                comChannel = null;
            }
            if (comUser != null)
            {
                Communicator.UnregisterUser(comUser);
                comUser = null;
            }
        }

        /// <summary>
        /// Clears the static only when it points at this instance, so destroying some other
        /// AudioCommunicator leaves the live singleton in place.
        /// </summary>
        private void OnDestroy()
        {
            if (AudioCommunicatorSingleton == this)
            {
                AudioCommunicatorSingleton = null;
            }
        }


        /// <summary>
        /// Expected arguments are [0] an AudioClip and [1] a non-empty channel name string,
        /// followed by optional [2] isMusic bool, [3] fade-in seconds as float and [4] loop bool.
        /// When no AudioMaster is available the method returns silently, without logging.
        /// </summary>
        private void HandlePlayAudioClipMessage(ComUser sender, object[] args)
        {
            AudioMaster audioMaster = AudioMaster.GetAudioMaster();
            if (audioMaster == null) { return; }

            if (args != null && args.Length >= 2)
            {
                AudioClip clip = args[0] as AudioClip;
                string channel = args[1] as string;
                // Each optional value is read with as, so a missing slot, a null and a wrong boxed
                // type all become null. A fade of 2.0 boxed as double, or isMusic passed as the
                // int 1, is treated as absent.
                bool? isMusic = args.Length >= 3 ? args[2] as bool? : null;
                float? fadeInDuration = args.Length >= 4 ? args[3] as float? : null;
                bool? loop = args.Length >= 5 ? args[4] as bool? : null;
                if (clip != null && !string.IsNullOrEmpty(channel))
                {
                    AudioSource source = null;
                    // Optional values only count in order: loop is used only when fade-in and
                    // isMusic both parsed, and fade-in only when isMusic parsed. For example,
                    // {clip, "Music", null, 2f, true} has a null isMusic, so the clip plays with
                    // loop false, fade 0 and isMusic false, and the given fade and loop are
                    // discarded.
                    if (isMusic != null)
                    {
                        if (fadeInDuration != null)
                        {
                            if (loop != null)
                            {
                                source = audioMaster.PlayAudioClip(clip, channel, loop.Value, fadeInDuration.Value, isMusic.Value);
                            }
                            else
                            {
                                source = audioMaster.PlayAudioClip(clip, channel, false, fadeInDuration.Value, isMusic.Value);
                            }
                        }
                        else
                        {
                            source = audioMaster.PlayAudioClip(clip, channel, false, 0f, isMusic.Value);
                        }
                    }
                    else
                    {
                        source = audioMaster.PlayAudioClip(clip, channel, false, 0f, false);
                    }

                    // The reply pairs the requesting sender with the source, so listeners can pick
                    // out the answer to their own request. When playback returns null no reply is
                    // sent, so requesters cannot count on receiving one.
                    if (source != null)
                    {
                        comChannel.Broadcast(comUser, (int)MessageType.ReturnAudioSource, new object[] { sender, source });
                    }
                }
                else
                {
                    Debug.LogError("Failed to parse PlayAudioClip message, AudioClip or channel was null, empty or wrong type.");
                }
            }
            else
            {
                Debug.LogError("Failed to parse PlayAudioClip message, not enough parameters.");
            }
        }

        /// <summary>
        /// Expected arguments are [0] an AudioSource and an optional [1] fade-out in seconds. The
        /// fade must be a boxed float; any other type counts as missing.
        /// </summary>
        private void HandleStopAudioSourceMessage(object[] args)
        {
            AudioMaster audioMaster = AudioMaster.GetAudioMaster();
            if (audioMaster == null) { return; }

            if (args != null && args.Length >= 1)
            {
                AudioSource source = args[0] as AudioSource;
                float? fadeOutDuration = args.Length >= 2 ? args[1] as float? : null;
                if (source != null)
                {
                    if (fadeOutDuration != null)
                    {
                        audioMaster.StopAudioSource(source, fadeOutDuration.Value);
                    }
                    else
                    {
                        audioMaster.StopAudioSource(source, 0f); // Stop instantly.
                    }
                }
                else
                {
                    Debug.LogError("Failed to parse StopAudioSource message, AudioSource was null or wrong type.");
                }
            }
            else
            {
                Debug.LogError("Failed to parse StopAudioSource message, not enough parameters.");
            }
        }

        /// <summary>
        /// Reads an optional fade-out float from [0]. A missing array, an empty array or any
        /// non-float value, such as the int 1, results in a clear with 0.
        /// </summary>
        private void HandleClearAudioPlayersMessage(object[] args)
        {
            AudioMaster audioMaster = AudioMaster.GetAudioMaster();
            if (audioMaster == null) { return; }

            if (args != null && args.Length >= 1 && args[0] is float)
            {
                audioMaster.ClearAudioPlayers((float)args[0]);
            }
            else // No args - use default fade out.
            {
                audioMaster.ClearAudioPlayers(0f);
            }
        }

        /// <summary>
        /// Uses the same layout and fallbacks as HandlePlayAudioClipMessage, except that [0] must
        /// be a string array of tags. An empty array passes the null check and is handed on as is.
        /// </summary>
        private void HandlePlayResourceSoundWithTagsMessage(ComUser sender, object[] args)
        {
            AudioMaster audioMaster = AudioMaster.GetAudioMaster();
            if (audioMaster == null) { return; }

            if (args != null && args.Length >= 2)
            {
                string[] tags = args[0] as string[];
                string channel = args[1] as string;
                bool? isMusic = args.Length >= 3 ? args[2] as bool? : null;
                float? fadeInDuration = args.Length >= 4 ? args[3] as float? : null;
                bool? loop = args.Length >= 5 ? args[4] as bool? : null;
                if (tags != null && !string.IsNullOrEmpty(channel))
                {
                    AudioSource source = null;
                    if (isMusic != null)
                    {
                        if (fadeInDuration != null)
                        {
                            if (loop != null)
                            {
                                source = audioMaster.PlayResourceSound(tags, channel, loop.Value, fadeInDuration.Value, isMusic.Value);
                            }
                            else
                            {
                                source = audioMaster.PlayResourceSound(tags, channel, false, fadeInDuration.Value, isMusic.Value);
                            }
                        }
                        else
                        {
                            source = audioMaster.PlayResourceSound(tags, channel, false, 0f, isMusic.Value);
                        }
                    }
                    else
                    {
                        source = audioMaster.PlayResourceSound(tags, channel, false, 0f, false);
                    }

                    if (source != null)
                    {
                        comChannel.Broadcast(comUser, (int)MessageType.ReturnAudioSource, new object[] { sender, source });
                    }
                }
                else
                {
                    Debug.LogError("Failed to parse PlayResourceSoundWithTags message, tags or channel was null, empty or wrong type.");
                }
            }
            else
            {
                Debug.LogError("Failed to parse PlayResourceSoundWithTags message, not enough parameters.");
            }
        }
        /// <summary>
        /// Uses the same layout and fallbacks again, with [0] a ResourceFilterRules instance. The
        /// reply has the same form as the other play messages, so a ReturnAudioSource does not
        /// reveal which request type produced the source.
        /// </summary>
        private void HandlePlayResourceSoundWithRulesMessage(ComUser sender, object[] args)
        {
            AudioMaster audioMaster = AudioMaster.GetAudioMaster();
            if (audioMaster == null) { return; }

            if (args != null && args.Length >= 2)
            {
                ResourceFilterRules rules = args[0] as ResourceFilterRules;
                string channel = args[1] as string;
                bool? isMusic = args.Length >= 3 ? args[2] as bool? : null;
                float? fadeInDuration = args.Length >= 4 ? args[3] as float? : null;
                bool? loop = args.Length >= 5 ? args[4] as bool? : null;
                if (rules != null && !string.IsNullOrEmpty(channel))
                {
                    AudioSource source = null;
                    if (isMusic != null)
                    {
                        if (fadeInDuration != null)
                        {
                            if (loop != null)
                            {
                                source = audioMaster.PlayResourceSound(rules, channel, loop.Value, fadeInDuration.Value, isMusic.Value);
                            }
                            else
                            {
                                source = audioMaster.PlayResourceSound(rules, channel, false, fadeInDuration.Value, isMusic.Value);
                            }
                        }
                        else
                        {
                            source = audioMaster.PlayResourceSound(rules, channel, false, 0f, isMusic.Value);
                        }
                    }
                    else
                    {
                        source = audioMaster.PlayResourceSound(rules, channel, false, 0f, false);
                    }

                    if (source != null)
                    {
                        comChannel.Broadcast(comUser, (int)MessageType.ReturnAudioSource, new object[] { sender, source });
                    }
                }
                else
                {
                    Debug.LogError("Failed to parse PlayResourceSoundWithRules message, rules or channel was null, empty or wrong type.");
                }
            }
            else
            {
                Debug.LogError("Failed to parse PlayResourceSoundWithRules message, not enough parameters.");
            }
        }
    }
}
