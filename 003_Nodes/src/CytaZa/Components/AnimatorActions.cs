/*
 * Wraps a few Animator members as graph nodes, each a sealed ScriptAction whose port fields are
 * tagged with ScriptPortAttribute and whose class carries a menu path in ScriptNodeAttribute. On
 * execution every node reads its input ports with GetValue, acts on the animator only if one was
 * supplied, and calls SetAsDone as its last step on both branches. A missing animator is never an
 * error here: the getter substitutes a default output and the setters do nothing. The nodes share
 * no state and need no call order among themselves.
 */
using UnityEngine;

namespace CytaZa
{
    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Get/Get Animator Speed", "Returns the playback speed of an animator.", UnityDocsFunction = "Animator-speed")]
    internal sealed class AnimatorGetSpeedScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<Animator> animator = new InputPort<Animator>();
        [ScriptPortAttribute("speed", "The animator playback speed.")]
        private OutputPort<float> speed = new OutputPort<float>();

        protected override void OnExecuted()
        {
            Animator anim = animator.GetValue();
            // Unity overloads == for its objects, so a destroyed Animator also compares equal to
            // null and takes the fallback branch.
            if (anim != null)
            {
                speed.Value = anim.speed;
            }
            else
            {
                // The fallback is 1, which is normal playback speed, not 0. A graph that scales a
                // duration by this output therefore leaves it unchanged when no animator is
                // connected.
                speed.Value = 1f;
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Set/Set Animator Bool Param", "Sets an animator boolean parameter.", UnityDocsFunction = "Animator.SetBool")]
    internal sealed class AnimatorSetBoolParamScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<Animator> animator = new InputPort<Animator>();
        [ScriptPortAttribute("paramName", "The parameter name.")]
        private InputPort<string> paramName = new InputPort<string>();
        [ScriptPortAttribute("paramValue", "The parameter value.")]
        private InputPort<bool> paramValue = new InputPort<bool>();

        protected override void OnExecuted()
        {
            Animator anim = animator.GetValue();
            // All three inputs are fetched before the null check, so they are read even when the
            // animator is missing and nothing gets set.
            var param = paramName.GetValue();
            var value = paramValue.GetValue();
            if (anim != null)
            {
                // The name is passed through unchecked. Whether it matches a parameter of the
                // right type is left entirely to the Animator.
                anim.SetBool(param, value);
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Set/Set Animator Float Param", "Sets an animator floating point parameter.", UnityDocsFunction = "Animator.SetFloat")]
    internal sealed class AnimatorSetFloatParamScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<Animator> animator = new InputPort<Animator>();
        [ScriptPortAttribute("paramName", "The parameter name.")]
        private InputPort<string> paramName = new InputPort<string>();
        [ScriptPortAttribute("paramValue", "The parameter value.")]
        private InputPort<float> paramValue = new InputPort<float>();

        protected override void OnExecuted()
        {
            Animator anim = animator.GetValue();
            var param = paramName.GetValue();
            var value = paramValue.GetValue();
            if (anim != null)
            {
                anim.SetFloat(param, value);
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Set/Set Animator Int Param", "Sets an animator integer parameter.", UnityDocsFunction = "Animator.SetInteger")]
    internal sealed class AnimatorSetIntParamScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<Animator> animator = new InputPort<Animator>();
        [ScriptPortAttribute("paramName", "The parameter name.")]
        private InputPort<string> paramName = new InputPort<string>();
        [ScriptPortAttribute("paramValue", "The parameter value.")]
        private InputPort<int> paramValue = new InputPort<int>();

        protected override void OnExecuted()
        {
            Animator anim = animator.GetValue();
            var param = paramName.GetValue();
            var value = paramValue.GetValue();
            if (anim != null)
            {
                anim.SetInteger(param, value);
            }
            SetAsDone();
        }
    }

    [ScriptNodeAttribute("Actions/Unity/Components/Animator/Set/Set Animator Speed", "Sets the playback speed of an animator.", UnityDocsFunction = "Animator-speed")]
    internal sealed class AnimatorSetSpeedScriptAction : ScriptAction
    {
        [ScriptPortAttribute("animator", "The animator.")]
        private InputPort<Animator> animator = new InputPort<Animator>();
        [ScriptPortAttribute("speed", "The animator playback speed. 1 is normal playback speed.")]
        private InputPort<float> speed = new InputPort<float>(1f);

        protected override void OnExecuted()
        {
            Animator anim = animator.GetValue();
            float value = speed.GetValue();
            if (anim != null)
            {
                // The value is applied as given, with no clamping. For example, 0.5 plays at half
                // speed and 0 freezes the animation.
                anim.speed = value;
            }
            SetAsDone();
        }
    }
}
