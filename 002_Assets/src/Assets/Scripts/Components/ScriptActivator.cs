/*
 * Compiles the script asset picked in the inspector when the component starts, can activate it
 * right away, and then ticks it every frame while it is active. Enabling or disabling the
 * component turns event delivery to the loaded script on or off. Destroying the component can
 * deactivate and dispose the script. A missing asset or a compile failure disables the component.
 */
using System;
using UnityEngine;

namespace CytaZa
{
	/// <summary>
	/// A <see cref="MonoBehaviour"/> scripting class that contains a <see cref="Script"/> and
	/// automatically runs it.
	/// </summary>
	[AddComponentMenu("CytaZa/Script Activator")]
	public sealed class ScriptActivator : ScriptHolder
	{
		public override Script Script => loadedScript;
		public override TextAsset ScriptAsset => script.scriptAsset;
		/// <summary>
		/// Before Start has compiled a script, this falls back to the browser's GUID, so a GUID is
		/// available before loading.
		/// </summary>
		public override Guid ScriptGuid => loadedScript != null ? loadedScript.Guid : script.ScriptGuid;
		public override string InstanceName => name;

		[SerializeField][Tooltip("If the script is activated at start.")]
		private bool activateAtStart = true;

		[SerializeField][Tooltip("If this object is not to be destroyed on scene change.")]
		private bool dontDestroyOnSceneChange = false;

		[SerializeField][Tooltip("The script to use.")]
		private ScriptBrowser script = null;

		private Script loadedScript = null;

		private void Start()
		{
			if (dontDestroyOnSceneChange)
			{
				DontDestroyOnLoad(this);
			}

			TextAsset asset = script.scriptAsset;
			if (asset != null)
			{
				try
				{
					// If this call throws, loadedScript stays null, and Update, Activate and
					// Deactivate then do nothing.
					loadedScript = RuntimeScriptCompiler.Compile(this, script.ScriptGuid, asset, this.name);

					if (activateAtStart)
					{
						loadedScript.Activate(0);
					}
				}
				catch (Exception e)
				{
					Debug.LogErrorFormat(this, "Exception when loading the script: {0}", asset.name);
					Debug.LogException(e, this);
					base.enabled = false;
				}
			}
			else
			{
				Debug.LogError("Unable to create script. You need to specify a script. Disable this activator if you do not wish to use it.", this);
				base.enabled = false;
			}
		}

		private void OnEnable()
		{
			base.OnEnable();
			if (loadedScript != null)
			{
				loadedScript.CanReceiveEvents = true;
			}
		}

		private void OnDisable()
		{
			base.OnDisable();
			if (loadedScript != null)
			{
				loadedScript.CanReceiveEvents = false;
			}
		}

		/// <summary>
		/// When disposeScript is false, only the reference is dropped and the script is left
		/// running. Otherwise events are switched off first, then the script is deactivated and
		/// disposed.
		/// </summary>
		protected override void OnDestroyed(bool disposeScript)
		{
			if (loadedScript != null)
			{
				if (disposeScript)
				{
					loadedScript.CanReceiveEvents = false;
					loadedScript.Deactivate();
					loadedScript.Dispose();
				}
				loadedScript = null;
			}
		}

		private void Update()
		{
			// Ticks the script only while it is active, passing the seconds elapsed since the last
			// frame.
			if (loadedScript != null && loadedScript.IsActive)
			{
				loadedScript.Update(Time.deltaTime);
			}
		}

		public void Activate()
		{
			if (loadedScript != null)
			{
				loadedScript.Activate(0);
			}
		}

		public void Deactivate()
		{
			if (loadedScript != null)
			{
				loadedScript.Deactivate();
			}
		}

		protected override void UpdateScriptGuid()
		{
			script.UpdateGuid();
		}
	}
}
