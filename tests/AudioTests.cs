/*
 * Exercises the audio layer end to end: an AudioMaster with pooled players and mixer channels,
 * playback on a caller's own AudioSource in each of three play modes, resource sounds found by
 * tags or rules in a temporary resource database, the AudioMaster message channel, button sounds
 * and the music player's playlists. Each test builds a Scene, which owns the Host, the mixer and
 * the AudioMaster and removes its temporary folder on Dispose. Time moves only through
 * Host.Frames; Until's bound of 300 frames for five seconds means 60 frames a second, so 15 frames
 * is a quarter second, and the fade and clip-length checks below are timed from that. Private
 * fields are set through Host.Set while their object is inactive, before its components first run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Audio;
using CalmCentral;
using ResourceManager;
using ResourceManager.Cloud;
using ResourceManager.Components;
using ResourceManager.Databases;
using ResourceManager.Rules;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Xunit;
using PlayMode = Audio.AudioMaster.AudioSourcePlayMode;

namespace Tests
{
    /// <summary>Audio (001): AudioMaster and its players, the audio message bus, button sounds, resource clips and music.</summary>
    public class AudioTests
    {
        /// <summary>The scene's audio: an AudioMaster whose mixer has Master, Music and SFX, and optionally sounds in the resource manager.</summary>
        private sealed class Scene : IDisposable
        {
            /// <summary>
            /// Disposed first in Dispose; the log that tests search for error and warning lines is
            /// read from this Host.
            /// </summary>
            public readonly Host Host = new Host();
            /// <summary>
            /// Three groups, Master with Music and SFX beneath it, are the only channels the tests
            /// may use; Voice is asked for on purpose to reach the not-found paths. MusicVolume is
            /// the name the channel-parameter test reads back through GetFloat.
            /// </summary>
            public readonly AudioMixer Mixer = new AudioMixer("Mixer", new[] { "Master", "Master/Music", "Master/SFX" }, "MusicVolume");
            public readonly AudioMaster Master;
            /// <summary>
            /// Set only when Sounds runs; Dispose deletes the folder only when it is not null.
            /// </summary>
            private string root;

            /// <summary>
            /// Pass true for tests that play resource sounds by tags or rules; the database must be
            /// written before the AudioMaster becomes active.
            /// </summary>
            public Scene(bool sounds = false)
            {
                if (sounds) Sounds();
                GameObject go = new GameObject("AudioMaster");
                // The object stays inactive while the mixer field is set, so the AudioMaster is
                // first enabled with its mixer already in place.
                go.SetActive(false);
                Master = go.AddComponent<AudioMaster>();
                Host.Set(Master, "mixer", Mixer);
                go.SetActive(true);
            }

            /// <summary>A bundle "sounds" holding Sounds/Click and Sounds/Horn (one second each), tagged click and horn, and the database's start.</summary>
            private void Sounds()
            {
                // A fresh folder under the temp path per Scene, named by a new Guid, keeps tests
                // that run one after another from reading each other's bundles.
                root = Path.Combine(Path.GetTempPath(), "audio-" + Guid.NewGuid().ToString("N"));
                string streaming = Path.Combine(root, "StreamingAssets");
                Directory.CreateDirectory(Path.Combine(streaming, "LocalBundles"));
                // The engine paths are pointed at the new folder before the database starts, since
                // the start reads its files from them.
                EngineHost.StreamingAssetsPath = streaming;
                EngineHost.PersistentDataPath = Path.Combine(root, "Persistent");
                // Forces the runtime's own one-time run of the static constructor now, before the
                // files exist, so the explicit call further down is a second, deliberate run and
                // not the first.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ResourceDatabase).TypeHandle);
                // Shared static state is reset before the database starts again.
                GlobalParameters.Clear();
                ResourceCloud.UpdateCloudConfiguration(null);
                // The bundle file lists its asset file names, one per line; they match the
                // FileName values lower-cased in the database info below.
                File.WriteAllLines(Path.Combine(streaming, "LocalBundles", "sounds"), new[] { "assets/click.asset", "assets/horn.asset" });
                // Two resources, Sounds/Click and Sounds/Horn, each an AudioClip tagged with its
                // lower-cased name, so Tags("click") or the array { "click" } finds exactly one of
                // them.
                ResourceDatabaseInfo info = new ResourceDatabaseInfo
                {
                    Bundles = new[] { new ResourceDatabaseInfo.BundleInfo { ID = "sounds", Resources = new[] { "Click", "Horn" }.Select(n =>
                        new ResourceDatabaseInfo.ResourceInfo { Path = "Sounds/" + n, FileName = n.ToLower() + ".asset", Type = "UnityEngine.AudioClip", Tags = new[] { n.ToLower() } }).ToArray() } }
                };
                // The database file is JSON inside a compression stream at maximum level; both
                // usings close in order so the deflater flushes before the file closes.
                using (FileStream file = File.Create(Path.Combine(streaming, ResourceDatabase.ResourceDatabaseFileName)))
                using (Stream deflater = Compression.CreateCompressionStream(file, CompressionLevel.Maximum))
                    Json.Serialize(info, deflater, true);
                // skipVisibility set to true and the ResourceDatabase module as owner let the
                // emitted method call the type's initializer directly.
                System.Reflection.Emit.DynamicMethod start = new System.Reflection.Emit.DynamicMethod("start", null, Type.EmptyTypes, typeof(ResourceDatabase).Module, true);
                System.Reflection.Emit.ILGenerator il = start.GetILGenerator();
                il.Emit(System.Reflection.Emit.OpCodes.Call, typeof(ResourceDatabase).TypeInitializer);
                il.Emit(System.Reflection.Emit.OpCodes.Ret);
                // Running the static constructor again makes the database start over and load the
                // bundle and database file just written.
                start.Invoke(null, null);
            }

            /// <summary>The clips that the AudioMaster's own players play, with their channel.</summary>
            public string[] Playing()
            {
                // Sorted so that assertions compare a fixed order whatever the order of the
                // AudioMaster's children; each entry reads clip name, an at sign and the mixer
                // group, as in shot@SFX.
                return Master.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying)
                    .Select(s => s.clip.name + "@" + s.outputAudioMixerGroup.name).OrderBy(s => s).ToArray();
            }

            /// <summary>
            /// The temp folder is deleted recursively after the Host is disposed; Scenes built
            /// without sounds have no folder to delete.
            /// </summary>
            public void Dispose()
            {
                Host.Dispose();
                if (root != null) Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Records every numbered message with its sender and arguments in arrival order; messages
        /// sent by name are ignored.
        /// </summary>
        private sealed class Listener : IComChannelListener
        {
            public readonly List<(ComUser sender, int id, object[] args)> Got = new List<(ComUser, int, object[])>();
            /// <summary>
            /// Both the requests it broadcast itself and the AudioMaster's answers land here, which
            /// is why the answer lambda reads from the end of the list.
            /// </summary>
            public void OnComMessageReceived(ComChannel channel, ComUser sender, int messageID, object[] args) { Got.Add((sender, messageID, args)); }
            public void OnComMessageReceived(ComChannel channel, ComUser sender, string messageName, object[] args) { }
        }

        /// <summary>
        /// Samples are seconds times 1000 at 1000 Hz, mono, not streamed, so the clip lasts the
        /// given seconds: 0.5f gives 500 samples, half a second. The int cast truncates any
        /// fraction of a millisecond.
        /// </summary>
        private static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
        }

        /// <summary>
        /// Builds filter rules from tags, for the calls that take rules rather than a tag array.
        /// </summary>
        private static ResourceFilterRules Tags(params string[] tags) { return ResourceFilterRules.CreateFromTags(tags); }

        /// <summary>
        /// A sound set up as the inspector would: with a clip it is an asset and plays that clip;
        /// with a null clip it goes by its rules, and with neither it counts as null.
        /// </summary>
        private static AudioResourceClip Sound(AudioClip clip, ResourceFilterRules rules = null)
        {
            AudioResourceClip sound = new AudioResourceClip();
            Host.Set(sound, "audioClip", clip);
            Host.Set(sound, "filterRules", rules);
            Host.Set(sound, "isAsset", clip != null);
            return sound;
        }

        /// <summary>Frames until the condition holds (at most five seconds).</summary>
        private static void Until(Func<bool> condition)
        {
            // The condition is checked before each frame; after 300 frames the loop stops and the
            // final assertion fails the test instead of waiting forever.
            for (int i = 0; i < 300 && !condition(); i++) Host.Frames(1);
            Assert.True(condition());
        }

        [Fact]
        public void AudioMasterPlaysClipsOnPooledPlayersWithFadeInExclusivityAndChannelErrors()
        {
            using (Scene scene = new Scene())
            {
                AudioClip shot = Clip("shot", 0.5f), theme = Clip("theme", 3f);
                // No fade and no loop: the half-second shot starts at full volume on a new pooled
                // player.
                AudioSource first = scene.Master.PlayAudioClip(shot, "SFX");
                // A looping theme with a 0.5 s fade, 30 frames, on a second pooled player because
                // the first is busy.
                AudioSource second = scene.Master.PlayAudioClip(theme, "Music", true, 0.5f);
                Assert.Equal("_audioplayer", first.name);
                Assert.Same(scene.Master.transform, first.transform.parent);
                Assert.NotSame(first, second);
                Assert.Equal(new[] { "shot@SFX", "theme@Music" }, scene.Playing());

                // The fade-in starts silent and ends at full volume.
                Assert.Equal(0f, second.volume);
                // 15 of the 30 fade frames have passed, so the volume is about halfway, 0.5.
                Host.Frames(15);
                Assert.InRange(second.volume, 0.45f, 0.55f);
                // 35 frames in all exceed the 30-frame fade: the volume is full and the FadeAudio
                // component that ran the fade is gone.
                Host.Frames(20);
                Assert.Equal(1f, second.volume);
                Assert.Null(second.GetComponent<FadeAudio>());

                // A clip that plays is not played again exclusively; a free player is reused.
                Assert.Null(scene.Master.PlayAudioClip(theme, "Music", false, 0f, true));
                // The shot lasted 30 frames and 35 have passed, so its player is free.
                Assert.False(first.isPlaying);
                // The free player is handed out again rather than a third one made, leaving two
                // children.
                Assert.Same(first, scene.Master.PlayAudioClip(theme, "SFX"));
                Assert.Equal(2, scene.Master.transform.childCount);

                // Voice is not a group of the mixer, so the call returns null and logs the error
                // below.
                Assert.Null(scene.Master.PlayAudioClip(shot, "Voice"));
                Assert.Contains("Error: Failed to play audio on channel Voice, an AudioMixerGroup with the given channel could not be found on Audio Master's AudioMixer.", scene.Host.Log);
            }
        }

        [Fact]
        public void ACallersSourceIsOverriddenQueuedOrLeftBusyAndLetGoWhenDone()
        {
            using (Scene scene = new Scene())
            {
                AudioClip a = Clip("a", 0.5f), b = Clip("b", 0.5f), c = Clip("c", 0.5f), d = Clip("d", 0.5f);
                AudioSource source = new GameObject("npc").AddComponent<AudioSource>();
                // Queue on an idle source plays a at once; b and c wait behind it.
                Assert.True(scene.Master.PlayAudioClipOnSource(a, source, "SFX", PlayMode.Queue));
                Assert.True(scene.Master.PlayAudioClipOnSource(b, source, "SFX", PlayMode.Queue));
                Assert.True(scene.Master.PlayAudioClipOnSource(c, source, "Music", PlayMode.Queue));
                // DiscardIfBusy gives up while a is playing and returns false, leaving a on the
                // source.
                Assert.False(scene.Master.PlayAudioClipOnSource(d, source, "SFX", PlayMode.DiscardIfBusy));
                Assert.Same(a, source.clip);

                // Each queued clip plays in turn as the one before it ends.
                Until(() => source.clip == b);
                Assert.True(source.isPlaying);
                // c was queued on Music, so the source's group changes with the clip it plays.
                Until(() => source.clip == c);
                Assert.Equal("Music", source.outputAudioMixerGroup.name);

                // Override plays at once and drops the queue; when it ends the AudioMaster lets the source go.
                Assert.True(scene.Master.PlayAudioClipOnSource(a, source, "SFX", PlayMode.Queue));
                // Override replaces the queued a with d at once; a never plays afterwards.
                Assert.True(scene.Master.PlayAudioClipOnSource(d, source, "SFX", PlayMode.Override));
                Assert.Same(d, source.clip);
                Assert.NotNull(source.GetComponent<ResourceSound>());
                // 40 frames, about 0.67 s, outlast d's half second: d stays the source's clip but
                // has stopped, and the ResourceSound the AudioMaster added is removed.
                Host.Frames(40);
                Assert.Same(d, source.clip);
                Assert.False(source.isPlaying);
                Assert.Null(source.GetComponent<ResourceSound>());
                // With the source idle and let go, DiscardIfBusy plays b at once.
                Assert.True(scene.Master.PlayAudioClipOnSource(b, source, "SFX", PlayMode.DiscardIfBusy));
                Assert.True(source.isPlaying);
                // Every clip so far played on the caller's source, so the AudioMaster made no
                // pooled players.
                Assert.Equal(0, scene.Master.transform.childCount);

                // A player the AudioMaster handed out is the caller's once played on, busy or done: it is not deleted with the AudioMaster's own.
                AudioSource busy = scene.Master.PlayAudioClip(a, "SFX"), done = scene.Master.PlayAudioClip(b, "SFX");
                // busy is overridden while still playing its clip; done is overridden after 40
                // frames, when its half-second clip has ended.
                Assert.True(scene.Master.PlayAudioClipOnSource(c, busy, "SFX", PlayMode.Override));
                Host.Frames(40);
                Assert.True(scene.Master.PlayAudioClipOnSource(d, done, "SFX", PlayMode.Override));
                scene.Master.ClearAudioPlayers();
                Host.Frames(2);
                // Unity's == on destroyed objects makes this a check that neither player was
                // deleted by ClearAudioPlayers.
                Assert.True(busy != null && done != null);
            }
        }

        [Fact]
        public void ResourceSoundsPlayByTagsOrRulesAndCountAsPlayingWhileTheyPlay()
        {
            using (Scene scene = new Scene(true))
            {
                // A tag array plays the Click resource, the only one tagged click.
                Assert.NotNull(scene.Master.PlayResourceSound(new[] { "click" }, "SFX"));
                // The click counts as playing from the call above, before any frame, so the
                // exclusive request is refused.
                Assert.Null(scene.Master.PlayResourceSound(Tags("click"), "SFX", false, 0f, true));
                Host.Frames(3);
                Assert.Equal(new[] { "click@SFX" }, scene.Playing());
                // The playing sound holds one reference to its resource.
                Assert.Equal(1, ResourceDatabase.FindResource("Sounds/Click").ReferenceCount);
                Assert.NotNull(scene.Master.PlayResourceSound(Tags("horn"), "SFX", false, 0f, true));

                // No resource carries the tag bell: null comes back and the error below is logged.
                Assert.Null(scene.Master.PlayResourceSound(new[] { "bell" }, "SFX"));
                Assert.Contains("Error: Failed to play audio with rules that did match any results.", scene.Host.Log);

                // When it ends its resource is released and the sound may play again.
                Host.Frames(65);
                Assert.Empty(scene.Playing());
                // The reference taken for the click was released when it ended.
                Assert.Equal(0, ResourceDatabase.FindResource("Sounds/Click").ReferenceCount);
                Assert.NotNull(scene.Master.PlayResourceSound(Tags("click"), "SFX", false, 0f, true));

                // On a caller's source a resource sound counts while it plays, also when it was queued, and not once a clip follows it.
                AudioSource source = new GameObject("npc").AddComponent<AudioSource>();
                // Override plays horn at once; b and a second horn are queued behind it on the
                // same source.
                Assert.True(scene.Master.PlayResourceSoundOnSource(new[] { "horn" }, source, "SFX", PlayMode.Override));
                Assert.True(scene.Master.PlayAudioClipOnSource(Clip("b", 2f), source, "SFX", PlayMode.Queue));
                Assert.True(scene.Master.PlayResourceSoundOnSource(Tags("horn"), source, "SFX", PlayMode.Queue));
                Until(() => source.clip != null && source.clip.name == "b");
                // Once b has replaced the first horn, and the queued horn has not started, no horn
                // counts as playing, so the exclusive horn is allowed.
                Assert.NotNull(scene.Master.PlayResourceSound(Tags("horn"), "SFX", false, 0f, true));
                Until(() => source.isPlaying && source.clip.name == "horn");
                // The master's horn began with b, which is twice as long, so it ended before the
                // source reached its queued horn.
                Assert.Empty(scene.Playing());
                // The queued horn now playing on the caller's source counts, so this exclusive
                // horn is refused.
                Assert.Null(scene.Master.PlayResourceSound(Tags("horn"), "SFX", false, 0f, true));
            }
        }

        [Fact]
        public void SourcesStopWithAFadeOutPlayersAreClearedAndChannelParametersSet()
        {
            using (Scene scene = new Scene())
            {
                AudioSource pooled = scene.Master.PlayAudioClip(Clip("theme", 5f), "Music");
                // A half-second fade-out, 30 frames; the player keeps playing until it ends.
                scene.Master.StopAudioSource(pooled, 0.5f);
                Host.Frames(15);
                Assert.True(pooled.isPlaying);
                Assert.InRange(pooled.volume, 0.45f, 0.55f);
                Host.Frames(20);
                // After 35 frames the fade is over: the player has stopped at zero volume.
                Assert.False(pooled.isPlaying);
                Assert.Equal(0f, pooled.volume);
                // The stopped player returns to the pool and is handed out again.
                Assert.Same(pooled, scene.Master.PlayAudioClip(Clip("shot", 5f), "SFX"));
                // Without a fade time the stop happens at once.
                scene.Master.StopAudioSource(pooled);
                Assert.False(pooled.isPlaying);

                // Clearing fades out and deletes the AudioMaster's own players; a caller's object is not its to delete.
                AudioSource own = scene.Master.PlayAudioClip(Clip("theme", 5f), "Music");
                AudioSource npc = new GameObject("npc").AddComponent<AudioSource>();
                scene.Master.PlayAudioClipOnSource(Clip("voice", 5f), npc, "SFX", PlayMode.Override);
                // A 0.25 s fade, 15 frames, for all players the AudioMaster touches.
                scene.Master.ClearAudioPlayers(0.25f);
                Host.Frames(5);
                Assert.True(own != null && own.volume < 1f);
                Host.Frames(15);
                // 20 frames have passed, beyond the 15 of the fade, so both pooled players have
                // been deleted.
                Assert.True(own == null && pooled == null);
                Assert.True(npc != null);
                // The caller's object survives, but the AudioMaster's ResourceSound on it is
                // removed.
                Assert.Null(npc.GetComponent<ResourceSound>());
                Assert.NotSame(own, scene.Master.PlayAudioClip(Clip("shot", 1f), "SFX"));

                // MusicVolume is a parameter of the mixer, so the value written through the Music
                // channel reads back as -10.
                scene.Master.SetChannelParameterValue("Music", "MusicVolume", -10f);
                float value;
                Assert.True(scene.Mixer.GetFloat("MusicVolume", out value));
                Assert.Equal(-10f, value);
                // Pitch is not a parameter of the mixer and Voice is not a channel; each logs its
                // warning, in this order.
                scene.Master.SetChannelParameterValue("Music", "Pitch", 1f);
                scene.Master.SetChannelParameterValue("Voice", "MusicVolume", 1f);
                Assert.Equal(new[] { "Warning: AudioMaster: Couldn't change value of parameter: Pitch", "Warning: AudioMaster: Channel not found: Voice" },
                    scene.Host.Log.Where(l => l.Contains("AudioMaster:")));
            }
        }

        [Fact]
        public void MessagesOnTheAudioMasterChannelDriveTheAudioMasterAndAnswerWithTheSource()
        {
            using (Scene scene = new Scene(true))
            {
                // The test registers as a user and listens on the AudioMaster channel, so both its
                // own requests and the answers reach the Listener.
                Listener listener = new Listener();
                ComUser game = Communicator.RegisterUser("AudioTests.Game", listener);
                ComChannel channel = Communicator.FindOrCreateChannel("AudioMaster");
                Communicator.ListenToChannel(game, channel);
                try
                {
                    // The answer is broadcast while the request is delivered, so it reaches the listener before the request does.
                    Func<AudioSource> answer = () =>
                    {
                        // The answer is the second-last message; the last is the request itself,
                        // delivered after it.
                        var reply = listener.Got[listener.Got.Count - 2];
                        Assert.Equal((1, "Audio"), (reply.id, reply.sender.Name));
                        Assert.Same(game, reply.args[0]);
                        return (AudioSource)reply.args[1];
                    };
                    AudioClip shot = Clip("shot", 5f), theme = Clip("theme", 5f);
                    // Message 0 plays a clip with the given channel; the answer, message 1 from
                    // the user named Audio, carries the requester and the AudioSource it played
                    // on.
                    channel.Broadcast(game, 0, new object[] { shot, "SFX" });
                    AudioSource shotSource = answer();
                    // One answer before one request, as the comment above describes.
                    Assert.Equal(new[] { 1, 0 }, listener.Got.Select(m => m.id));
                    Assert.Equal(new[] { "shot@SFX" }, scene.Playing());

                    // The loop flag loops the clip; the music flag plays it only if it is not playing already.
                    channel.Broadcast(game, 0, new object[] { theme, "Music", false, 0.5f, true });
                    AudioSource themeSource = answer();
                    Assert.True(themeSource.loop);
                    Assert.Equal(0f, themeSource.volume);
                    // With a third argument of true and theme already playing, nothing is played
                    // and no answer is sent: the last two messages are both requests.
                    channel.Broadcast(game, 0, new object[] { theme, "Music", true });
                    Assert.Equal(new[] { 0, 0 }, listener.Got.Skip(listener.Got.Count - 2).Select(m => m.id));

                    // Message 2 stops a source, here with a 0.25 s fade; 4 plays a resource sound
                    // by a tag array and 5 by filter rules.
                    channel.Broadcast(game, 2, new object[] { shotSource, 0.25f });
                    channel.Broadcast(game, 4, new object[] { new[] { "click" }, "SFX" });
                    answer();
                    channel.Broadcast(game, 5, new object[] { Tags("horn"), "SFX", false, 0f });
                    answer();
                    // 20 frames outlast the 15-frame fade of the shot, leaving the two resource
                    // sounds and the theme.
                    Host.Frames(20);
                    Assert.Equal(new[] { "click@SFX", "horn@SFX", "theme@Music" }, scene.Playing());

                    // Message 3 clears the players with a 0.1 s fade, 6 frames, so after 10 frames
                    // none of the AudioMaster's children is left.
                    channel.Broadcast(game, 3, new object[] { 0.1f });
                    Host.Frames(10);
                    Assert.Equal(0, scene.Master.transform.childCount);

                    // One argument is too few for message 0, and a string where an AudioSource is
                    // expected fails message 2; each logs its parse error.
                    channel.Broadcast(game, 0, new object[] { shot });
                    channel.Broadcast(game, 2, new object[] { "shot" });
                    Assert.Equal(new[] { "Error: Failed to parse PlayAudioClip message, not enough parameters.",
                        "Error: Failed to parse StopAudioSource message, AudioSource was null or wrong type." }, scene.Host.Log.Where(l => l.Contains("parse")));
                }
                finally
                {
                    // The user is unregistered even when an assertion fails, so it is not left
                    // registered on the channel.
                    Communicator.UnregisterUser(game);
                }
            }
        }

        [Fact]
        public void ButtonSoundsPlayOnClickPointerEnterExitAndSelectOnTheMasterChannel()
        {
            using (Scene scene = new Scene())
            {
                GameObject go = new GameObject("button");
                // Inactive while the four sound fields are set, so the component is first enabled
                // with its sounds in place.
                go.SetActive(false);
                ButtonSounds sounds = go.AddComponent<ButtonSounds>();
                Host.Set(sounds, "clickSound", Sound(Clip("click", 0.5f)));
                Host.Set(sounds, "pointerEnterSound", Sound(Clip("enter", 0.5f)));
                Host.Set(sounds, "pointerExitSound", Sound(Clip("exit", 0.5f)));
                Host.Set(sounds, "selectSound", Sound(Clip("select", 0.5f)));
                go.SetActive(true);

                go.GetComponent<Button>().onClick.Invoke();
                // Sounds made with no channel play on Master.
                Assert.Equal(new[] { "click@Master" }, scene.Playing());
                ((IPointerEnterHandler)sounds).OnPointerEnter(null);
                ((IPointerExitHandler)sounds).OnPointerExit(null);
                ((ISelectHandler)sounds).OnSelect(null);
                Assert.Equal(new[] { "click@Master", "enter@Master", "exit@Master", "select@Master" }, scene.Playing());

                // A button without a sound for an event plays nothing; a destroyed one no longer hears its clicks.
                Host.Set(sounds, "clickSound", null);
                Host.Frames(40);
                go.GetComponent<Button>().onClick.Invoke();
                ((ISelectHandler)sounds).OnSelect(null);
                Assert.Equal(new[] { "select@Master" }, scene.Playing());
                Host.Set(sounds, "clickSound", Sound(Clip("click", 0.5f)));
                Button button = go.GetComponent<Button>();
                // Destroy takes effect after a frame; the Button kept from before is then clicked,
                // and nothing new plays although clickSound was set again.
                UnityEngine.Object.Destroy(sounds);
                Host.Frames(1);
                button.onClick.Invoke();
                Assert.Equal(new[] { "select@Master" }, scene.Playing());
            }
        }

        [Fact]
        public void AnAudioResourceClipPlaysItsClipOrItsRules()
        {
            using (Scene scene = new Scene(true))
            {
                Assert.True(Sound(Clip("shot", 1f)).Play("SFX"));
                // A null clip with rules plays by its rules, here horn on Music.
                Assert.True(Sound(null, Tags("horn")).Play("Music", true));
                // Rules that match nothing still make the sound not null, yet playing it fails.
                Assert.False(Sound(null, Tags("bell")).IsNull);
                Assert.False(Sound(null, Tags("bell")).Play("SFX"));
                Assert.True(Sound(null).IsNull);
                Assert.False(Sound(null).Play("SFX"));
                Host.Frames(3);
                Assert.Equal(new[] { "horn@Music", "shot@SFX" }, scene.Playing());

                // With the AudioMaster destroyed, a frame later playing fails and logs the warning
                // read from the log's end.
                UnityEngine.Object.Destroy(scene.Master.gameObject);
                Host.Frames(1);
                Assert.False(Sound(Clip("shot", 1f)).Play("SFX"));
                Assert.Equal("Warning: no AudioMaster in scene", scene.Host.Log.Last());
            }
        }

        private static MusicPlayer Music(float crossFade, params (AudioClip clip, float volume)[] tracks)
        {
            // The object stays inactive while channel, crossFade and playlist are set, so the
            // player starts with all three in place.
            GameObject go = new GameObject("music");
            go.SetActive(false);
            MusicPlayer player = go.AddComponent<MusicPlayer>();
            Host.Set(player, "channel", "Music");
            Host.Set(player, "crossFade", crossFade);
            Host.Set(player, "playlist", Playlist(tracks));
            go.SetActive(true);
            return player;
        }

        private static MusicPlayerPlaylist Playlist(params (AudioClip clip, float volume)[] tracks)
        {
            MusicPlayerPlaylist playlist = ScriptableObject.CreateInstance<MusicPlayerPlaylist>();
            // Each track becomes a MusicPlayerClip whose VolumeModifier scales that clip's volume.
            Host.Set(playlist, "playlistClips", tracks.Select(t => new MusicPlayerClip { Clip = t.clip, VolumeModifier = t.volume }).ToArray());
            return playlist;
        }

        [Fact]
        public void MusicPlaysItsPlaylistWithCrossfadesPausesWithFadesScalesAndRoutesToItsChannel()
        {
            using (Scene scene = new Scene())
            {
                AudioClip a = Clip("a", 3f), b = Clip("b", 2f);
                // A 0.5 s crossfade, 30 frames; a lasts 3 s at full volume, b 2 s at half volume.
                MusicPlayer music = Music(0.5f, (a, 1f), (b, 0.5f));
                Host.Frames(1);
                AudioSource[] sources = music.GetComponentsInChildren<AudioSource>();
                // Two sources on the Music channel take turns; only one plays before the first
                // crossfade.
                Assert.Equal(2, sources.Length);
                Assert.All(sources, s => Assert.Equal("Music", s.outputAudioMixerGroup.name));
                AudioSource first = sources.Single(s => s.isPlaying), second = sources.Single(s => !s.isPlaying);
                Assert.Same(a, first.clip);
                Assert.False(first.loop);

                // The first clip fades in over the crossfade time.
                Host.Frames(15);
                // 15 of the 30 fade-in frames have passed, so a is about halfway to full volume.
                Assert.InRange(first.volume, 0.45f, 0.55f);
                Host.Frames(60);
                Assert.Equal(1f, first.volume);

                // Half a second before its end the next clip comes in on the other source, at its own volume, as the first fades out.
                Host.Frames(74);
                Assert.Null(second.clip);
                // Within the next 16 frames b starts: a is fading out near half volume while b
                // fades in near half of its 0.5 target.
                Host.Frames(16);
                Assert.Same(b, second.clip);
                Assert.InRange(first.volume, 0.45f, 0.55f);
                Assert.InRange(second.volume, 0.2f, 0.3f);
                // a has ended at zero volume and b holds its modifier, 0.5.
                Host.Frames(20);
                Assert.False(first.isPlaying);
                Assert.Equal(0f, first.volume);
                Assert.Equal(0.5f, second.volume, 3);

                // The playlist goes round: the first clip follows the last.
                Host.Frames(75);
                Assert.Same(a, first.clip);
                Assert.True(first.isPlaying);

                // MusicVolume scales; pausing fades out, pauses, and resumes where it was.
                music.MusicVolume = 0.5f;
                Host.Frames(15);
                Assert.Equal(0.5f, first.volume, 3);
                // A 0.5 s fade-out before pausing: about halfway, 0.25, after 15 frames, paused
                // after 31.
                music.SetPause(true, 0.5f);
                Host.Frames(15);
                Assert.InRange(first.volume, 0.2f, 0.3f);
                Host.Frames(16);
                Assert.False(first.isPlaying);
                // A paused source keeps its time, so it is unchanged 60 frames later.
                float at = first.time;
                Host.Frames(60);
                Assert.Equal(at, first.time);
                // Resuming fades back in over 0.5 s from where it stopped, up to the scaled 0.5.
                music.SetPause(false, 0.5f);
                Host.Frames(15);
                Assert.True(first.isPlaying);
                Assert.InRange(first.volume, 0.2f, 0.3f);
                Host.Frames(16);
                Assert.Equal(0.5f, first.volume, 3);

                // Without a fade time the pause is immediate.
                music.SetPause(true, 0f);
                Host.Frames(1);
                Assert.False(first.isPlaying);
                Assert.Equal(0f, first.volume);
            }
        }

        [Fact]
        public void APlaylistSetBeforeStartPlaysAndASingleClipLoops()
        {
            using (Scene scene = new Scene())
            {
                AudioClip a = Clip("a", 1f), b = Clip("b", 1f);
                // No crossfade: each clip starts when the one before it ends.
                MusicPlayer music = Music(0f, (a, 1f), (b, 1f));
                // The playlist set before the first frame is the one that plays, in place of the
                // first.
                music.SetPlaylist(Playlist((b, 0.8f)), 0f);
                Host.Frames(1);
                AudioSource source = music.GetComponentsInChildren<AudioSource>().Single(s => s.isPlaying);
                Assert.Same(b, source.clip);
                // A playlist of one clip loops it, still playing after 150 frames, 2.5 s, of a
                // one-second clip, at its 0.8 modifier.
                Assert.True(source.loop);
                Host.Frames(150);
                Assert.True(source.isPlaying);
                Assert.Equal(0.8f, source.volume, 3);

                // A new playlist cuts over at once to its first clip; without crossfade each clip follows when the one before ends.
                music.SetPlaylist(Playlist((a, 1f), (b, 1f)), 0f);
                Func<string[]> playing = () => music.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name).ToArray();
                Host.Frames(1);
                Assert.Equal(new[] { "a" }, playing());
                // Each one-second clip follows the other as it ends, well within Until's five
                // seconds.
                Until(() => playing().SequenceEqual(new[] { "b" }));
                Until(() => playing().SequenceEqual(new[] { "a" }));

                // One music player to a scene.
                new GameObject("second").AddComponent<MusicPlayer>();
                Host.Frames(1);
                Assert.Contains("Warning: Only one instance of music player allowed.", scene.Host.Log);
                Assert.Same(music, MusicPlayer.Instance);
            }
        }
    }
}
