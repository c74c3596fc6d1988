/*
 * Exposes methods of Unity's Animation component as script action nodes. Each node class declares
 * input ports for the target Animation and for the call's arguments, and some also declare an
 * output port for the return value. When a node runs, OnExecuted reads every input port and calls
 * the matching Animation method only if the Animation is not null. It then writes any result to
 * the output port and calls SetAsDone. The nodes share no state, and the values passed to the port
 * constructors, such as 0.3 for fade lengths, are the ports' starting values.
 */
using CytaZa;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Wraps Animation.Blend, which changes only the named clip's weight toward targetWeight over
    /// fadeLength seconds. With the starting values 1.0 and 0.3, a clip at weight 0 reaches full
    /// weight 0.3 seconds after the call.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Components/Animation/Animation Blend",
        "Blends the animation named animation towards targetWeight over the next time seconds.",
        UnityDocsFunction = "Animation.Blend")]
    internal sealed class AnimationCallBlend : ScriptAction
    {
        [ScriptPort("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();
        [ScriptPort("animationName", "The animation name.")]
        private InputPort<string> animationName = new InputPort<string>();
        [ScriptPort("targetWeight", "The target weight.")]
        private InputPort<float> targetWeight = new InputPort<float>(1.0f);
        [ScriptPort("fadeLength", "The fade length.")]
        private InputPort<float> fadeLength = new InputPort<float>(0.3f);

        protected override void OnExecuted()
        {
            // All four ports are read before the null check, so their values are fetched even when
            // nothing is called.
            UnityEngine.Animation animation = this.animation.GetValue();
            string animationName = this.animationName.GetValue();
            float targetWeight = this.targetWeight.GetValue();
            float fadeLength = this.fadeLength.GetValue();
            // A null Animation skips the call without an error, and the node still completes
            // below.
            if (animation != null)
            {
                animation.Blend(animationName, targetWeight, fadeLength);
            }
            // SetAsDone sits outside the null check, so a missing Animation completes the node the
            // same way a successful call does.
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Animation.CrossFade, which fades the named clip in over fadeLength seconds and,
    /// depending on mode, fades other clips out.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Components/Animation/Animation Cross Fade",
        "Fades the animation with name animation in over a period of time seconds and fades other animations out.",
        UnityDocsFunction = "Animation.CrossFade")]
    internal sealed class AnimationCallCrossFade : ScriptAction
    {
        [ScriptPort("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();
        [ScriptPort("animationName", "The animation name.")]
        private InputPort<string> animationName = new InputPort<string>();
        [ScriptPort("fadeLength", "The fade length.")]
        private InputPort<float> fadeLength = new InputPort<float>(0.3f);
        [ScriptPort("mode", "The play mode.")]
        private InputPort<PlayMode> mode = new InputPort<PlayMode>(PlayMode.StopSameLayer);

        protected override void OnExecuted()
        {
            UnityEngine.Animation animation = this.animation.GetValue();
            string animationName = this.animationName.GetValue();
            float fadeLength = this.fadeLength.GetValue();
            PlayMode mode = this.mode.GetValue();
            if (animation != null)
            {
                animation.CrossFade(animationName, fadeLength, mode);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps the two-argument Animation.AddClip overload, which registers the whole clip on the
    /// Animation under newName.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Components/Animation/Animation Add Clip #1",
        "Adds a clip to the animation.",
        UnityDocsFunction = "Animation.AddClip")]
    internal sealed class AnimationCallAddClip0 : ScriptAction
    {
        [ScriptPort("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();
        [ScriptPort("clip", "The clip.")]
        private InputPort<AnimationClip> clip = new InputPort<AnimationClip>();
        [ScriptPort("newName", "The new name.")]
        private InputPort<string> newName = new InputPort<string>();

        protected override void OnExecuted()
        {
            UnityEngine.Animation animation = this.animation.GetValue();
            AnimationClip clip = this.clip.GetValue();
            string newName = this.newName.GetValue();
            if (animation != null)
            {
                animation.AddClip(clip, newName);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps the five-argument Animation.AddClip overload, which registers only the frames from
    /// firstFrame to lastFrame of the clip under newName.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Components/Animation/Animation Add Clip #2",
        "Adds a clip to the animation.",
        UnityDocsFunction = "Animation.AddClip")]
    internal sealed class AnimationCallAddClip1 : ScriptAction
    {
        [ScriptPort("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();
        [ScriptPort("clip", "The clip.")]
        private InputPort<AnimationClip> clip = new InputPort<AnimationClip>();
        [ScriptPort("newName", "The new name.")]
        private InputPort<string> newName = new InputPort<string>();
        [ScriptPort("firstFrame", "The first frame to include.")]
        private InputPort<int> firstFrame = new InputPort<int>();
        [ScriptPort("lastFrame", "The last frame to include.")]
        private InputPort<int> lastFrame = new InputPort<int>();
        [ScriptPort("addLoopFrame", "If we add a loop frame.")]
        private InputPort<bool> addLoopFrame = new InputPort<bool>(false);

        protected override void OnExecuted()
        {
            UnityEngine.Animation animation = this.animation.GetValue();
            AnimationClip clip = this.clip.GetValue();
            string newName = this.newName.GetValue();
            int firstFrame = this.firstFrame.GetValue();
            int lastFrame = this.lastFrame.GetValue();
            bool addLoopFrame = this.addLoopFrame.GetValue();
            if (animation != null)
            {
                // The frame range and the loop flag are passed to Unity exactly as read, with no
                // range or order check in this node.
                animation.AddClip(clip, newName, firstFrame, lastFrame, addLoopFrame);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Animation.GetClip and puts the clip registered under name into the result port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Components/Animation/Animation Get Clip",
        "Calls the Get Clip in Animation.",
        UnityDocsFunction = "Animation.GetClip")]
    internal sealed class AnimationCallGetClip : ScriptAction
    {
        [ScriptPort("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();
        [ScriptPort("name", "The name parameter.")]
        private InputPort<string> name = new InputPort<string>();
        [ScriptPort("result", "The return value.")]
        private OutputPort<AnimationClip> result = new OutputPort<AnimationClip>();

        protected override void OnExecuted()
        {
            UnityEngine.Animation animation = this.animation.GetValue();
            string name = this.name.GetValue();
            if (animation != null)
            {
                AnimationClip result = animation.GetClip(name);
                this.result.Value = result;
            }
            else
            {
                // Writing null here keeps a clip found by an earlier run of this node from staying
                // in the port when the Animation is missing.
                this.result.Value = null;
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// Wraps Animation.CrossFadeQueued, which starts a cross fade once earlier animations are done
    /// and puts the AnimationState it returns into the result port.
    /// </summary>
    [ScriptNode(
        "Actions/Unity/Components/Animation/Animation Cross Fade Queued",
        "Cross fades an animation after previous animations has finished playing.",
        UnityDocsFunction = "Animation.CrossFadeQueued")]
    internal sealed class AnimationCallCrossFadeQueued : ScriptAction
    {
        [ScriptPort("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();
        [ScriptPort("animationName", "The animation parameter.")]
        private InputPort<string> animationName = new InputPort<string>();
        [ScriptPort("fadeLength", "The fade length parameter.")]
        private InputPort<float> fadeLength = new InputPort<float>(0.3f);
        [ScriptPort("queue", "The queue parameter.")]
        private InputPort<QueueMode> queue = new InputPort<QueueMode>(QueueMode.CompleteOthers);
        [ScriptPort("mode", "The mode parameter.")]
        private InputPort<PlayMode> mode = new InputPort<PlayMode>(PlayMode.StopSameLayer);
        [ScriptPort("result", "The return value.")]
        private OutputPort<AnimationState> result = new OutputPort<AnimationState>();

        protected override void OnExecuted()
        {
            UnityEngine.Animation animation = this.animation.GetValue();
            string animationName = this.animationName.GetValue();
            float fadeLength = this.fadeLength.GetValue();
            QueueMode queue = this.queue.GetValue();
            PlayMode mode = this.mode.GetValue();
            if (animation != null)
            {
                // The returned AnimationState belongs to the queued playback, so downstream nodes
                // can read or change that instance of the clip.
                AnimationState result = animation.CrossFadeQueued(animationName, fadeLength, queue, mode);
                this.result.Value = result;
            }
            else
            {
                // Clears the output on a null Animation so that no state from an earlier run is
                // left in the port.
                this.result.Value = null;
            }
            SetAsDone();
        }
    }
}
