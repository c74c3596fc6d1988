/*
 * Runs a compiled script on a GameObject and forwards Unity's lifecycle, physics, scene and gizmo
 * callbacks to it as script events. Awake compiles the referenced text asset, writes the
 * inspector-stored public property values into the script's variables, activates the script at
 * stage 0 and registers this component with the script's actor named by ThisActorName. Before
 * invoking a script event, each handler calls CheckChangedStage, which recollects the cached
 * per-type event objects from the current stage whenever the stage index has moved; some handlers
 * then run the script's triggers. Serialized properties hold either a string or an object
 * reference, and ParseUtility resolves index lookups into the serializedObjects array while
 * strings are parsed. On destroy, the base class decides whether the script is disposed or handed
 * to the background executor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CytaZa
{
	/// <summary>
	/// A component that executes a script and receives events from Unity <see cref="MonoBehaviour"/>'s.
	/// </summary>
	[AddComponentMenu ("CytaZa/Script Component")]
	public sealed class ScriptComponent : ScriptHolder, IActorLink, ISerializationCallbackReceiver
	{
		/// <summary>
		/// Name passed to FindActor in Awake to get the actor this component registers with;
		/// ActorName reports the same value.
		/// </summary>
		internal const string ThisActorName = "this";

		/// <summary>The script.</summary>
		[SerializeField]
		[Tooltip ("The script to use.")]
		private ScriptBrowser script = null;

		/// <summary>An array of serialized public properties for this component.</summary>
		[SerializeField] private SerializedProperty[] serializedProps = null;

		/// <summary>An array of cached objects that are serialized in Unity.</summary>
		[SerializeField] private UnityEngine.Object[] serializedObjects = null;

		/// <summary>The script compiled from the referenced asset.</summary>
		[HideInInspector] private Script loadedScript = null;

		/// <summary>The actor belonging to this component.</summary>
		[HideInInspector] private ScriptActor componentActor = null;

		/// <summary>The script stage last evaluated.</summary>
		[HideInInspector] private int lastStageIndex = 0;

		/// <summary>True if this component has changed; used for Unity inspector code.</summary>
		[NonSerialized] private bool isDirty = false;

		// Cached event objects.
		OnUnityApplicationFocusScriptEvent onApplicationFocus = null;
		OnUnityApplicationPauseScriptEvent onApplicationPause = null;
		OnUnityApplicationQuitScriptEvent onApplicationQuit = null;
		OnUnityAwakeScriptEvent onAwake = null;
		OnUnityDestroyScriptEvent onDestroy = null;
		OnUnityDisableScriptEvent onDisable = null;
		OnUnityDrawGizmosScriptEvent onDrawGizmos = null;
		OnUnityDrawGizmosSelectedScriptEvent onDrawGizmosSelected = null;
		OnUnityEnableScriptEvent onEnable = null;
		OnUnityFixedUpdateScriptEvent onFixedUpdate = null;
		OnUnityLateUpdateScriptEvent onLateUpdate = null;
		OnUnitySceneLoadedScriptEvent onSceneLoaded = null;
		OnUnitySceneUnloadedScriptEvent onSceneUnloaded = null;
		OnUnityStartScriptEvent onStart = null;
		OnUnityCollisionEnter2DScriptEvent onCollisionEnter2D = null;
		OnUnityCollisionEnterScriptEvent onCollisionEnter = null;
		OnUnityCollisionExit2DScriptEvent onCollisionExit2D = null;
		OnUnityCollisionExitScriptEvent onCollisionExit = null;
		OnUnityCollisionStay2DScriptEvent onCollisionStay2D = null;
		OnUnityCollisionStayScriptEvent onCollisionStay = null;
		OnUnityTriggerEnter2DScriptEvent onTriggerEnter2D = null;
		OnUnityTriggerEnterScriptEvent onTriggerEnter = null;
		OnUnityTriggerExit2DScriptEvent onTriggerExit2D = null;
		OnUnityTriggerExitScriptEvent onTriggerExit = null;
		OnUnityTriggerStay2DScriptEvent onTriggerStay2D = null;
		OnUnityTriggerStayScriptEvent onTriggerStay = null;
		OnUnityUpdateScriptEvent onUpdate = null;

		/// <inheritdoc/>
		public override Script Script => loadedScript;

		/// <inheritdoc/>
		public override TextAsset ScriptAsset => script.scriptAsset;

		/// <inheritdoc/>
		public override Guid ScriptGuid => loadedScript != null ? loadedScript.Guid : script.ScriptGuid;

		/// <inheritdoc/>
		public override string InstanceName => name;

		/// <inheritdoc/>
		public string ActorName => ThisActorName;

		/// <inheritdoc/>
		public GameObject ActorObject => gameObject;

		/// <summary>
		/// Actor found in Awake; null if the script has no such actor or after OnDestroyed, and
		/// SendEvent returns false while it is null.
		/// </summary>
		internal ScriptActor ComponentActor => componentActor;

		/// <summary>
		/// True only while a compiled script exists and is active, so handlers that test it never
		/// touch loadedScript after a failed compile or after destruction.
		/// </summary>
		private bool CanInvoke => loadedScript != null && loadedScript.IsActive;

		/// <summary>
		/// This class only ever sets the flag to true, in OnAfterDeserialize and RevertValues;
		/// clearing it goes through this setter.
		/// </summary>
		internal bool IsDirty
		{
			get => isDirty;
			set => isDirty = value;
		}

		/// <summary>
		/// Hides the base Awake, so base.Awake is called explicitly to create the tracker and
		/// background executor instances before compiling. Without a text asset, or when any step
		/// throws, the error is logged and the component disables itself, which stops Update,
		/// LateUpdate and FixedUpdate.
		/// </summary>
		private void Awake()
		{
			base.Awake();

			TextAsset textAsset = script.scriptAsset;
			if (textAsset != null)
			{
				try
				{
					// Compiles with this component as owner; properties are deserialized before
					// Activate (0), so public variables already hold the inspector values when
					// stage 0 starts.
					loadedScript = RuntimeScriptCompiler.Compile (this, script.ScriptGuid, textAsset, name);

					// Deserialize.
					DeserializeProperties();

					// Activate the script.
					loadedScript.Activate (0);

					// Find the reference to this instance.
					componentActor = loadedScript.FindActor (ThisActorName);

					// Register to the element.
					if (componentActor != null)
					{
						componentActor.Register (this);
					}

					// Ensure event is refreshed.
					lastStageIndex = -1;
					// With lastStageIndex at -1, any non-negative current index differs, so the
					// cached events are collected here; the field's initial 0 would skip
					// collection if the script starts at stage 0 and leave every handler null.
					CheckChangedStage();

					// Execute awake event(s).
					if (onAwake != null)
					{
						// onAwake is null when stage 0 has no awake event; ExecuteTriggers runs
						// only after an event was actually invoked.
						onAwake.Invoke();
						loadedScript.ExecuteTriggers();
					}
				}
				catch (Exception e)
				{
					// The log calls pass this component as context, so the message is tied to its
					// object; the component is then disabled.
					Debug.LogErrorFormat (this, "Exception when loading the script: {0}", textAsset.name);
					Debug.LogException (e, this);
					enabled = false;
				}
			}
			else
			{
				Debug.LogError ("Unable to create script. You need to specify a script. Disable this component if you do not wish to use it.", this);
				enabled = false;
			}
		}

		/// <summary>
		/// Unity calls Reset when the component is added or reset in the editor; clearing
		/// serializedProps drops every stored property value.
		/// </summary>
		private void Reset()
		{
			RevertValues();
		}

		private void Start()
		{
			// The outer test reads the onStart cached before the stage check; if the stage changed
			// since Awake, CheckChangedStage may replace it, so it is tested again before the
			// call. The same double test appears in the callbacks below.
			if (CanInvoke && onStart != null)
			{
				CheckChangedStage();
				if (onStart != null)
				{
					onStart.Invoke();
					loadedScript.ExecuteTriggers();
				}
			}
		}

		private void OnEnable()
		{
			// base.OnEnable subscribes OnSceneLoaded and OnSceneUnloaded to SceneManager; it must
			// run on every enable because OnDisable unsubscribes them.
			base.OnEnable();

			// OnEnable runs right after Awake on an active object, so it sees the script Awake
			// activated; CanReceiveEvents is reopened on each later re-enable after OnDisable
			// closed it.
			if (loadedScript != null)
			{
				loadedScript.CanReceiveEvents = true;

				CheckChangedStage();
				if (onEnable != null)
				{
					onEnable.Invoke();
				}
			}
		}

		private void OnDisable()
		{
			// Unsubscribes the scene callbacks before the script stops receiving events.
			base.OnDisable();

			if (loadedScript != null && loadedScript.IsActive)
			{
				loadedScript.CanReceiveEvents = false;

				CheckChangedStage();
				if (onDisable != null)
				{
					onDisable.Invoke();
					loadedScript.ExecuteTriggers();
				}
				// Triggers run by the disable event may move the script to another stage, so the
				// stage is checked again to leave the cached events current for the next callback.
				CheckChangedStage();
			}
		}

		/// <summary>
		/// The base OnDestroy passes disposeScript false only when MarkShouldContinue was called
		/// and a script exists; that script has already been pushed to the background executor and
		/// must stay alive.
		/// </summary>
		protected override void OnDestroyed (bool disposeScript)
		{
			if (componentActor != null)
			{
				componentActor.Unregister (this);
				componentActor = null;
			}

			if (loadedScript != null)
			{
				// Events are closed before the destroy event fires; loadedScript is cleared in
				// both cases, so later SendEvent and SendMessage calls return false.
				loadedScript.CanReceiveEvents = false;

				CheckChangedStage();
				if (onDestroy != null)
				{
					onDestroy.Invoke();
					loadedScript.ExecuteTriggers();
				}

				if (disposeScript)
				{
					// Deactivate precedes Dispose; a script handed to the background executor
					// skips both.
					loadedScript.Deactivate();
					loadedScript.Dispose();
				}

				loadedScript = null;
			}
		}

		private void OnApplicationFocus (bool focusStatus)
		{
			if (CanInvoke && onApplicationFocus != null)
			{
				CheckChangedStage();
				if (onApplicationFocus != null) onApplicationFocus.Invoke(focusStatus);
			}
		}

		private void OnApplicationPause (bool pauseStatus)
		{
			if (CanInvoke && onApplicationPause != null)
			{
				CheckChangedStage();
				if (onApplicationPause != null) onApplicationPause.Invoke(pauseStatus);
			}
		}

		private void OnApplicationQuit()
		{
			if (CanInvoke && onApplicationQuit != null)
			{
				CheckChangedStage();
				if (onApplicationQuit != null) onApplicationQuit.Invoke();
			}
		}

		/// <summary>
		/// The only place in this class that calls loadedScript.Update, passing Time.deltaTime as
		/// the step; the update event is invoked before that step.
		/// </summary>
		private void Update()
		{
			if (loadedScript != null)
			{
				if (loadedScript.IsActive)
				{
					CheckChangedStage();
					if (onUpdate != null)
					{
						onUpdate.Invoke();
					}

					loadedScript.Update (Time.deltaTime);
				}
				else
				{
					// Script is no longer active, disable component.
					enabled = false;
				}
			}
			else
			{
				// Reached when Awake failed or the script was destroyed; disabling stops further
				// Update calls.
				enabled = false;
			}
		}

		private void LateUpdate()
		{
			// Unlike Update, LateUpdate and FixedUpdate leave the component enabled when the
			// script is inactive and simply skip.
			if (loadedScript != null && loadedScript.IsActive && onLateUpdate != null)
			{
				CheckChangedStage();

				if (onLateUpdate != null)
				{
					onLateUpdate.Invoke();
					loadedScript.ExecuteTriggers();
				}
			}
		}

		private void FixedUpdate()
		{
			if (loadedScript != null && loadedScript.IsActive && onFixedUpdate != null)
			{
				CheckChangedStage();

				if (onFixedUpdate != null)
				{
					onFixedUpdate.Invoke();
					loadedScript.ExecuteTriggers();
				}
			}
		}

		/// <inheritdoc/>
		protected override void OnSceneLoaded (Scene scene, LoadSceneMode mode)
		{
			// The script event fires before the base call refreshes the script's scene references.
			if (loadedScript != null && loadedScript.IsActive && onSceneLoaded != null)
			{
				CheckChangedStage();

				if (onSceneLoaded != null)
				{
					onSceneLoaded.Invoke(scene, mode);
					loadedScript.ExecuteTriggers();
				}
			}

			base.OnSceneLoaded (scene, mode);
		}

		/// <inheritdoc/>
		protected override void OnSceneUnloaded (Scene scene)
		{
			// As in OnSceneLoaded, the event fires before the base call refreshes scene
			// references.
			if (loadedScript != null && loadedScript.IsActive && onSceneUnloaded != null)
			{
				CheckChangedStage();

				if (onSceneUnloaded != null)
				{
					onSceneUnloaded.Invoke(scene);
					loadedScript.ExecuteTriggers();
				}
			}

			base.OnSceneUnloaded (scene);
		}

		/// <summary>
		/// Collision and trigger handlers test the same condition as CanInvoke and hand Unity's
		/// Collision or Collider object to the event unchanged.
		/// </summary>
		private void OnCollisionEnter (Collision collision)
		{
			if (loadedScript != null && loadedScript.IsActive && onCollisionEnter != null)
			{
				CheckChangedStage();
				if (onCollisionEnter != null) onCollisionEnter.Invoke(collision);
			}
		}

		private void OnCollisionExit (Collision collision)
		{
			if (loadedScript != null && loadedScript.IsActive && onCollisionExit != null)
			{
				CheckChangedStage();
				if (onCollisionExit != null) onCollisionExit.Invoke(collision);
			}
		}

		private void OnCollisionStay (Collision collision)
		{
			if (loadedScript != null && loadedScript.IsActive && onCollisionStay != null)
			{
				CheckChangedStage();
				if (onCollisionStay != null) onCollisionStay.Invoke(collision);
			}
		}

		/// <summary>
		/// The 2D variants receive Collision2D and Collider2D from Unity's 2D physics.
		/// </summary>
		private void OnCollisionEnter2D (Collision2D collision)
		{
			if (loadedScript != null && loadedScript.IsActive && onCollisionEnter2D != null)
			{
				CheckChangedStage();
				if (onCollisionEnter2D != null) onCollisionEnter2D.Invoke(collision);
			}
		}

		private void OnCollisionExit2D (Collision2D collision)
		{
			if (loadedScript != null && loadedScript.IsActive && onCollisionExit2D != null)
			{
				CheckChangedStage();
				if (onCollisionExit2D != null) onCollisionExit2D.Invoke(collision);
			}
		}

		private void OnCollisionStay2D (Collision2D collision)
		{
			if (loadedScript != null && loadedScript.IsActive && onCollisionStay2D != null)
			{
				CheckChangedStage();
				if (onCollisionStay2D != null) onCollisionStay2D.Invoke(collision);
			}
		}

		private void OnTriggerEnter (Collider collider)
		{
			if (loadedScript != null && loadedScript.IsActive && onTriggerEnter != null)
			{
				CheckChangedStage();
				if (onTriggerEnter != null) onTriggerEnter.Invoke(collider);
			}
		}

		private void OnTriggerExit (Collider collider)
		{
			if (loadedScript != null && loadedScript.IsActive && onTriggerExit != null)
			{
				CheckChangedStage();
				if (onTriggerExit != null) onTriggerExit.Invoke(collider);
			}
		}

		private void OnTriggerStay (Collider collider)
		{
			if (loadedScript != null && loadedScript.IsActive && onTriggerStay != null)
			{
				CheckChangedStage();
				if (onTriggerStay != null) onTriggerStay.Invoke(collider);
			}
		}

		private void OnTriggerEnter2D (Collider2D collider)
		{
			if (loadedScript != null && loadedScript.IsActive && onTriggerEnter2D != null)
			{
				CheckChangedStage();
				if (onTriggerEnter2D != null) onTriggerEnter2D.Invoke(collider);
			}
		}

		private void OnTriggerExit2D (Collider2D collider)
		{
			if (loadedScript != null && loadedScript.IsActive && onTriggerExit2D != null)
			{
				CheckChangedStage();
				if (onTriggerExit2D != null) onTriggerExit2D.Invoke(collider);
			}
		}

		private void OnTriggerStay2D (Collider2D collider)
		{
			if (loadedScript != null && loadedScript.IsActive && onTriggerStay2D != null)
			{
				CheckChangedStage();
				if (onTriggerStay2D != null) onTriggerStay2D.Invoke(collider);
			}
		}

		/// <summary>
		/// Unity can call gizmo callbacks in the editor outside play mode, where Awake has not run
		/// and loadedScript is null, so CanInvoke keeps them inert.
		/// </summary>
		private void OnDrawGizmos()
		{
			if (CanInvoke && onDrawGizmos != null)
			{
				CheckChangedStage();
				if (onDrawGizmos != null)
				{
					onDrawGizmos.Invoke();
					loadedScript.ExecuteTriggers();
				}
			}
		}

		private void OnDrawGizmosSelected()
		{
			if (CanInvoke && onDrawGizmosSelected != null)
			{
				CheckChangedStage();
				if (onDrawGizmosSelected != null)
				{
					onDrawGizmosSelected.Invoke();
					loadedScript.ExecuteTriggers();
				}
			}
		}

		/// <inheritdoc/>
		void ISerializationCallbackReceiver.OnBeforeSerialize()
		{
		}

		/// <inheritdoc/>
		void ISerializationCallbackReceiver.OnAfterDeserialize()
		{
			// Unity calls this after loading serialized data, so the component is marked dirty.
			isDirty = true;

			if (serializedProps != null)
			{
				// Each element is written through the array index; because SerializedProperty is a
				// struct, a foreach copy would leave the stored cache untouched. Clearing the
				// cache makes GetValue reparse value from its string.
				for (int c = 0; c < serializedProps.Length; ++c)
				{
					serializedProps[c].cachedValue = null;
				}
			}
		}

		/// <summary>
		/// Callers must ensure loadedScript is non-null, and every caller checks it first.
		/// Comparing indices limits the 27 lookups in CollectCachedEvents to one pass per stage
		/// change instead of one per callback.
		/// </summary>
		private void CheckChangedStage()
		{
			int current = loadedScript.CurrentStageIndex;

			if (current != lastStageIndex)
			{
				lastStageIndex = current;

				CollectCachedEvents();
			}
		}

		/// <summary>
		/// Every field is overwritten, so an event type missing from the new stage becomes null and
		/// its Unity callback does nothing until a later stage provides it.
		/// </summary>
		private void CollectCachedEvents()
		{
			// Gather all callback objects.
			onApplicationFocus = CollectEvent<OnUnityApplicationFocusScriptEvent>();
			onApplicationPause = CollectEvent<OnUnityApplicationPauseScriptEvent>();
			onApplicationQuit = CollectEvent<OnUnityApplicationQuitScriptEvent>();
			onAwake = CollectEvent<OnUnityAwakeScriptEvent>();
			onDestroy = CollectEvent<OnUnityDestroyScriptEvent>();
			onDisable = CollectEvent<OnUnityDisableScriptEvent>();
			onDrawGizmos = CollectEvent<OnUnityDrawGizmosScriptEvent>();
			onDrawGizmosSelected = CollectEvent<OnUnityDrawGizmosSelectedScriptEvent>();
			onEnable = CollectEvent<OnUnityEnableScriptEvent>();
			onFixedUpdate = CollectEvent<OnUnityFixedUpdateScriptEvent>();
			onLateUpdate = CollectEvent<OnUnityLateUpdateScriptEvent>();
			onSceneLoaded = CollectEvent<OnUnitySceneLoadedScriptEvent>();
			onSceneUnloaded = CollectEvent<OnUnitySceneUnloadedScriptEvent>();
			onStart = CollectEvent<OnUnityStartScriptEvent>();
			onCollisionEnter2D = CollectEvent<OnUnityCollisionEnter2DScriptEvent>();
			onCollisionEnter = CollectEvent<OnUnityCollisionEnterScriptEvent>();
			onCollisionExit2D = CollectEvent<OnUnityCollisionExit2DScriptEvent>();
			onCollisionExit = CollectEvent<OnUnityCollisionExitScriptEvent>();
			onCollisionStay2D = CollectEvent<OnUnityCollisionStay2DScriptEvent>();
			onCollisionStay = CollectEvent<OnUnityCollisionStayScriptEvent>();
			onTriggerEnter2D = CollectEvent<OnUnityTriggerEnter2DScriptEvent>();
			onTriggerEnter = CollectEvent<OnUnityTriggerEnterScriptEvent>();
			onTriggerExit2D = CollectEvent<OnUnityTriggerExit2DScriptEvent>();
			onTriggerExit = CollectEvent<OnUnityTriggerExitScriptEvent>();
			onTriggerStay2D = CollectEvent<OnUnityTriggerStay2DScriptEvent>();
			onTriggerStay = CollectEvent<OnUnityTriggerStayScriptEvent>();
			onUpdate = CollectEvent<OnUnityUpdateScriptEvent>();
		}

		/// <summary>
		/// Returns null when there is no script or no current stage, otherwise whatever the stage's
		/// FindEventOfType gives for T.
		/// </summary>
		private T CollectEvent<T>() where T : ScriptEvent
		{
			if (loadedScript != null)
			{
				ScriptStage stage = loadedScript.CurrentStage;
				if (stage != null)
				{
					return stage.FindEventOfType<T>();
				}
			}

			return default (T);
		}

		/// <summary>
		/// One ParseUtility over serializedObjects is shared by all properties, so any index lookup
		/// during parsing resolves into that array.
		/// </summary>
		private void DeserializeProperties()
		{
			if (serializedProps != null && loadedScript != null)
			{
				ScriptLibrary library = loadedScript.Library;
				ParseUtility parseUtility = new ParseUtility (serializedObjects);

				for (int c = 0; c < serializedProps.Length; ++c)
				{
					// Passed by ref so the cachedValue that GetValue stores lands in the array
					// element, not in a copy of the struct.
					DeserializeProperty (library, ref serializedProps[c], parseUtility);
				}
			}
		}

		private void DeserializeProperty (ScriptLibrary library, ref SerializedProperty property, IParseUtility parseUtility)
		{
			// A name that no longer matches a public variable only logs a warning;
			// CleanUnusedVariables is what removes such entries.
			IScriptVariable variable = loadedScript.FindVariable (property.name);
			if (variable != null && variable.IsPublic)
			{
				// GetValue fills cachedValue; the branch below then decides the value the variable
				// keeps: objValue if set, else the string parsed afresh, else null. Example: name
				// speed, value 3 and no object leaves the variable holding 3 parsed as its
				// InputType.
				object pVal = property.GetValue (library, variable.InputType, parseUtility);
				variable.SetValue (pVal);

				if (property.objValue != null)
				{
					variable.SetValue (property.objValue);
				}
				else if (!string.IsNullOrEmpty (property.value))
				{
					object value = ScriptUtility.ParseValue (null, loadedScript.Library, property.name, property.value, variable.InputType, false, false, parseUtility);
					variable.SetValue (value);
				}
				else
				{
					variable.SetValue (null);
				}
			}
			else
			{
				Debug.LogWarning (string.Format ("Unable to find public variable with name [{0}] in script.", property.name), this);
			}
		}

		/// <inheritdoc/>
		protected override void UpdateScriptGuid()
		{
			// Delegates to the browser, which holds the asset reference and its GUID.
			script.UpdateGuid();
		}

		/// <inheritdoc/>
		public void ActorConnect (ScriptActor actor)
		{
			// Ignore.
		}

		/// <inheritdoc/>
		public void ActorDisconnect (ScriptActor actor)
		{
			// Ignore.
		}

		/// <summary>Sends an event without arguments to the script.</summary>
		public void SendEvent (string eventName)
		{
			// Uses zero for both numeric arguments and no raw argument; the send result is
			// discarded.
			SendEvent (eventName, 0, 0, null);
		}

		/// <summary>Sends an event to the script.</summary>
		public bool SendEvent (string eventName, object argument)
		{
			// Convert the argument on our end.
			int argInt = 0;
			float argFloat = 0f;

			if (argument != null)
			{
				// An int is copied into the float; a float is rounded with Mathf.RoundToInt, so
				// 2.6f gives 3 and 2.6. Any other type, or null, leaves both numbers at 0 and
				// reaches the script only as the raw argument.
				if (argument is int)
				{
					argInt = Convert.ToInt32 (argument);
					argFloat = argInt;
				}
				else if (argument is float)
				{
					argFloat = Convert.ToSingle (argument);
					argInt = Mathf.RoundToInt (argFloat);
				}
			}

			// Send an event to the script.
			return SendEvent (eventName, argInt, argFloat, argument);
		}

		/// <summary>Sends an event to the script.</summary>
		public bool SendEvent (string eventName, int argumentInt, float argumentFloat, object argumentRaw)
		{
			// Send an event to the script.
			if (loadedScript != null && componentActor != null)
			{
				// Events are addressed to this component's actor; the result is false when
				// compilation failed, no such actor exists, or after destruction.
				return loadedScript.SendActorEvent (componentActor, eventName, argumentInt, argumentFloat, argumentRaw);
			}

			return false;
		}

		/// <summary>Purges serialized public properties.</summary>
		[ContextMenu ("Revert to Default")]
		internal void RevertValues()
		{
			// Null means no stored values, so DeserializeProperties and CleanUnusedVariables then
			// do nothing.
			serializedProps = null;
			isDirty = true;
		}

		/// <summary>Returns all serialized properties.</summary>
		internal SerializedProperty[] GetProperties()
		{
			return serializedProps;
		}

		/// <summary>Returns the serialized objects.</summary>
		internal UnityEngine.Object[] GetSerializedObjects()
		{
			return serializedObjects;
		}

		/// <summary>Sets the given serialized properties.</summary>
		internal void SetProperties (SerializedProperty[] properties)
		{
			// Stores the given array reference itself; later changes to that array show up here.
			serializedProps = properties;
		}

		/// <summary>Sets the serialized objects.</summary>
		internal void SetSerializedObjects (UnityEngine.Object[] objects)
		{
			serializedObjects = objects;
		}

		/// <summary>Cleans unused variables.</summary>
		internal bool CleanUnusedVariables()
		{
			// The temporary script is parsed from the asset on each call and disposed by the using
			// block; with no asset it is null and the method returns false.
			bool changed = false;

			using (Script tempScript = GetTempScript())
			{
				if (serializedProps != null && tempScript != null)
				{
					ScriptLibrary library = tempScript.Library;

					// Entries are kept in their original order, duplicates included, as long as
					// their name is a public variable.
					List<SerializedProperty> keep = new List<SerializedProperty> (serializedProps.Length);

					for (int c = 0; c < serializedProps.Length; ++c)
					{
						IScriptVariable variable = tempScript.FindVariable (serializedProps[c].name);
						if (variable != null && variable.IsPublic)
						{
							keep.Add (serializedProps[c]);
						}
					}

					// The array is replaced only when something was dropped; for 5 entries of
					// which 2 name removed variables, it becomes a 3-element array and the method
					// returns true.
					if (serializedProps.Length != keep.Count)
					{
						changed = true;

						serializedProps = keep.ToArray();
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// Sends a command to the script that will run if a matching function or procedure is found.
		/// </summary>
		public bool SendMessage (string messageName, params object[] arguments)
		{
			// Returns false without a script; otherwise the script's own SendMessage decides the
			// result.
			if (loadedScript != null)
				return loadedScript.SendMessage (messageName, arguments);
			return false;
		}

		/// <summary>
		/// A struct that stores a cached script property.
		/// </summary>
		[Serializable]
		internal struct SerializedProperty
		{
			/// <summary>The property's variable name.</summary>
			[SerializeField]
			public string name;
			/// <summary>The property's serialized value.</summary>
			[SerializeField]
			public string value;
			/// <summary>The property's serialized object value.</summary>
			[SerializeField]
			public UnityEngine.Object objValue;
			/// <summary>The cached object value; must be null for serialization.</summary>
			[NonSerialized]
			internal object cachedValue;

			/// <summary>Constructor.</summary>
			public SerializedProperty (string name, string value)
			{
				// Each constructor sets at most one of value and objValue; GetValue prefers
				// objValue when both are present.
				this.name = name;
				this.value = value;
				this.objValue = null;
				this.cachedValue = null;
			}

			/// <summary>Constructor.</summary>
			public SerializedProperty (string name, string value, object cachedValue)
			{
				this.name = name;
				this.value = value;
				this.objValue = null;
				this.cachedValue = cachedValue;
			}

			/// <summary>Constructor.</summary>
			public SerializedProperty (string name, UnityEngine.Object value)
			{
				this.name = name;
				this.value = null;
				this.objValue = value;
				this.cachedValue = null;
			}

			/// <summary>Gets a value.</summary>
			public object GetValue (ScriptLibrary library, Type valueType, IParseUtility parseUtility, bool ignoreCache = false)
			{
				// Priority: objValue, then cachedValue unless ignoreCache, then value parsed and
				// cached. As a struct method, the cache write persists only when called on a
				// variable such as an array element, not on a copy.
				if (objValue != null)
				{
					return objValue;
				}
				else if (!ignoreCache && cachedValue != null)
				{
					return cachedValue;
				}
				else if (!string.IsNullOrEmpty (value))
				{
					// With ignoreCache true the string is always reparsed, and the fresh result
					// replaces the cache.
					object val = ScriptUtility.ParseValue (null, library, name, value, valueType, false, false, parseUtility);
					cachedValue = val;
					return val;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Default resource tracker class.
		/// </summary>
		internal class ParseUtility : IParseUtility
		{
			/// <summary>Gets or sets the objects.</summary>
			public UnityEngine.Object[] Objects
			{
				get => objects;
				set => objects = value;
			}

			public bool EnableTracking
			{
				// Tracking is on exactly when the list exists; setting true starts a new empty
				// list, discarding earlier indices, and setting false drops it.
				get => trackedIndices != null;
				set => trackedIndices = value ? new List<int>() : null;
			}

			/// <summary>
			/// Returns a fresh array of the recorded indices, or null when tracking is off.
			/// </summary>
			public int[] TrackedIndices => trackedIndices != null ? trackedIndices.ToArray() : null;

			private UnityEngine.Object[] objects = null;
			private List<int> trackedIndices = null;

			/// <summary>Constructor.</summary>
			public ParseUtility (UnityEngine.Object[] objects)
			{
				this.objects = objects;
			}

			/// <summary>Finds an object by the given index.</summary>
			public UnityEngine.Object FindObjectByIndex (int index)
			{
				// A null array or an index outside 0 to Length-1 returns null and records nothing;
				// each valid index is recorded once, in order of first request.
				if (objects != null && index >= 0 && index < objects.Length)
				{
					if (trackedIndices != null)
					{
						if (!trackedIndices.Contains (index))
						{
							trackedIndices.Add (index);
						}
					}

					return objects[index];
				}
				else
				{
					return null;
				}
			}
		}
	}
}
