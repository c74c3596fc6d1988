using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Returns the active state of a specific game object.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/Get/Get GameObject Active", "Returns the active state of a specific game object.", UnityDocsFunction = "GameObject-activeSelf")]
    internal sealed class GameObjectGetActiveScriptAction : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            GameObject objectValue = gameObject.GetValue();
            // Unity's overloaded equality also treats a destroyed object as null, so this covers
            // destroyed objects as well as unset ones.
            if (objectValue != null)
            {
                // activeSelf is this object's own flag only; it can be true while an inactive
                // parent keeps the object inactive in the scene.
                active.Value = objectValue.activeSelf;
            }
            else
            {
                active.Value = false;
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>The game object.</summary>
        [ScriptPort("gameObject", "The game object to get the active state from.")]
        private InputPort<GameObject> gameObject = new InputPort<GameObject>();

        /// <summary>The active state.</summary>
        [ScriptPort("active", "The active state (true = on, false = off).")]
        private OutputPort<bool> active = new OutputPort<bool>();
    }
}
