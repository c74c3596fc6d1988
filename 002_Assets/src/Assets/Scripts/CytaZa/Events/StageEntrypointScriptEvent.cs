/*
 * Event node that starts a stage's flow. OnStageInitialized raises the event with the given
 * executor, and the attribute allows one per stage and none in functions.
 */
using System;
using UnityEngine;

namespace CytaZa
{
	[ScriptNode("Events/Entrypoint/Stage Entrypoint", "An event that occurs on the initialization of the stage.", AllowInFunctions = false, Flags = ScriptNode.NodeFlags.AllowOnlyOne)]
	internal sealed class StageEntrypointScriptEvent : ScriptEvent
	{
		public override float NodeWidth
		{
			get
			{
				return 150.0f;
			}
		}

		internal void OnStageInitialized(IScriptExecutor executor)
		{
			OnEventOccured(executor);
		}
	}
}
