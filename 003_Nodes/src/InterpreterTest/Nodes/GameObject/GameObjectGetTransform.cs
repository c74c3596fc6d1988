using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Returns the transform of a specific game object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Game Object/Get/Get GameObject Transform", "Returns the transform of a specific game object.", UnityDocsFunction = "GameObject-transform")]
	internal sealed class GameObjectGetTransformScriptAction : ScriptAction
	{
		/// <summary>
		/// The game object to get the transform from.
		/// </summary>
		[ScriptPort("gameObject", "The game object to get the transform from.")] private InputPort<GameObject> gameObject = new InputPort<GameObject>();

		/// <summary>
		/// The transform of the game object.
		/// </summary>
		[ScriptPort("transform", "The transform of the game object.")] private OutputPort<Transform> transform = new OutputPort<Transform>();

		protected override void OnExecuted()
		{
			var target = gameObject.GetValue();
			if (target != null) { transform.Value = target.transform; }
			else { transform.Value = null; }
			SetAsDone();
		}
	}
}
