using System;
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Clones a game object.
    /// </summary>
    [ScriptNode("Actions/Unity/Objects/Game Object/GameObject Instantiate", "Clones a game object.", UnityDocsFunction = "Object.Instantiate")]
    internal sealed class GameObjectInstantiateScriptAction : ScriptAction
    {
        /// <summary>
        /// OnExecuted, the action does stuff now!
        /// </summary>
        protected override void OnExecuted()
        {
            GameObject objectPrefab = prefab.GetValue();
            if (objectPrefab != null)
            {
                if (useCustomPos.GetValue())
                {
                    Vector3 targetSpawnPos = spawnPos.GetValue();
                    Quaternion targetSpawnRot = spawnRot.GetValue();

                    // Instantiate
                    newObject.Value = GameObject.Instantiate(objectPrefab, targetSpawnPos, targetSpawnRot);
                }
                else
                {
                    // Instantiate
                    newObject.Value = GameObject.Instantiate(objectPrefab);
                }
            }
            else
            {
                newObject.Value = null;
            }

            // We're done!
            SetAsDone();
        }

        /// <summary>The prefab to instantiate.</summary>
        [ScriptPort("prefab", "The prefab to instantiate.")]
        private InputPort<GameObject> prefab = new InputPort<GameObject>();

        /// <summary>If we wish to use a custom position.</summary>
        [ScriptPort("useCustomPos", "If we wish to instantiate at a custom position and rotation.")]
        private InputPort<bool> useCustomPos = new InputPort<bool>();

        /// <summary>The custom spawn pos.</summary>
        [ScriptPort("position", "The position to instantiate at.")]
        private InputPort<Vector3> spawnPos = new InputPort<Vector3>();

        /// <summary>The custom spawn rot.</summary>
        [ScriptPort("rotation", "The rotation to instantiate at.")]
        private InputPort<Quaternion> spawnRot = new InputPort<Quaternion>(Quaternion.identity);

        /// <summary>The new object to instantiate.</summary>
        [ScriptPort("newObject", "The new instantiated object.")]
        private OutputPort<GameObject> newObject = new OutputPort<GameObject>();
    }
}
