using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Sets the name of a specific object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Set/Set Object Name", "Sets the name of a specific object.", UnityDocsFunction = "Object-name")]
	internal sealed class ObjectSetNameScriptAction : ScriptAction
	{
		/// <summary>
		/// The object to set the name of.
		/// </summary>
		[ScriptPort("object", "The object to set the name of.")] private InputPort<Object> obj = new InputPort<Object>();

		/// <summary>
		/// The name of the object.
		/// </summary>
		[ScriptPort("name", "The name of the object.")] private InputPort<string> objName = new InputPort<string>();

		protected override void OnExecuted()
		{
			var target = obj.GetValue();
			var targetName = objName.GetValue();
			if (target != null && !string.IsNullOrEmpty(targetName)) { target.name = targetName; }
			SetAsDone();
		}
	}
}
