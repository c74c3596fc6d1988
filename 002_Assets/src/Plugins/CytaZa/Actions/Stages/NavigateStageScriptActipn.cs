using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Exits the current scene and navigates to another stage.
    /// </summary>
	[ScriptNode(nodePath: "Actions/CytaZa/Flow/Navigate To Stage", nodeDesc: "Exits the current stage and navigates to another one.", AllowInFunctions = false, Flags = NodeFlags.HideOnFinishedTrigger, OldClassFullName = "CytaZa.NavigateStageScriptActipn")]
    sealed internal class NavigateStageScriptAction : ScriptAction
    {
        /// <summary>
        /// The index of the stage to navigate to
        /// </summary>
        [AllowOnlyPositive]
        [ScriptPort("stageIndex", "The index of the stage to navigate to.")]
        InputPort<int> stageIndex = new InputPort<int>(0);

        /// <summary>
        /// The background color.
        /// </summary>
        public override Color BackgroundColor
        {
            get
            {
                return new Color(1.0f, 0.5f, 0.25f, 1.0f);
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
            // We cant terminate immediately (as we need to run postsolve etc...
        }

        /// <summary>
        /// Updates the transition.
        /// </summary>
        /// <param name="dt"></param>
        public override void Update(float dt)
        {
            Stage.Script.NavigateToStage(stageIndex.GetValue());
        }
    }
}
