using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the animator of a specific game object.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/Get/Get GameObject Animator", "Returns the animator of a specific game object.")]
    internal sealed class GameObjectGetAnimatorScriptAction : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            // GetComponentInChildren checks this object first, then its children.
            GameObject objectValue = gameObject.GetValue();
            if (objectValue != null)
            {
                // Without includeInactive, only active objects are searched; the result is null
                // when no animator is found.
                animator.Value = objectValue.GetComponentInChildren<Animator>();
            }
            else
            {
                // The output is cleared so an animator from an earlier run does not stay in the
                // port.
                animator.Value = null;
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>The game object.</summary>
        [ScriptPort("gameObject", "The game object to get the animator from.")]
        private InputPort<GameObject> gameObject = new InputPort<GameObject>();

        /// <summary>The animator of the game object.</summary>
        [ScriptPort("animator", "The animator of the game object.")]
        private OutputPort<Animator> animator = new OutputPort<Animator>();
    }
}
