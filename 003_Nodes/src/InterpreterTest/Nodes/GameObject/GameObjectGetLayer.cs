using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Returns the layer of a specific game object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Game Object/Get/Get GameObject Layer", "Returns the layer of a specific game object.", UnityDocsFunction = "GameObject-layer")]
	internal sealed class GameObjectGetLayerScriptAction : ScriptAction
	{
		/// <summary>
		/// The game object to get the layer from.
		/// </summary>
		[ScriptPort("gameObject", "The game object to get the layer from.")] private InputPort<GameObject> gameObject = new InputPort<GameObject>();

		/// <summary>
		/// The layer of the game object.
		/// </summary>
		[ScriptPort("layer", "The layer of the game object.")] private OutputPort<int> layer = new OutputPort<int>();

		protected override void OnExecuted()
		{
			var target = gameObject.GetValue();
			if (target != null) { layer.Value = target.layer; }
			else { layer.Value = 0; }
			SetAsDone();
		}
	}
}
