using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Finds a game object in the scene with a name or path.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/Find GameObject", "Finds a game object in the scene with a name or path.", UnityDocsFunction = "GameObject.Find")]
    internal sealed class FindGameObjectScriptAction : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            string pathString = nameOrPath.GetValue();
            bool abs = absolutePath.GetValue();

            // Get the path
            if (!string.IsNullOrEmpty(pathString))
            {
                // Make sure it's properly formatted
                if (abs && pathString[0] != '/')
                {
                    pathString = '/' + pathString;
                }

                // Do it
                result.Value = GameObject.Find(pathString);
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>The name or path to the object you want to find.</summary>
        [ScriptPort("nameOrPath", "The name or path to the object you want to find.")]
        private InputPort<string> nameOrPath = new InputPort<string>();

        /// <summary>If the path is absolute.</summary>
        [ScriptPort("absolutePath", "If the path specified is absolute.")]
        private InputPort<bool> absolutePath = new InputPort<bool>(false);

        /// <summary>The resulting game object.</summary>
        [ScriptPort("result", "The resulting game object, null if not found.")]
        private OutputPort<GameObject> result = new OutputPort<GameObject>();
    }
}
