using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CytaZa
{
	/// <summary>Provides a common interface for components that own scripts.</summary>
	public abstract class ScriptHolder : MonoBehaviour, IScriptHolder
	{
		[NonSerialized] private bool hasCachedGuid = false;
		[NonSerialized] private Guid cachedGuid = Guid.Empty;
		/// <summary>True if we should continue executing the script after its owner is destroyed.</summary>
		[NonSerialized] private bool shouldContinueAfterDestroy = false;

		/// <summary>Returns the script this holder is referencing.</summary>
		public abstract Script Script { get; }

		/// <summary>Returns the serialized script asset this holder is referencing.</summary>
		public abstract TextAsset ScriptAsset { get; }

		/// <summary>Returns the name of the object this holder should display.</summary>
		public abstract string InstanceName { get; }

		/// <summary>Indicates if the script held by this instance is currently active.</summary>
		public virtual bool ScriptActive
		{
			get
			{
				Script Script = this.Script;
				return Script != null ? Script.IsActive : false;
			}
		}

		/// <summary>Returns the script's GUID; may query the asset we reference.</summary>
		public virtual Guid ScriptGuid
		{
			get
			{
				Script Script = this.Script;
				if (Script != null)
				{
					return Script.Guid;
				}
				else
				{
					if (hasCachedGuid) return cachedGuid;

					TextAsset textAsset = ScriptAsset;
					if (textAsset != null)
					{
						hasCachedGuid = true;
						cachedGuid = ScriptFileUtility.GetGuidFromFile (textAsset);
						return cachedGuid;
					}
					else
					{
						return Guid.Empty;
					}
				}
			}
		}

		/// <summary>
		/// Creates a temporary script instance.
		/// This script is NOT parsed by the library and must be parsed manually by adding it.
		/// </summary>
		public Script GetTempScript()
		{
			// Create temp script.
			TextAsset textAsset = ScriptAsset;
			if (textAsset != null)
			{
				string assetNameLower = textAsset.name.ToLower();
				Script tempScript = new Script (true, false, Guid.Empty, assetNameLower, InstanceName + "(TEMPORARY)");
				tempScript.Owner = this;
				tempScript.ParseTextAsset (textAsset);
				return tempScript;
			}

			return null;
		}

		/// <summary>Mark the script to continue its execution after this object is destroyed.</summary>
		public void MarkShouldContinue()
		{
			shouldContinueAfterDestroy = true;
		}

		/// <summary>Invokes a function on the script.</summary>
		public ScriptInvocation InvokeFunction (string functionName, bool strict, params object[] args)
		{
			var script = Script;
			if (script != null)
			{
				return script.InvokeFunction (functionName, strict, args);
			}

			return null;
		}

		/// <summary>Performs the awake; called optionally in derived classes when ready.</summary>
		protected void Awake()
		{
			// Unity tracker.
			CytaZaUnityTracker.CreateInstance();

			// Background executor.
			ScriptBackgroundExecutor.CreateInstance();
		}

		/// <summary>Registers for scene events; called optionally in derived classes when ready.</summary>
		protected void OnEnable()
		{
			// Register for events.
			SceneManager.sceneLoaded += OnSceneLoaded;
			SceneManager.sceneUnloaded += OnSceneUnloaded;
		}

		/// <summary>Unregisters from scene events; called optionally in derived classes when ready.</summary>
		protected void OnDisable()
		{
			// Unregister for events.
			SceneManager.sceneLoaded -= OnSceneLoaded;
			SceneManager.sceneUnloaded -= OnSceneUnloaded;
		}

		/// <summary>Destroys the script related to this object.</summary>
		protected void OnDestroy()
		{
			Script Script = this.Script;
			if (Script != null && shouldContinueAfterDestroy)
			{
				// Hand over to the background executor; don't dispose.
				ScriptBackgroundExecutor.PushScript (Script);

				OnDestroyed (false);
			}
			else
			{
				OnDestroyed (true);
			}
		}

		/// <summary>Refreshes the script's scene references since the scene changed.</summary>
		protected virtual void OnSceneLoaded (Scene scene, LoadSceneMode mode)
		{
			Script Script = this.Script;

			if (Script != null)
			{
				Script.RefreshSceneReferences();
			}
		}

		/// <summary>Refreshes the script's scene references since the scene changed.</summary>
		protected virtual void OnSceneUnloaded (Scene scene)
		{
			Script Script = this.Script;

			if (Script != null)
			{
				Script.RefreshSceneReferences();
			}
		}

		/// <summary>Implemented by derived classes when this instance is destroyed.</summary>
		protected abstract void OnDestroyed (bool disposeScript);

		/// <summary>Called by the editor when this script's GUID needs to be updated.</summary>
		internal void UpdateScriptGuidInternal()
		{
			UpdateScriptGuid();
		}

		/// <summary>Called by the editor when this script's GUID needs to be updated.</summary>
		protected abstract void UpdateScriptGuid();
	}
}
