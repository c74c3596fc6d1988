/*
 * Flow node that moves the stage script on to the next stage. The move happens in Update rather
 * than OnExecuted, and the node cannot repeat and is not allowed inside functions.
 */
using System;

namespace CytaZa
{
    [ScriptNode("Actions/CytaZa/Flow/Stage Exit", "Exits the current stage and moves on to the next one in order.", AllowInFunctions = false, Flags = NodeFlags.HideOnFinishedTrigger)]
    internal sealed class StageExitScriptAction : ScriptAction
    {
        public override float NodeWidth
        {
            get { return 100f; }
        }

        public override UnityEngine.Color BackgroundColor
        {
            get { return new UnityEngine.Color(1.0f, 0.5f, 0.25f, 1.0f); }
        }

        public override bool CanRepeat
        {
            get { return false; }
        }

        protected override void OnExecuted()
        {
        }

        public override void Update(float dt)
        {
            // This call is made on every Update this node receives, not only the first.
            Stage.Script.NavigateToNextStage();
        }
    }
}
