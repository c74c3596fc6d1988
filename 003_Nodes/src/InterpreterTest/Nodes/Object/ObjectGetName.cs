using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Returns the name of a specific object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Get/Get Object Name", "Returns the name of a specific object.", UnityDocsFunction = "Object-name")]
	internal sealed class ObjectGetNameScriptAction : ScriptAction
	{
		/// <summary>
		/// The object to get the name from.
		/// </summary>
		[ScriptPort("object", "The object to get the name from.")] private InputPort<Object> obj = new InputPort<Object>();

		/// <summary>
		/// The name of the object.
		/// </summary>
		[ScriptPort("name", "The name of the object.")] private OutputPort<string> resultName = new OutputPort<string>();

		protected override void OnExecuted()
		{
			var target = obj.GetValue();
			if (target != null) { resultName.Value = target.name; }
			else { resultName.Value = string.Empty; }
			SetAsDone();
		}
	}
}
