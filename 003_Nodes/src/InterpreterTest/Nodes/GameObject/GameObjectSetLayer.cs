using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Sets the layer of a specific game object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Game Object/Set/Set GameObject Layer", "Sets the layer of a specific game object.", UnityDocsFunction = "GameObject-layer")]
	internal sealed class GameObjectSetLayerScriptAction : ScriptAction
	{
		/// <summary>
		/// The game object to set the layer of.
		/// </summary>
		[ScriptPort("gameObject", "The game object to set the layer of.")] private InputPort<GameObject> gameObject = new InputPort<GameObject>();

		/// <summary>
		/// The layer of the game object.
		/// </summary>
		[GameObjLayer][ScriptPort("layer", "The layer of the game object.")] private InputPort<int> layer = new InputPort<int>(0);

		protected override void OnExecuted()
		{
			var target = gameObject.GetValue();
			var l = layer.GetValue();
			if (target != null && (l >= 0 && l < 32)) { target.layer = l; }
			SetAsDone();
		}
	}
}
