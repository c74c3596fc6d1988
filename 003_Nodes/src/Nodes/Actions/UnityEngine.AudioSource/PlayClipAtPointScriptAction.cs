/*
 * Plays an AudioClip once at a world position through Unity's AudioSource.PlayClipAtPoint and
 * reports the clip's length in seconds on an output port. The volume input is clamped before use.
 * A null clip skips both playback and the length output, but the action still finishes.
 */
using System;
using UnityEngine;

namespace CytaZa.Audio {

    /// <summary>
    /// Script action that plays a clip at a position.
    /// </summary>
    [ScriptNode("Actions/Unity/Components/AudioSource/Play Clip At Point",
        "Plays an audio clip at a specific position.",
        UnityDocsFunction = "AudioSource.PlayClipAtPoint"
        )]
    internal sealed class PlayClipAtPointScriptAction : ScriptAction {

        [ScriptPort("clip", "The audio clip to play.")]
        private InputPort<AudioClip> clip = new InputPort<AudioClip>();

        [Range(0, 1)]
        [ScriptPort("volume", "The volume to play the clip at.")]
        private InputPort<float> volume = new InputPort<float>(1);

        [ScriptPort("position", "The position to play the clip at.")]
        private InputPort<Vector3> playPosition = new InputPort<Vector3>();

        [ScriptPort("clipLength", "The length of the clip played in seconds.")]
        private OutputPort<float> clipLength = new OutputPort<float>();

        protected override void OnExecuted() {
            var clip = this.clip.GetValue();
            // Clamp01 keeps the volume between 0 and 1 whatever arrives on the port; for example
            // 1.5 becomes 1 and -0.2 becomes 0 before it reaches PlayClipAtPoint.
            var volume = Mathf.Clamp01(this.volume.GetValue());
            var playVector = playPosition.GetValue();
            if(clip != null) {
                AudioSource.PlayClipAtPoint(clip, playVector, volume);
                // When clip is null this line is skipped, so clipLength is not written on that
                // run.
                clipLength.Value = clip.length;
            }

            SetAsDone();
        }
    }
}
