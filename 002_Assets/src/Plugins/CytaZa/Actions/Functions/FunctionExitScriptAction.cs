using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Exits the current function.
    /// </summary>
	[ScriptNode(nodePath: "Actions/CytaZa/Flow/Function Exit", nodeDesc: "Exits a function.", AllowInStages = false, Flags = NodeFlags.HideOnFinishedTrigger)]
    sealed internal class FunctionExitScriptAction : ScriptAction
    {
        /// <summary>
        /// If we want to wait one frame.
        /// </summary>
        [ScriptPort("waitOneFrame", "If you want to be save and wait one frame to make sure things have been executed before exiting. Deactivate for faster output.")]
        InputPort<bool> waitOneFrame = new InputPort<bool>(true);

        /// <summary>
        /// The node width.
        /// </summary>
		public override float NodeWidth
		{
			get
			{
                return 200.0f;
			}
		}

        /// <summary>
        /// The background color.
        /// </summary>
        public override Color BackgroundColor
        {
            get
            {
                return ActiveBreakpoint ? base.BackgroundColor : new Color(1.0f, 0.5f, 0.25f, 1.0f);
            }
        }

        /// <summary>
        /// If this node can repeat.
        /// </summary>
        public override bool CanRepeat { get { return false; } }

        /// <summary>
        /// Called when the link is executed.
        /// </summary>
        protected override void OnExecuted()
        {
            // Send stop...
            if(!waitOneFrame.GetValue())
            {
                Stage.Function.SetAsDone();
            }
        }

        /// <summary>
        /// Updates the transition.
        /// </summary>
        /// <param name="dt"></param>
        public override void Update(float dt)
        {
            Stage.Function.SetAsDone();
        }
    }
}
