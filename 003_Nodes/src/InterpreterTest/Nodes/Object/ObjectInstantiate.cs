using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// Clones a unity object.
	/// </summary>
	[ScriptNode("Actions/Unity/Objects/Object/Object Instantiate", "Clones a unity object.", UnityDocsFunction = "Object.Instantiate")]
	internal sealed class ObjectInstantiateScriptAction : ScriptAction
	{
		/// <summary>
		/// The original object to instantiate.
		/// </summary>
		[ScriptPort("original", "The original object to instantiate.")] private InputPort<Object> original = new InputPort<Object>();

		/// <summary>
		/// If we wish to instantiate at a custom position and rotation.
		/// </summary>
		[ScriptPort("useCustomPos", "If we wish to instantiate at a custom position and rotation.")] private InputPort<bool> useCustomPos = new InputPort<bool>();

		/// <summary>
		/// The position to instantiate at.
		/// </summary>
		[ScriptPort("position", "The position to instantiate at.")] private InputPort<Vector3> spawnPos = new InputPort<Vector3>();

		/// <summary>
		/// The rotation to instantiate at.
		/// </summary>
		[ScriptPort("rotation", "The rotation to instantiate at.")] private InputPort<Quaternion> spawnRot = new InputPort<Quaternion>(Quaternion.identity);

		/// <summary>
		/// The new instantiated object.
		/// </summary>
		[ScriptPort("newObject", "The new instantiated object.")] private OutputPort<Object> newObject = new OutputPort<Object>();

		protected override void OnExecuted()
		{
			var targetObj = original.GetValue();
			if (targetObj != null)
			{
				if (useCustomPos.GetValue())
				{
					var pos = spawnPos.GetValue();
					var rot = spawnRot.GetValue();
					newObject.Value = Object.Instantiate(targetObj, pos, rot);
				}
				else
				{
					newObject.Value = Object.Instantiate(targetObj);
				}
			}
			else
			{
				newObject.Value = null;
			}
			SetAsDone();
		}
	}
}
