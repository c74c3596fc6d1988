/*
 * Steps scripts and invocations once per frame from a hidden GameObject that survives scene loads.
 * The push methods add items to pending lists under a lock. UpdateScripts moves pending items into
 * the active lists under the same locks, then updates each live item and drops finished ones.
 * Update only runs after CreateInstance has made the host object, and CleanUp on quit disposes or
 * releases both pending and active items.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CytaZa
{
	[AddComponentMenu("")]
	sealed class ScriptBackgroundExecutor : MonoBehaviour
	{
		static ScriptBackgroundExecutor instance = null;
		/// <summary>
		/// Only the pending lists are accessed under a lock; the active lists are read and changed
		/// without one.
		/// </summary>
		static List<Script> newScriptList = new List<Script>();
		static List<Script> scriptList = new List<Script>();
		static List<ScriptInvocation> newInvocationList = new List<ScriptInvocation>();
		static List<ScriptInvocation> invocationList = new List<ScriptInvocation>();

		#region MonoBehaviour.
		private void OnApplicationQuit()
		{
			CleanUp();
		}
		private void Update()
		{
			UpdateScripts(Time.deltaTime);
		}
		#endregion

		#region Internal.
		internal static void CleanUp()
		{
			lock(newScriptList)
			{
				for(int i=0; i<newScriptList.Count; i++)
					newScriptList[i].Dispose();
				newScriptList.Clear();
			}
			for(int i=0; i<scriptList.Count; i++)
				scriptList[i].Dispose();
			scriptList.Clear();
			lock(newInvocationList)
			{
				for(int i=0; i<newInvocationList.Count; i++)
					newInvocationList[i].Release();
				newInvocationList.Clear();
			}
			for(int i=0; i<invocationList.Count; i++)
				invocationList[i].Release();
			invocationList.Clear();
		}
		internal static void UpdateScripts(float dt)
		{
			lock(newScriptList)
			{
				if(newScriptList.Count > 0)
				{
					// Contains checks stop an item that is already active from being added a
					// second time.
					for(int i=0; i<newScriptList.Count; i++)
						if(scriptList.Contains(newScriptList[i]) == false)
							scriptList.Add(newScriptList[i]);
					newScriptList.Clear();
				}
			}
			lock(newInvocationList)
			{
				if(newInvocationList.Count > 0)
				{
					for(int i=0; i<newInvocationList.Count; i++)
						if(invocationList.Contains(newInvocationList[i]) == false)
							invocationList.Add(newInvocationList[i]);
					newInvocationList.Clear();
				}
			}
			for(int i=0; i<scriptList.Count; i++)
			{
				Script script = scriptList[i];
				if(script.IsActive)
					script.Update(dt);
				else
				{                       //Remove no longer active scripts.
					// Decrementing i makes the loop revisit the slot that the next item shifts
					// into, so that item is not skipped.
					scriptList.RemoveAt(i--);
					script.Dispose();
				}
			}
			for(int i=0; i<invocationList.Count; i++)
			{
				if(!invocationList[i].Finished)
					invocationList[i].Update(dt);
				else
				{
					// A finished invocation gets its completion callback once, just before it
					// leaves the list.
					invocationList[i].OnInvokationDone();
					invocationList.RemoveAt(i--);
				}
			}
		}
		internal static void CreateInstance()
		{
			if(instance == null)
			{
				GameObject go = new GameObject("__CYTAZA_EXECUTOR__", typeof(ScriptBackgroundExecutor));
				// HideAndDontSave keeps the host object out of the hierarchy and out of saved
				// scenes.
				go.hideFlags = HideFlags.HideAndDontSave;
				instance = go.GetComponent<ScriptBackgroundExecutor>();
				DontDestroyOnLoad(instance);
			}
		}
		internal static void PushScript(Script script)
		{
			lock(newScriptList)
			{
				// Inactive scripts and scripts that are already pending are ignored, and a staged
				// script has its Owner cleared.
				if(script.IsActive && newScriptList.Contains(script) == false)
				{
					script.DeactivateAfterStageExit();
					script.Owner = null;
					newScriptList.Add(script);
				}
			}
		}
		internal static void PushInvocation(ScriptInvocation invocation)
		{
			lock(newInvocationList)
			{
				if(!invocation.Finished && newInvocationList.Contains(invocation) == false)
				{
					newInvocationList.Add(invocation);
				}
			}
		}
		#endregion
	}
}
