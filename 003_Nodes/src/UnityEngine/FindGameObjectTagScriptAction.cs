using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Finds a game object in the scene with a specific tag.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/Find GameObject Tag", "Finds a game object in the scene with a specific tag.", UnityDocsFunction = "GameObject.FindWithTag")]
    internal sealed class FindGameObjectTagScriptAction : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            string tag = tagName.GetValue();

            // Get the value
            result.Value = GameObject.FindWithTag(tag);

            // We're done!
            SetAsDone();
        }

        /// <summary>The name of the tag.</summary>
        [ScriptPort("tagName", "The name of the tag that the object you want to find has.")]
        private InputPort<string> tagName = new InputPort<string>();

        /// <summary>The resulting game object.</summary>
        [ScriptPort("result", "The resulting game object, null if not found.")]
        private OutputPort<GameObject> result = new OutputPort<GameObject>();
    }
}
