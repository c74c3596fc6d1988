/*
 * Exposes members of Unity's Animation and Animator components as script-graph action nodes. Each
 * class is registered under a menu path by ScriptNodeAttribute and declares InputPort and
 * OutputPort fields tagged with ScriptPortAttribute. In OnExecuted a class reads its inputs, makes
 * one Unity call or property access on the component when it is not null, writes any result to its
 * output port, and calls SetAsDone. When the component is missing, most getters write a fixed
 * fallback value instead, while the animator parameter getters leave their output untouched. The
 * animator state wait is the only node that can stay unfinished: it keeps the animator, layer and
 * target hash in fields and rechecks them in Update. The classes share no state with each other.
 */
using System;
using UnityEngine;

namespace CytaZa
{
    #region Function Wrappers

    #region Animation

    /// <summary>
    /// The first string is the node's menu path, where a "#1" or "#2" suffix separates two
    /// overloads of the same Unity method, as the paired class names and shared UnityDocsFunction
    /// values show. The second string is the node description.
    /// </summary>
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Get Clip Count", 
                         "Calls the Get Clip Count in Animation.", 
                         UnityDocsFunction = "Animation.GetClipCount")]
    internal sealed class AnimationCallGetClipCount : ScriptAction
    {
        /// <summary>
        /// The component this node acts on. Every Animation node below reads this port first and
        /// branches on whether the value is null.
        /// </summary>
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<int> result = new OutputPort<int>();


        /// <summary>
        /// Reads the component, writes GetClipCount to result or 0 when it is missing, then calls
        /// SetAsDone in the same pass. Every node here except the animator state wait ends
        /// OnExecuted with SetAsDone this way. Unity's overloaded null comparison also treats a
        /// destroyed component as null, so a destroyed Animation takes the fallback branch.
        /// </summary>
        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                int returnValue = animationValue.GetClipCount();
                result.Value = returnValue;
            }
            else
            {
                // The fallback of 0 matches a real count of zero, so downstream nodes cannot tell
                // a missing Animation from one with no clips.
                result.Value = 0;
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Is Playing", 
                         "Calls the Is Playing in Animation.", 
                         UnityDocsFunction = "Animation.IsPlaying")]
    internal sealed class AnimationCallIsPlaying : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        /// <summary>
        /// The name is passed to IsPlaying as given, so a null or empty string reaches the Unity
        /// call unchanged.
        /// </summary>
        [ScriptPortAttribute("name", "The name parameter.")]
        private InputPort<string> name = new InputPort<string>();

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            // In the call wrappers, inputs are read before the null check, so every input port is
            // fetched on each execution even when the call is skipped.
            string nameValue = name.GetValue();

            if (animationValue != null)
            {
                bool returnValue = animationValue.IsPlaying(nameValue);
                result.Value = returnValue;
            }
            else
            {
                // A missing Animation reports false, the same value as "not playing".
                result.Value = false;
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Play #1", 
                         "Plays an animation without any blending.", 
                         UnityDocsFunction = "Animation.Play")]
    internal sealed class AnimationCallPlay0 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        /// <summary>
        /// Constructed with StopSameLayer as its starting value, so the node has a defined mode
        /// even when nothing else sets it.
        /// </summary>
        [ScriptPortAttribute("mode", "The mode parameter.")]
        private InputPort<UnityEngine.PlayMode> mode = new InputPort<UnityEngine.PlayMode>(UnityEngine.PlayMode.StopSameLayer);

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            UnityEngine.PlayMode modeValue = mode.GetValue();

            if (animationValue != null)
            {
                // This overload takes no clip name and acts on the component's default clip. Play
                // #2 below is the variant that takes a name.
                bool returnValue = animationValue.Play(modeValue);
                result.Value = returnValue;
            }
            else
            {
                // Writes false when the component is missing, the same value Play itself can
                // return.
                result.Value = false;
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Play #2", 
                         "Plays an animation without any blending.", 
                         UnityDocsFunction = "Animation.Play")]
    internal sealed class AnimationCallPlay1 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("animationName", "The animation name.")]
        private InputPort<string> animationName = new InputPort<string>();

        /// <summary>
        /// Uses the same StopSameLayer starting value as Play #1, so both play overloads behave
        /// alike when the mode is left unset.
        /// </summary>
        [ScriptPortAttribute("mode", "The play mode.")]
        private InputPort<UnityEngine.PlayMode> mode = new InputPort<UnityEngine.PlayMode>(UnityEngine.PlayMode.StopSameLayer);

        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<bool> result = new OutputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            string animationNameValue = animationName.GetValue();
            
            UnityEngine.PlayMode modeValue = mode.GetValue();

            if (animationValue != null)
            {
                // The name and mode are forwarded as read. Only the Animation itself is checked
                // for null.
                bool returnValue = animationValue.Play(animationNameValue, modeValue);
                result.Value = returnValue;
            }
            else
            {
                result.Value = false;
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Play Queued", 
                         "Plays an animation after previous animations has finished playing.", 
                         UnityDocsFunction = "Animation.PlayQueued")]
    internal sealed class AnimationCallPlayQueued : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("animationName", "The animation name.")]
        private InputPort<string> animationName = new InputPort<string>();

        /// <summary>
        /// Unlike the play nodes, this port and the mode port below receive no constructor
        /// argument, so they start from the port's own default.
        /// </summary>
        [ScriptPortAttribute("queue", "The queue.")]
        private InputPort<UnityEngine.QueueMode> queue = new InputPort<UnityEngine.QueueMode>();

        [ScriptPortAttribute("mode", "The play mode.")]
        private InputPort<UnityEngine.PlayMode> mode = new InputPort<UnityEngine.PlayMode>();

        /// <summary>
        /// The output carries the AnimationState that PlayQueued creates for the queued playback,
        /// so later nodes can inspect or adjust it.
        /// </summary>
        [ScriptPortAttribute("result", "The return value.")]
        private OutputPort<UnityEngine.AnimationState> result = new OutputPort<UnityEngine.AnimationState>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            string animationNameValue = animationName.GetValue();
            
            UnityEngine.QueueMode queueValue = queue.GetValue();
            
            UnityEngine.PlayMode modeValue = mode.GetValue();

            if (animationValue != null)
            {
                // The state returned by Unity is written as is. Downstream nodes must also accept
                // null, because this node writes null itself when the Animation is missing.
                UnityEngine.AnimationState returnValue = animationValue.PlayQueued(animationNameValue, queueValue, modeValue);
                result.Value = returnValue;
            }
            else
            {
                // Writes null when the component is missing.
                result.Value = null;
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Remove Clip #1", 
                         "Remove clip from the animation list.", 
                         UnityDocsFunction = "Animation.RemoveClip")]
    internal sealed class AnimationCallRemoveClip0 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        /// <summary>
        /// The clip is removed by reference. Remove Clip #2 removes by name instead.
        /// </summary>
        [ScriptPortAttribute("clip", "The clip.")]
        private InputPort<UnityEngine.AnimationClip> clip = new InputPort<UnityEngine.AnimationClip>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            UnityEngine.AnimationClip clipValue = clip.GetValue();

            if (animationValue != null)
            {
                // The node has no output, so a missing Animation produces no visible effect; it
                // just finishes.
                animationValue.RemoveClip(clipValue);
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Remove Clip #2", 
                         "Remove clip from the animation list.", 
                         UnityDocsFunction = "Animation.RemoveClip")]
    internal sealed class AnimationCallRemoveClip1 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        /// <summary>
        /// Unlike the clip port in Remove Clip #1, this identifies the clip by name rather than by
        /// object reference.
        /// </summary>
        [ScriptPortAttribute("clipName", "The clip name.")]
        private InputPort<string> clipName = new InputPort<string>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            string clipNameValue = clipName.GetValue();

            if (animationValue != null)
            {
                // The clip name is forwarded as read, including null or empty values.
                animationValue.RemoveClip(clipNameValue);
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Rewind #1", 
                         "Rewinds the animation named name.", 
                         UnityDocsFunction = "Animation.Rewind")]
    internal sealed class AnimationCallRewind0 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // Calls the parameterless Rewind overload. Both rewind nodes share one
                // description, but only Rewind #2 passes a name.
                animationValue.Rewind();
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Rewind #2", 
                         "Rewinds the animation named name.", 
                         UnityDocsFunction = "Animation.Rewind")]
    internal sealed class AnimationCallRewind1 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("name", "The name.")]
        private InputPort<string> name = new InputPort<string>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            string nameValue = name.GetValue();

            if (animationValue != null)
            {
                // Rewinds only the animation with the given name.
                animationValue.Rewind(nameValue);
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Sample", 
                         "Samples animations at the current state.", 
                         UnityDocsFunction = "Animation.Sample")]
    internal sealed class AnimationCallSample : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // Sample takes no arguments, so the only input this node reads is the component.
                animationValue.Sample();
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Stop #1", 
                         "Stops all playing animations that were started with this Animation.", 
                         UnityDocsFunction = "Animation.Stop")]
    internal sealed class AnimationCallStop0 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // The parameterless Stop acts on all animations started through this component.
                // Stop #2 narrows it to one name.
                animationValue.Stop();
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Stop #2", 
                         "Stops all playing animations that were started with this Animation.", 
                         UnityDocsFunction = "Animation.Stop")]
    internal sealed class AnimationCallStop1 : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("name", "The name.")]
        private InputPort<string> name = new InputPort<string>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            string nameValue = name.GetValue();

            if (animationValue != null)
            {
                // Stops only the animation with the given name, which is forwarded as read.
                animationValue.Stop(nameValue);
            }
            SetAsDone();
        }
    }
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Animation Sync Layer", 
                         "Syncs a layer in an Animation.", 
                         UnityDocsFunction = "Animation.SyncLayer")]
    internal sealed class AnimationCallSyncLayer : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        /// <summary>
        /// The layer index is passed straight to SyncLayer. Unlike the animator state wait, this
        /// node does not check it against a range first.
        /// </summary>
        [ScriptPortAttribute("layer", "The layer parameter.")]
        private InputPort<int> layer = new InputPort<int>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            
            int layerValue = layer.GetValue();

            if (animationValue != null)
            {
                animationValue.SyncLayer(layerValue);
            }
            SetAsDone();
        }
    }

    #endregion

    #endregion

    #region Data Wrappers

    #region Animation

    /// <summary>
    /// The getters below each read one Animation property into result. When the component is
    /// missing, each writes a fixed fallback so the output is always assigned.
    /// </summary>
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Get/Get Animation AnimatePhysics", 
                         "Returns the animate physics from an Animation.", 
                         UnityDocsFunction = "Animation-animatePhysics")]
    internal sealed class AnimationGetAnimatePhysics : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("animatePhysics", "The resulting animate physics from the Animation.")]
        private OutputPort<bool> result = new OutputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                // Copies the property value at the time the node executes. Later changes to the
                // component are not reflected until the node runs again.
                result.Value = animationValue.animatePhysics;
            }
            else
            {
                // A missing component reports false, the same value as the property being off.
                result.Value = false;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Get/Get Animation Clip", 
                         "Returns the clip from an Animation.", 
                         UnityDocsFunction = "Animation-clip")]
    internal sealed class AnimationGetClip : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("clip", "The resulting clip from the Animation.")]
        private OutputPort<UnityEngine.AnimationClip> result = new OutputPort<UnityEngine.AnimationClip>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                // Writes the component's default clip reference, which may itself be null.
                result.Value = animationValue.clip;
            }
            else
            {
                // Writes null when the component is missing, the same value as having no default
                // clip.
                result.Value = null;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Get/Get Animation CullingType", 
                         "Returns the culling type from an Animation.", 
                         UnityDocsFunction = "Animation-cullingType")]
    internal sealed class AnimationGetCullingType : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("cullingType", "The resulting culling type from the Animation.")]
        private OutputPort<UnityEngine.AnimationCullingType> result = new OutputPort<UnityEngine.AnimationCullingType>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                // Copies the component's current culling type into result.
                result.Value = animationValue.cullingType;
            }
            else
            {
                // Falls back to AlwaysAnimate, so a missing component and one actually set to
                // AlwaysAnimate produce the same output.
                result.Value = UnityEngine.AnimationCullingType.AlwaysAnimate;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Get/Get Animation IsPlaying", 
                         "Returns the is playing from an Animation.", 
                         UnityDocsFunction = "Animation-isPlaying")]
    internal sealed class AnimationGetIsPlaying : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("isPlaying", "The resulting is playing from the Animation.")]
        private OutputPort<bool> result = new OutputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                // This reads the isPlaying property, which takes no name. The Is Playing call node
                // above checks one named animation instead.
                result.Value = animationValue.isPlaying;
            }
            else
            {
                // A missing component reports false, the same value as nothing playing.
                result.Value = false;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Get/Get Animation LocalBounds", 
                         "Returns the local bounds from an Animation.", 
                         UnityDocsFunction = "Animation-localBounds")]
    internal sealed class AnimationGetLocalBounds : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("localBounds", "The resulting local bounds from the Animation.")]
        private OutputPort<UnityEngine.Bounds> result = new OutputPort<UnityEngine.Bounds>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                // Bounds is a struct, so the value is copied into result.
                result.Value = animationValue.localBounds;
            }
            else
            {
                // new Bounds() has a zero center and zero size, and that is the value written when
                // the component is missing.
                result.Value = new UnityEngine.Bounds();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Get/Get Animation PlayAutomatically", 
                         "Returns the play automatically from an Animation.", 
                         UnityDocsFunction = "Animation-playAutomatically")]
    internal sealed class AnimationGetPlayAutomatically : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("playAutomatically", "The resulting play automatically from the Animation.")]
        private OutputPort<bool> result = new OutputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                // Copies the component's playAutomatically flag into result.
                result.Value = animationValue.playAutomatically;
            }
            else
            {
                // A missing component reports false, the same value as the flag being off.
                result.Value = false;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Get/Get Animation WrapMode", 
                         "Returns the wrap mode from an Animation.", 
                         UnityDocsFunction = "Animation-wrapMode")]
    internal sealed class AnimationGetWrapMode : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("wrapMode", "The resulting wrap mode from the Animation.")]
        private OutputPort<UnityEngine.WrapMode> result = new OutputPort<UnityEngine.WrapMode>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();
            

            if (animationValue != null)
            {
                // Copies the component's current wrap mode into result.
                result.Value = animationValue.wrapMode;
            }
            else
            {
                // Falls back to WrapMode.Default when the component is missing.
                result.Value = UnityEngine.WrapMode.Default;
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// The setters below read their value port only inside the null branch. If the Animation is
    /// missing, the value port is never read and nothing is assigned.
    /// </summary>
    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Set/Set Animation AnimatePhysics", 
                         "Sets the animate physics on an Animation.", 
                         UnityDocsFunction = "Animation-animatePhysics")]
    internal sealed class AnimationSetAnimatePhysics : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("animatePhysics", "The animate physics value to set for the Animation.")]
        private InputPort<bool> animatePhysics = new InputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // Assigns the bool read from the animatePhysics port directly to the property.
                animationValue.animatePhysics = animatePhysics.GetValue();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Set/Set Animation Clip", 
                         "Sets the clip on an Animation.", 
                         UnityDocsFunction = "Animation-clip")]
    internal sealed class AnimationSetClip : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("clip", "The clip value to set for the Animation.")]
        private InputPort<UnityEngine.AnimationClip> clip = new InputPort<UnityEngine.AnimationClip>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // The clip is assigned as read, so a null input clears the component's default
                // clip.
                animationValue.clip = clip.GetValue();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Set/Set Animation CullingType", 
                         "Sets the culling type on an Animation.", 
                         UnityDocsFunction = "Animation-cullingType")]
    internal sealed class AnimationSetCullingType : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("cullingType", "The culling type value to set for the Animation.")]
        private InputPort<UnityEngine.AnimationCullingType> cullingType = new InputPort<UnityEngine.AnimationCullingType>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // Assigns the culling type read from the port directly to the property.
                animationValue.cullingType = cullingType.GetValue();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Set/Set Animation LocalBounds", 
                         "Sets the local bounds on an Animation.", 
                         UnityDocsFunction = "Animation-localBounds")]
    internal sealed class AnimationSetLocalBounds : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("localBounds", "The local bounds value to set for the Animation.")]
        private InputPort<UnityEngine.Bounds> localBounds = new InputPort<UnityEngine.Bounds>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // Assigns the Bounds read from the port. Because Bounds is a struct, a copy is
                // stored in the property.
                animationValue.localBounds = localBounds.GetValue();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Set/Set Animation PlayAutomatically", 
                         "Sets the play automatically on an Animation.", 
                         UnityDocsFunction = "Animation-playAutomatically")]
    internal sealed class AnimationSetPlayAutomatically : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("playAutomatically", "The play automatically value to set for the Animation.")]
        private InputPort<bool> playAutomatically = new InputPort<bool>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // Assigns the bool read from the playAutomatically port directly to the property.
                animationValue.playAutomatically = playAutomatically.GetValue();
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animation/Set/Set Animation WrapMode", 
                         "Sets the wrap mode on an Animation.", 
                         UnityDocsFunction = "Animation-wrapMode")]
    internal sealed class AnimationSetWrapMode : ScriptAction
    {
        [ScriptPortAttribute("animation", "The Animation.")]
        private InputPort<UnityEngine.Animation> animation = new InputPort<UnityEngine.Animation>();

        [ScriptPortAttribute("wrapMode", "The wrap mode value to set for the Animation.")]
        private InputPort<UnityEngine.WrapMode> wrapMode = new InputPort<UnityEngine.WrapMode>();


        protected override void OnExecuted()
        {
            UnityEngine.Animation animationValue = animation.GetValue();

            if (animationValue != null)
            {
                // Assigns the wrap mode read from the port directly to the property.
                animationValue.wrapMode = wrapMode.GetValue();
            }
            SetAsDone();
        }
    }

    #endregion

    #endregion

    #region Animator Functions

    /// <summary>
    /// The nodes below wrap members of Animator rather than the legacy Animation component, and
    /// they follow the same pattern: read inputs, check the component for null, then call.
    /// </summary>
    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Animator Reset Trigger", 
                         "Resets an animator trigger.", 
                         UnityDocsFunction = "Animator.ResetTrigger")]
    internal sealed class AnimatorResetTriggerScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<UnityEngine.Animator> animator = new InputPort<UnityEngine.Animator>();

        [ScriptPortAttribute("triggerName", "The trigger name.")]
        private InputPort<string> triggerName = new InputPort<string>();


        protected override void OnExecuted()
        {
            UnityEngine.Animator animatorValue = animator.GetValue();
            
            string triggerNameValue = triggerName.GetValue();

            if (animatorValue != null)
            {
                // The trigger name is forwarded as read. A missing Animator means no call is made.
                animatorValue.ResetTrigger(triggerNameValue);
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Animator Trigger", 
                         "Activates an animator trigger.", 
                         UnityDocsFunction = "Animator.SetTrigger")]
    internal sealed class AnimatorTriggerScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<UnityEngine.Animator> animator = new InputPort<UnityEngine.Animator>();

        [ScriptPortAttribute("triggerName", "The trigger name.")]
        private InputPort<string> triggerName = new InputPort<string>();


        protected override void OnExecuted()
        {
            UnityEngine.Animator animatorValue = animator.GetValue();
            
            string triggerNameValue = triggerName.GetValue();

            if (animatorValue != null)
            {
                // Sets the named trigger. Pairing this node with Animator Reset Trigger lets a
                // graph clear a trigger it set earlier.
                animatorValue.SetTrigger(triggerNameValue);
            }
            SetAsDone();
        }
    }

    /// <summary>
    /// This node has no UnityDocsFunction because it combines several Animator calls rather than
    /// wrapping one member.
    /// </summary>
    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Animator Wait For State", 
                         "Waits for the animator to get to a specific state.")]
    internal sealed class AnimatorWaitForStateScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<UnityEngine.Animator> animator = new InputPort<UnityEngine.Animator>();
        
        /// <summary>
        /// The index is checked against 0 and Animator.layerCount before use, both here and on
        /// every Update.
        /// </summary>
        [ScriptPortAttribute("layer", "The layer in the animation controller.")]
        private InputPort<int> layer = new InputPort<int>();

        /// <summary>
        /// Give only the state's own name. The layer name is prepended to it before hashing.
        /// </summary>
        [ScriptPortAttribute("stateName", "The name of the state in the animation controller to wait for.")]
        private InputPort<string> stateName = new InputPort<string>();

	    /// <summary>
	    /// These three fields carry data from OnExecuted to the later Update calls. Update reads
	    /// whatever values the last OnExecuted left in them.
	    /// </summary>
	    private UnityEngine.Animator tmpAnimator = null;
	    /// <summary>
	    /// -1 is outside the valid range, so Update finishes immediately if this index was never
	    /// set.
	    /// </summary>
	    private int tmpLayerIndex = -1;
	    /// <summary>
	    /// Holds the Animator.StringToHash of "LayerName.StateName" that Update compares against
	    /// fullPathHash.
	    /// </summary>
	    private int stateNameHash = -1;

        /// <summary>
        /// Validates the inputs, computes the target hash, and finishes at once if the animator is
        /// already in that state. Otherwise it returns without calling SetAsDone, which leaves the
        /// wait to Update.
        /// </summary>
        protected override void OnExecuted()
        {
            UnityEngine.Animator a = animator.GetValue();
            if (a != null)
            {
                // The animator is stored before the layer and name are validated.
                tmpAnimator = a;
                int layerIndex = layer.GetValue();
                string tmpStateName = stateName.GetValue();
                // A null or empty state name, or a layer outside 0 to layerCount-1, ends the node
                // immediately. Example: with layerCount 2, a layer value of 2 fails the upper
                // bound and goes to the else branch.
                if (layerIndex >= 0 && layerIndex < a.layerCount && !String.IsNullOrEmpty(tmpStateName))
                {
                    tmpLayerIndex = layerIndex;
				    // Looks up the current state before building the hash, so the node can finish
				    // on this first execution if the state already matches.
				    AnimatorStateInfo currentState = a.GetCurrentAnimatorStateInfo(layerIndex);
				    string currentLayer = a.GetLayerName(layerIndex);
				    // Example: on layer 0 named "Base Layer" with stateName "Idle", the string
				    // hashed is "Base Layer.Idle", which is the form compared against
				    // fullPathHash.
				    stateNameHash = Animator.StringToHash(currentLayer + "." + tmpStateName);
				    // Compares only the current state, not any state being transitioned into. If
				    // there is no match, execution falls past the end of the method without
				    // SetAsDone, so the node stays pending.
				    if (currentState.fullPathHash == stateNameHash)
                    {
                        SetAsDone();
	                    return;
				    }
                }
                else
                {
                    // Reached when the layer or name fails validation. The wait ends without any
                    // comparison being made.
                    SetAsDone();
	                return;
                }
            }
            else
            {
                // A null or destroyed Animator ends the node immediately.
                SetAsDone();
            }
        }
        
        /// <summary>
        /// Rechecks the stored animator on each call until the current state's fullPathHash equals
        /// stateNameHash. dt is not used, so the wait has no timeout and depends only on the
        /// animator's state.
        /// </summary>
        public override void Update(float dt)
        {
            if (tmpAnimator != null)
            {
                // The range is checked again on every call, so an out-of-range index ends the wait
                // instead of being passed to GetCurrentAnimatorStateInfo.
                if (tmpLayerIndex >= 0 && tmpLayerIndex < tmpAnimator.layerCount)
                {
				    // While the hashes differ, Update returns without SetAsDone and the node keeps
				    // waiting.
				    if (tmpAnimator.GetCurrentAnimatorStateInfo(tmpLayerIndex).fullPathHash == stateNameHash)
                    {
                        SetAsDone();
	                    return;
				    }
                }
                else
                {
                    // Reached when the stored layer index is out of range, including the initial
                    // -1. The wait ends here.
                    SetAsDone();
	                return;
                }
            }
            else
            {
                // If the stored animator is null or has been destroyed, the wait ends instead of
                // polling forever.
                SetAsDone();
            }
        }
    }

    /// <summary>
    /// The three parameter getters below write their output only when the Animator is present. With
    /// a missing Animator, paramValue keeps whatever value it held before.
    /// </summary>
    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Get/Get Animator Bool Param", 
                         "Returns the value of an animator boolean parameter.", 
                         UnityDocsFunction = "Animator.GetBool")]
    internal sealed class AnimatorGetBoolParamScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<UnityEngine.Animator> animator = new InputPort<UnityEngine.Animator>();

        [ScriptPortAttribute("paramName", "The parameter name.")]
        private InputPort<string> paramName = new InputPort<string>();

        [ScriptPortAttribute("paramValue", "The parameter value.")]
        private OutputPort<bool> paramValue = new OutputPort<bool>();

        protected override void OnExecuted()
        {
            UnityEngine.Animator animatorValue = animator.GetValue();
            string paramNameValue = paramName.GetValue();
            if (animatorValue != null)
            {
                // The parameter name is forwarded as read, and GetBool's result goes straight to
                // the output.
                paramValue.Value = animatorValue.GetBool(paramNameValue);
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Get/Get Animator Float Param", 
                         "Returns the value of an animator floating point parameter.", 
                         UnityDocsFunction = "Animator.GetFloat")]
    internal sealed class AnimatorGetFloatParamScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<UnityEngine.Animator> animator = new InputPort<UnityEngine.Animator>();

        [ScriptPortAttribute("paramName", "The parameter name.")]
        private InputPort<string> paramName = new InputPort<string>();

        [ScriptPortAttribute("paramValue", "The parameter value.")]
        private OutputPort<float> paramValue = new OutputPort<float>();

        protected override void OnExecuted()
        {
            UnityEngine.Animator animatorValue = animator.GetValue();
            string paramNameValue = paramName.GetValue();
            if (animatorValue != null)
            {
                // Same pattern as the bool getter, using GetFloat.
                paramValue.Value = animatorValue.GetFloat(paramNameValue);
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Get/Get Animator Int Param", 
                         "Returns the value of an animator integer parameter.", 
                         UnityDocsFunction = "Animator.GetInteger")]
    internal sealed class AnimatorGetIntParamScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<UnityEngine.Animator> animator = new InputPort<UnityEngine.Animator>();

        [ScriptPortAttribute("paramName", "The parameter name.")]
        private InputPort<string> paramName = new InputPort<string>();

        [ScriptPortAttribute("paramValue", "The parameter value.")]
        private OutputPort<int> paramValue = new OutputPort<int>();

        protected override void OnExecuted()
        {
            UnityEngine.Animator animatorValue = animator.GetValue();
            string paramNameValue = paramName.GetValue();
            if (animatorValue != null)
            {
                // Same pattern as the bool getter, using GetInteger.
                paramValue.Value = animatorValue.GetInteger(paramNameValue);
            }
            SetAsDone();
        }
    }

    #endregion

}
