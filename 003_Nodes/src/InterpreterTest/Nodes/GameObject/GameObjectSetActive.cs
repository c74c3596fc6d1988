using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Sets the active state of a specific game object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Game Object/Set/Set GameObject Active", "Sets the active state of a specific game object.", UnityDocsFunction = "GameObject.SetActive")]
	internal sealed class GameObjectSetActiveScriptAction : ScriptAction
	{
		/// <summary>
		/// The game object to set the active state of.
		/// </summary>
		[ScriptPort("gameObject", "The game object to set the active state of.")] private InputPort<GameObject> gameObject = new InputPort<GameObject>();

		/// <summary>
		/// The active state (true = on, false = off).
		/// </summary>
		[ScriptPort("active", "The active state (true = on, false = off).")] private InputPort<bool> active = new InputPort<bool>(true);

		protected override void OnExecuted()
		{
			var target = gameObject.GetValue();
			var state = active.GetValue();
			if (target != null) { target.SetActive(state); }
			SetAsDone();
		}
	}
}
