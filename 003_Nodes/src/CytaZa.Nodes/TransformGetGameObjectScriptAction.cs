/*
 * Script node that outputs the GameObject a Transform belongs to, or null when no Transform is
 * supplied.
 */
using UnityEngine;


namespace CytaZa
{
    [ScriptNode("Actions/Unity/Components/Transforms/Transform/Get/Get Transform Game Object", "Returns the game object of a specific transform.", UnityDocsFunction="Transform-gameObject")]
    internal sealed class TransformGetGameObjectScriptAction : ScriptAction
    {
        [ScriptPort("transform", "The transform to get the game object from.")]
        private InputPort<Transform> transform = new InputPort<Transform>();
        [ScriptPort("gameObject", "The game object of the transform.")]
        private OutputPort<GameObject> gameObject = new OutputPort<GameObject>();

        protected override void OnExecuted()
        {
            Transform transformValue = this.transform.GetValue();
            // Both branches assign the output, so a null input clears any GameObject left from an
            // earlier run instead of keeping it.
            if (transformValue != null)
            {
                this.gameObject.Value = transformValue.gameObject;
            }
            else
            {
                this.gameObject.Value = null;
            }

            this.SetAsDone();
        }
    }
}
