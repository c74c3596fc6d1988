// Part of the Unity stand-in: stands in for Unity's player loop, Time, messages, coroutines and Invoke, and holds the stand-in's own host API (EngineHost).
//
// Host API (not Unity's; a host program or a test drives the stand-in through it):
//   EngineHost.RunFrame()          runs one frame: advance Time; FixedUpdate steps (each followed by WaitForFixedUpdate
//                                  coroutines); Start for new components; Update; coroutines (yield null, WaitForSeconds,
//                                  CustomYieldInstruction, AsyncOperation, nested IEnumerator, Coroutine); Invoke/InvokeRepeating;
//                                  LateUpdate; OnRenderImage on the components of enabled cameras; OnGUI;
//                                  WaitForEndOfFrame coroutines; then the frame's destroys and a pending scene load.
//   EngineHost.RunFrames(n)        runs n frames.
//   EngineHost.Reset()             destroys every object, resets Time, PlayerPrefs, Input, scenes and every setting below to
//                                  its default, so a test starts clean. Event subscribers (Application.logMessageReceived,
//                                  SceneManager.sceneLoaded, ...) are kept.
// Settings (plain static fields/properties; set them before or between frames):
//   EngineHost.DeltaTime           length of one frame in seconds (default 1/60). Time.deltaTime = DeltaTime * Time.timeScale.
//                                  FixedUpdate runs as in Unity: as many fixed steps (Time.fixedDeltaTime, default 0.02) as
//                                  fit in the time that passed, so with the defaults some frames have none; set
//                                  DeltaTime = Time.fixedDeltaTime for exactly one per frame.
//   EngineHost.Platform            Application.platform (default: the running OS's player platform)
//   EngineHost.IsEditor            Application.isEditor (default false)
//   EngineHost.IsPlaying           Application.isPlaying (default true)
//   EngineHost.IsFocused           Application.isFocused (default true; SetApplicationFocus also sends OnApplicationFocus)
//   EngineHost.IsDebugBuild        Debug.isDebugBuild (default true)
//   EngineHost.SystemLanguage      Application.systemLanguage (default English)
//   EngineHost.PersistentDataPath  Application.persistentDataPath (default <temp>/UnityStandIn/PersistentData, created on use)
//   EngineHost.StreamingAssetsPath Application.streamingAssetsPath (default <app base>/StreamingAssets)
//   EngineHost.DataPath            Application.dataPath (default <app base>)
//   EngineHost.ResourcesFolder     folder Resources.Load reads from (default <app base>/Resources); a file loads as a TextAsset
//   EngineHost.ScreenWidth/Height  Screen.width/height (default 1920 x 1080)
//   EngineHost.StartSceneName      name of the scene opened by Reset (default "Main")
//   EngineHost.BuildScenes         scene names in build order: a scene's buildIndex, LoadScene(int) (default: empty)
//   EngineHost.LayerNames          the 32 layer names (LayerMask.LayerToName / NameToLayer)
//   EngineHost.SetKey(key, down), EngineHost.SetMouseButton(button, down), EngineHost.MousePosition, EngineHost.SetAxis(name, value)
//                                  the input that Input reports (GetKeyDown/Up are true in the first frame after a change).
//   EngineHost.SetApplicationFocus(bool), EngineHost.SetApplicationPause(bool)  send OnApplicationFocus/OnApplicationPause.
//   EngineHost.QuitRequested       true once Application.Quit has run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>The stand-in's own host API: runs frames and holds the settings a host sets. See the top of this file.</summary>
	public static partial class EngineHost
	{
		public static float DeltaTime = 1f / 60f;
		public static RuntimePlatform Platform = DefaultPlatform();
		public static bool IsEditor = false;
		public static bool IsPlaying = true;
		public static bool IsFocused = true;
		public static bool IsDebugBuild = true;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static string PersistentDataPath = DefaultPersistentDataPath();
		public static string StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string DataPath = AppContext.BaseDirectory;
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static int ScreenWidth = 1920;
		public static int ScreenHeight = 1080;
		public static string StartSceneName = "Main";
		public static List<string> BuildScenes = new List<string>();
		public static string[] LayerNames = DefaultLayerNames();
		public static Vector3 MousePosition = Vector3.zero;
		public static bool QuitRequested { get; internal set; }

		internal static bool s_InFrame;

		private static RuntimePlatform DefaultPlatform()
		{
			if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
			if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
			return RuntimePlatform.LinuxPlayer;
		}

		private static string DefaultPersistentDataPath()
		{
			return Path.Combine(Path.GetTempPath(), "UnityStandIn", "PersistentData");
		}

		private static string[] DefaultLayerNames()
		{
			string[] names = new string[32];
			for (int i = 0; i < names.Length; i++) names[i] = "";
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			return names;
		}

		public static void SetKey(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void SetMouseButton(int button, bool down) { Input.SetKey(KeyCode.Mouse0 + button, down); }
		public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }

		/// <summary>Runs one frame of the player loop.</summary>
		public static void RunFrame()
		{
			if (s_InFrame) throw new InvalidOperationException("RunFrame called from inside a frame.");
			s_InFrame = true;
			try
			{
				// destroys asked for between frames take effect before the frame runs
				Engine.FlushDestroys();
				SceneManager.ProcessPendingLoads();

				Time.BeginFrame(DeltaTime);
				SceneManager.ProcessAsyncOperations();

				// fixed steps
				while (Time.NextFixedStep())
				{
					Engine.RunStarts();
					Engine.CallOnAll("FixedUpdate");
					Coroutines.RunFixedPass();
				}
				Time.EndFixedSteps();

				Engine.RunStarts();
				Engine.CallOnAll("Update");
				Coroutines.RunUpdatePass();
				Invokes.Run();
				Engine.CallOnAll("LateUpdate");
				Engine.RenderCameras();
				Engine.CallOnAll("OnGUI");
				Coroutines.RunEndOfFramePass();

				Engine.FlushDestroys();
				SceneManager.ProcessPendingLoads();
				Application.ProcessPendingQuit();
				Input.EndFrame();
			}
			finally
			{
				s_InFrame = false;
			}
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) RunFrame();
		}

		/// <summary>Destroys every object and puts Time, PlayerPrefs, Input, scenes and the settings back to their defaults.</summary>
		public static void Reset()
		{
			s_InFrame = false;
			Engine.DestroyEverything();
			Coroutines.Clear();
			Invokes.Clear();
			Time.Reset();
			PlayerPrefs.DeleteAll();
			Input.Reset();
			Resources.ClearCache();

			DeltaTime = 1f / 60f;
			Platform = DefaultPlatform();
			IsEditor = false;
			IsPlaying = true;
			IsFocused = true;
			IsDebugBuild = true;
			SystemLanguage = SystemLanguage.English;
			PersistentDataPath = DefaultPersistentDataPath();
			StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
			DataPath = AppContext.BaseDirectory;
			ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
			ScreenWidth = 1920;
			ScreenHeight = 1080;
			StartSceneName = "Main";
			BuildScenes = new List<string>();
			LayerNames = DefaultLayerNames();
			MousePosition = Vector3.zero;
			QuitRequested = false;
			Application.ResetState();

			SceneManager.ResetScenes();
		}

		/// <summary>Sets Application.isFocused and sends OnApplicationFocus to every active script.</summary>
		public static void SetApplicationFocus(bool focus)
		{
			IsFocused = focus;
			Engine.CallOnAll("OnApplicationFocus", focus);
			Application.RaiseFocusChanged(focus);
		}

		/// <summary>Sends OnApplicationPause to every active script.</summary>
		public static void SetApplicationPause(bool pause)
		{
			Engine.CallOnAll("OnApplicationPause", pause);
		}
	}

	/// <summary>Frame timing. The host sets the frame length with EngineHost.DeltaTime.</summary>
	public static partial class Time
	{
		private static double s_Time;
		private static double s_UnscaledTime;
		private static double s_FixedTime;
		private static double s_LevelLoadTime;
		private static float s_DeltaTime;
		private static float s_UnscaledDeltaTime;
		private static int s_FrameCount;
		private static bool s_InFixedStep;
		private static float s_FixedDeltaTime = 0.02f;
		private static float s_TimeScale = 1f;
		private static float s_MaximumDeltaTime = 1f / 3f;
		internal static int s_FixedStepCount;

		public static float time => s_InFixedStep ? (float)s_FixedTime : (float)s_Time;
		public static double timeAsDouble => s_InFixedStep ? s_FixedTime : s_Time;
		public static float deltaTime => s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime;
		public static float unscaledTime => (float)s_UnscaledTime;
		public static double unscaledTimeAsDouble => s_UnscaledTime;
		public static float unscaledDeltaTime => s_UnscaledDeltaTime;
		/// <summary>
		/// smoothDeltaTime returns the plain scaled frame delta here, with no smoothing. Unity
		/// averages deltaTime over recent frames, so the two differ when frame lengths vary.
		/// </summary>
		public static float smoothDeltaTime => s_DeltaTime;
		public static float fixedTime => (float)s_FixedTime;
		public static double fixedTimeAsDouble => s_FixedTime;
		/// <summary>
		/// This returns the fixed-step time, which advances with scaled time. Unity's
		/// fixedUnscaledTime ignores Time.timeScale, so the two differ whenever timeScale is not 1.
		/// For example, with timeScale 0.5, the default 1/60 s frames and 0.02 fixed steps, after
		/// 60 frames s_Time is 0.5 and 25 steps give 0.5 here, where Unity's unscaled value would
		/// be about 1.
		/// </summary>
		public static float fixedUnscaledTime => (float)s_FixedTime;
		public static float fixedUnscaledDeltaTime => s_FixedDeltaTime;
		public static int frameCount => s_FrameCount;
		public static bool inFixedTimeStep => s_InFixedStep;
		/// <summary>In the stand-in this is the unscaled frame time, so that runs are repeatable.</summary>
		public static float realtimeSinceStartup => (float)s_UnscaledTime;
		public static double realtimeSinceStartupAsDouble => s_UnscaledTime;
		public static float timeSinceLevelLoad => (float)(s_Time - s_LevelLoadTime);

		public static float fixedDeltaTime
		{
			get { return s_FixedDeltaTime; }
			set { s_FixedDeltaTime = Math.Max(value, 0.0001f); }
		}

		public static float timeScale
		{
			get { return s_TimeScale; }
			set
			{
				if (value < 0f) throw new ArgumentException("Time.timeScale can't be negative.");
				s_TimeScale = value;
			}
		}

		public static float maximumDeltaTime
		{
			get { return s_MaximumDeltaTime; }
			set { s_MaximumDeltaTime = value; }
		}

		internal static void BeginFrame(float unscaledDelta)
		{
			s_FrameCount++;
			s_UnscaledDeltaTime = unscaledDelta;
			s_UnscaledTime += unscaledDelta;
			s_DeltaTime = Math.Min(unscaledDelta, s_MaximumDeltaTime) * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static bool NextFixedStep()
		{
			if (s_TimeScale <= 0f) return false;
			if (s_FixedTime + s_FixedDeltaTime <= s_Time + 1e-6)
			{
				s_FixedTime += s_FixedDeltaTime;
				s_InFixedStep = true;
				s_FixedStepCount++;
				return true;
			}
			return false;
		}

		internal static void EndFixedSteps() { s_InFixedStep = false; }

		internal static void MarkLevelLoad() { s_LevelLoadTime = s_Time; }

		internal static void Reset()
		{
			s_Time = 0; s_UnscaledTime = 0; s_FixedTime = 0; s_LevelLoadTime = 0;
			s_DeltaTime = 0f; s_UnscaledDeltaTime = 0f; s_FrameCount = 0; s_InFixedStep = false;
			s_FixedDeltaTime = 0.02f; s_TimeScale = 1f; s_MaximumDeltaTime = 1f / 3f; s_FixedStepCount = 0;
		}
	}

	#region Yield instructions

	public partial class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yield it to wait for it to finish.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal enum Wait { None, NextFrame, Seconds, Fixed, EndOfFrame, Custom, Async, Child }

		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal Wait m_Wait;
		internal int m_WaitFrame;
		internal int m_WaitFixedStep;
		internal double m_WaitUntil;
		internal object m_WaitObject;
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine() { }
	}

	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed partial class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	/// <summary>Waits for the given seconds of unscaled time (the stand-in's real time is the frames' unscaled time).</summary>
	public partial class WaitForSecondsRealtime : CustomYieldInstruction
	{
		private double m_WaitUntil = -1;

		public WaitForSecondsRealtime(float time) { waitTime = time; }

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (m_WaitUntil < 0) m_WaitUntil = Time.realtimeSinceStartupAsDouble + waitTime;
				bool wait = Time.realtimeSinceStartupAsDouble < m_WaitUntil;
				if (!wait) m_WaitUntil = -1;
				return wait;
			}
		}

		public override void Reset() { m_WaitUntil = -1; }
	}

	public sealed partial class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;
		public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting => !m_Predicate();
	}

	public sealed partial class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;
		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
		public override bool keepWaiting => m_Predicate();
	}

	/// <summary>An operation that completes over frames (scene loads). Yield it to wait for it.</summary>
	public partial class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		internal float m_Progress;
		private Action<AsyncOperation> m_Completed;

		public bool isDone => m_IsDone;
		public float progress => m_Progress;
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add
			{
				if (m_IsDone) value(this);
				else m_Completed += value;
			}
			remove { m_Completed -= value; }
		}

		internal void Complete()
		{
			m_IsDone = true;
			m_Progress = 1f;
			Action<AsyncOperation> handler = m_Completed;
			m_Completed = null;
			if (handler != null)
			{
				try { handler(this); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	#endregion

	/// <summary>Finds and calls messages by name, like Unity: on the most-derived declaration, public or not.</summary>
	internal static partial class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The methods of that name declared on the most-derived user class that declares one.</summary>
		internal static MethodInfo[] Find(Type type, string name)
		{
			var key = (type, name);
			lock (s_Cache)
			{
				MethodInfo[] found;
				if (s_Cache.TryGetValue(key, out found)) return found;
				found = Array.Empty<MethodInfo>();
				Assembly engine = typeof(Object).Assembly;
				for (Type t = type; t != null && t.Assembly != engine; t = t.BaseType)
				{
					List<MethodInfo> list = null;
					foreach (MethodInfo m in t.GetMethods(Flags))
					{
						if (m.Name != name || m.IsGenericMethodDefinition) continue;
						(list ?? (list = new List<MethodInfo>())).Add(m);
					}
					if (list != null) { found = list.ToArray(); break; }
				}
				s_Cache[key] = found;
				return found;
			}
		}

		internal static bool HasMessage(Object target, string name)
		{
			return Find(target.GetType(), name).Length > 0;
		}

		private static MethodInfo Pick(MethodInfo[] methods, object[] args)
		{
			MethodInfo fallback = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == args.Length)
				{
					bool ok = true;
					for (int i = 0; i < ps.Length && ok; i++)
					{
						object a = args[i];
						Type pt = ps[i].ParameterType;
						ok = a == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(a);
					}
					if (ok) return m;
				}
				if (ps.Length == 0) fallback = m;
				else if (ps.Length == 1 && args.Length == 0 && fallback == null) fallback = m;
			}
			return fallback;
		}

		/// <summary>Calls the message if the target has it. Exceptions are logged as Unity does. Returns whether one was found.</summary>
		internal static bool TryInvoke(Object target, string name, object[] args, out object result, bool startCoroutine = true)
		{
			result = null;
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo method = Pick(methods, args);
			if (method == null) return false;
			ParameterInfo[] ps = method.GetParameters();
			object[] callArgs;
			if (ps.Length == 0) callArgs = null;
			else if (ps.Length == args.Length) callArgs = args;
			else
			{
				callArgs = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					callArgs[i] = i < args.Length ? args[i] : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
				}
			}
			try
			{
				result = method.Invoke(target, callArgs);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e, target);
				return true;
			}
			if (startCoroutine && result is IEnumerator routine && target is MonoBehaviour mb && mb != null)
			{
				Coroutines.Start(mb, routine, null);
			}
			return true;
		}

		internal static bool Send(Object target, string name, params object[] args)
		{
			object result;
			return TryInvoke(target, name, args ?? Array.Empty<object>(), out result);
		}
	}

	/// <summary>The stand-in's object registry and lifecycle.</summary>
	internal static partial class Engine
	{
		[ThreadStatic] internal static GameObject s_ConstructingGameObject;

		private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<ScriptableObject> s_ScriptableObjects = new List<ScriptableObject>();
		private static readonly List<(Object obj, double due)> s_DestroyQueue = new List<(Object, double)>();

		internal static GameObject[] GameObjectsSnapshot() { return s_GameObjects.ToArray(); }

		#region GameObjects and components

		internal static void RegisterGameObject(GameObject go)
		{
			s_GameObjects.Add(go);
			go.m_Scene = SceneManager.ActiveSceneData;
			GameObject prev = s_ConstructingGameObject;
			s_ConstructingGameObject = go;
			try
			{
				Transform t = (Transform)Activator.CreateInstance(typeof(Transform), true);
				t.m_GameObject = go;
				go.m_Transform = t;
				go.m_Components.Add(t);
			}
			finally
			{
				s_ConstructingGameObject = prev;
			}
			go.m_Scene.roots.Add(go.m_Transform);
		}

		internal static Component AddComponent(GameObject go, Type type, bool runMessages)
		{
			if (go == null || go.m_Destroyed) throw new MissingReferenceException("The GameObject has been destroyed but you are still trying to access it.");
			if (type == null) throw new ArgumentNullException("componentType");
			if (!typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent asking for invalid type " + type.FullName, go);
				return null;
			}
			if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				Debug.LogError("Cannot add component of type '" + type.Name + "' because it is abstract.", go);
				return null;
			}
			if (type == typeof(Transform)) return go.m_Transform;
			if (type.IsDefined(typeof(DisallowMultipleComponent), true))
			{
				foreach (Component existing in go.m_Components)
				{
					if (!existing.m_Destroyed && Attributes.DisallowsTogether(existing.GetType(), type))
					{
						Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!", go);
						return null;
					}
				}
			}

			// [RequireComponent]: add what is missing first
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed == null || needed == type) continue;
					if (go.GetComponent(needed) == null)
					{
						if (needed.IsAbstract) continue;
						AddComponent(go, needed, runMessages);
					}
				}
			}

			Component component = CreateComponent(go, type);
			if (runMessages) SyncComponent(component);
			return component;
		}

		/// <summary>Constructs a component of the type on the GameObject (the constructor sees it as its object) and registers it.</summary>
		private static Component CreateComponent(GameObject go, Type type)
		{
			Component component;
			GameObject prev = s_ConstructingGameObject;
			s_ConstructingGameObject = go;
			try
			{
				component = (Component)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			finally
			{
				s_ConstructingGameObject = prev;
			}
			component.m_GameObject = go;
			go.m_Components.Add(component);
			if (component is MonoBehaviour mb) s_Behaviours.Add(mb);
			return component;
		}

		/// <summary>Brings a component's Awake/OnEnable/OnDisable up to date with its GameObject's active state and its enabled flag.</summary>
		internal static void SyncComponent(Component c)
		{
			if (c.m_Destroyed || c.m_GameObject == null) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			GameObject go = c.m_GameObject;
			if (go.activeInHierarchy)
			{
				if (!mb.m_Awoken)
				{
					mb.m_Awoken = true;
					Messages.Send(mb, "Awake");
				}
				if (mb.m_Destroyed) return;
				if (mb.m_Enabled && !mb.m_EnableCalled && go.activeInHierarchy)
				{
					mb.m_EnableCalled = true;
					Messages.Send(mb, "OnEnable");
				}
				else if (!mb.m_Enabled && mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					Messages.Send(mb, "OnDisable");
				}
			}
			else
			{
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					Messages.Send(mb, "OnDisable");
				}
				Coroutines.StopAll(mb);
			}
		}

		/// <summary>Brings every component of a GameObject and its children up to date with their active state.</summary>
		internal static void SyncHierarchy(GameObject go)
		{
			if (go == null || go.m_Destroyed) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				SyncComponent(c);
			}
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
			{
				SyncHierarchy(child.m_GameObject);
			}
		}

		internal static void DetachTransform(Transform t)
		{
			if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			else t.m_GameObject.m_Scene?.roots.Remove(t);
		}

		internal static void AttachTransform(Transform t)
		{
			if (t.m_Parent != null)
			{
				t.m_Parent.m_Children.Add(t);
				SetScene(t.m_GameObject, t.m_Parent.m_GameObject.m_Scene);
			}
			else
			{
				t.m_GameObject.m_Scene?.roots.Add(t);
			}
		}

		internal static void SetScene(GameObject go, SceneData scene)
		{
			go.m_Scene = scene;
			foreach (Transform child in go.m_Transform.m_Children) SetScene(child.m_GameObject, scene);
		}

		internal static List<Transform> SiblingsOf(Transform t)
		{
			if (t.m_Parent != null) return t.m_Parent.m_Children;
			return t.m_GameObject.m_Scene?.roots;
		}

		internal static ScriptableObject CreateScriptableObject(Type type, ScriptableObject copyFrom)
		{
			if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("Instance of " + type + " couldn't be created because it is not a (non-abstract) ScriptableObject.");
				return null;
			}
			ScriptableObject so;
			try
			{
				so = (ScriptableObject)Activator.CreateInstance(type, true);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException ?? e;
			}
			s_ScriptableObjects.Add(so);
			if (copyFrom != null)
			{
				if (copyFrom is ISerializationCallbackReceiver before)
				{
					try { before.OnBeforeSerialize(); }
					catch (Exception e) { Debug.LogException(e, copyFrom); }
				}
				Cloning.CopyObject(copyFrom, so, new Dictionary<Object, Object>());
				if (so is ISerializationCallbackReceiver after)
				{
					try { after.OnAfterDeserialize(); }
					catch (Exception e) { Debug.LogException(e, so); }
				}
			}
			Messages.Send(so, "Awake");
			if (!so.m_Destroyed) Messages.Send(so, "OnEnable");
			return so;
		}

		internal static Type FindTypeByName(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name, false);
				if (t != null) return t;
			}
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t != null && t.Name == name) return t;
				}
			}
			return null;
		}

		#endregion

		#region Destroy

		internal static void QueueDestroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.", obj);
				return;
			}
			s_DestroyQueue.Add((obj, Time.timeAsDouble + Math.Max(0f, t)));
		}

		internal static void FlushDestroys()
		{
			while (true)
			{
				double now = Time.timeAsDouble;
				List<Object> due = new List<Object>();
				for (int i = 0; i < s_DestroyQueue.Count; i++)
				{
					if (s_DestroyQueue[i].due <= now + 1e-9)
					{
						due.Add(s_DestroyQueue[i].obj);
						s_DestroyQueue.RemoveAt(i);
						i--;
					}
				}
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.", obj);
			}
			else if (obj is Component c) DestroyComponent(c);
			else if (obj is ScriptableObject so)
			{
				Messages.Send(so, "OnDisable");
				Messages.Send(so, "OnDestroy");
				so.m_Destroyed = true;
				s_ScriptableObjects.Remove(so);
			}
			else obj.m_Destroyed = true;
		}

		private static void CollectTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.m_Children) CollectTree(child.m_GameObject, list);
		}

		private static void DestroyGameObject(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			CollectTree(root, tree);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.m_EnableCalled && !mb.m_Destroyed)
					{
						mb.m_EnableCalled = false;
						Messages.Send(mb, "OnDisable");
					}
				}
			}
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
					{
						Messages.Send(mb, "OnDestroy");
					}
				}
			}
			if (!root.m_Destroyed) DetachTransform(root.m_Transform);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.m_Components)
				{
					c.m_Destroyed = true;
					if (c is MonoBehaviour mb)
					{
						Coroutines.StopAll(mb);
						Invokes.Cancel(mb, null);
						s_Behaviours.Remove(mb);
					}
				}
				go.m_Destroyed = true;
				s_GameObjects.Remove(go);
			}
		}

		private static void DestroyComponent(Component c)
		{
			GameObject go = c.m_GameObject;
			if (go != null)
			{
				foreach (Component other in go.m_Components)
				{
					if (other == c || other.m_Destroyed) continue;
					foreach (RequireComponent req in other.GetType().GetCustomAttributes(typeof(RequireComponent), true))
					{
						foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
						{
							if (needed == null || !needed.IsInstanceOfType(c)) continue;
							int count = 0;
							foreach (Component k in go.m_Components) if (!k.m_Destroyed && needed.IsInstanceOfType(k)) count++;
							if (count <= 1)
							{
								Debug.LogError("Can't remove " + c.GetType().Name + " because " + other.GetType().Name + " depends on it", c);
								return;
							}
						}
					}
				}
			}
			if (c is MonoBehaviour mb)
			{
				if (mb.m_EnableCalled)
				{
					mb.m_EnableCalled = false;
					Messages.Send(mb, "OnDisable");
				}
				if (mb.m_Awoken && !mb.m_Destroyed) Messages.Send(mb, "OnDestroy");
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb, null);
				s_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
			go?.m_Components.Remove(c);
		}

		/// <summary>Destroys every GameObject of the given scene at once.</summary>
		internal static void DestroyScene(SceneData scene)
		{
			foreach (Transform root in scene.roots.ToArray())
			{
				DestroyNow(root.m_GameObject);
			}
		}

		internal static void DestroyEverything()
		{
			foreach (GameObject go in s_GameObjects.ToArray())
			{
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
				{
					try { DestroyNow(go); }
					catch (Exception e) { Debug.LogException(e); }
				}
			}
			foreach (ScriptableObject so in s_ScriptableObjects.ToArray())
			{
				try { DestroyNow(so); }
				catch (Exception e) { Debug.LogException(e); }
			}
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_ScriptableObjects.Clear();
			s_DestroyQueue.Clear();
		}

		#endregion

		#region Player loop

		private static bool IsRunnable(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy && mb.m_Awoken;
		}

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Started && IsRunnable(mb))
				{
					mb.m_Started = true;
					Messages.Send(mb, "Start");
				}
			}
		}

		/// <summary>Calls a message on every started, enabled script of an active GameObject.</summary>
		internal static void CallOnAll(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started && IsRunnable(mb) && Messages.HasMessage(mb, message))
				{
					Messages.Send(mb, message, args);
				}
			}
		}

		/// <summary>Calls a message on every script of active GameObjects, started or not, enabled or not.</summary>
		internal static void CallOnAllActive(string message, params object[] args)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (!mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy && Messages.HasMessage(mb, message))
				{
					Messages.Send(mb, message, args);
				}
			}
		}

		internal static List<Camera> FindEnabledCameras()
		{
			List<Camera> cams = new List<Camera>();
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
				{
					if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled) cams.Add(cam);
				}
			}
			return cams;
		}

		internal static void RenderCameras()
		{
			foreach (Camera cam in FindEnabledCameras())
			{
				if (cam.m_Destroyed || !cam.isActiveAndEnabled) continue;
				Camera.current = cam;
				try
				{
					// Each enabled camera gets a new, empty, screen-sized RenderTexture as the
					// source and null as the destination. Nothing is rendered into it, unlike
					// Unity, which passes the image the camera has rendered.
					RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
					foreach (Component c in cam.m_GameObject.m_Components.ToArray())
					{
						if (c is MonoBehaviour mb && mb.m_Started && IsRunnable(mb) && Messages.HasMessage(mb, "OnRenderImage"))
						{
							Messages.Send(mb, "OnRenderImage", source, null);
						}
					}
				}
				finally
				{
					Camera.current = null;
				}
			}
		}

		#endregion

		#region Send message / find

		internal static bool SendMessageToGameObject(GameObject go, string methodName, object value)
		{
			if (go == null || go.m_Destroyed || !go.activeInHierarchy) return false;
			object[] args = value == null ? Array.Empty<object>() : new[] { value };
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && !mb.m_Destroyed)
				{
					object result;
					received |= Messages.TryInvoke(mb, methodName, args, out result);
				}
			}
			return received;
		}

		internal static List<Object> FindObjects(Type type, bool includeInactive, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			if (type == null) return found;
			foreach (GameObject go in s_GameObjects)
			{
				if (go.m_Destroyed) continue;
				if (!includeInactive && !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
					if (firstOnly) return found;
				}
				foreach (Component c in go.m_Components)
				{
					if (!c.m_Destroyed && type.IsInstanceOfType(c))
					{
						found.Add(c);
						if (firstOnly) return found;
					}
				}
			}
			foreach (ScriptableObject so in s_ScriptableObjects)
			{
				if (!so.m_Destroyed && type.IsInstanceOfType(so))
				{
					found.Add(so);
					if (firstOnly) return found;
				}
			}
			return found;
		}

		#endregion

		#region Instantiate

		internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null || original.m_Destroyed)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			if (original is GameObject go)
			{
				return InstantiateGameObject(go, parent, worldPositionStays, position, rotation);
			}
			if (original is Component comp)
			{
				GameObject clone = InstantiateGameObject(comp.m_GameObject, parent, worldPositionStays, position, rotation);
				int index = comp.m_GameObject.m_Components.IndexOf(comp);
				return index >= 0 && index < clone.m_Components.Count ? clone.m_Components[index] : clone.GetComponent(comp.GetType());
			}
			if (original is ScriptableObject so)
			{
				ScriptableObject clone = CreateScriptableObject(so.GetType(), so);
				clone.name = so.name + "(Clone)";
				return clone;
			}
			if (original is TextAsset ta)
			{
				return new TextAsset(ta.name + "(Clone)", ta.bytes);
			}
			Object copy;
			try { copy = (Object)Activator.CreateInstance(original.GetType(), true); }
			catch (MissingMethodException)
			{
				// no parameterless constructor (Material, Texture2D): an empty object with its own instance id, filled below
				copy = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(original.GetType());
				typeof(Object).GetConstructor(Type.EmptyTypes).Invoke(copy, null);
			}
			Cloning.CopyObject(original, copy, new Dictionary<Object, Object>());
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static GameObject InstantiateGameObject(GameObject original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<(Component src, Component dst)> pairs = new List<(Component, Component)>();

			// the clone is built inactive, so no message runs before its fields are copied
			GameObject clone = CloneTree(original, map, pairs);
			clone.name = original.name + "(Clone)";

			foreach (var pair in pairs)
			{
				if (pair.src is ISerializationCallbackReceiver before)
				{
					try { before.OnBeforeSerialize(); }
					catch (Exception e) { Debug.LogException(e, pair.src); }
				}
				Cloning.CopyObject(pair.src, pair.dst, map);
				if (pair.dst is ISerializationCallbackReceiver after)
				{
					try { after.OnAfterDeserialize(); }
					catch (Exception e) { Debug.LogException(e, pair.dst); }
				}
			}

			Transform t = clone.m_Transform;
			if (parent != null)
			{
				DetachTransform(t);
				t.m_Parent = parent;
				AttachTransform(t);
				if (position.HasValue)
				{
					t.position = position.Value;
					t.rotation = rotation.Value;
				}
				else if (worldPositionStays)
				{
					Transform o = original.m_Transform;
					t.position = o.position;
					t.rotation = o.rotation;
				}
			}
			else if (position.HasValue)
			{
				t.m_LocalPosition = position.Value;
				t.m_LocalRotation = rotation.Value;
			}
			else
			{
				Transform o = original.m_Transform;
				t.m_LocalPosition = o.position;
				t.m_LocalRotation = o.rotation;
				t.m_LocalScale = o.lossyScale;
			}

			RestoreActive(clone, original);
			SyncHierarchy(clone);
			return clone;
		}

		private static readonly Dictionary<GameObject, bool> s_PendingActive = new Dictionary<GameObject, bool>();

		private static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject clone = new GameObject(original.name);
			clone.m_ActiveSelf = false;
			s_PendingActive[clone] = original.m_ActiveSelf;
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.hideFlags = original.hideFlags;
			clone.isStatic = original.isStatic;
			map[original] = clone;

			Transform ot = original.m_Transform, ct = clone.m_Transform;
			ct.m_LocalPosition = ot.m_LocalPosition;
			ct.m_LocalRotation = ot.m_LocalRotation;
			ct.m_LocalScale = ot.m_LocalScale;
			map[ot] = ct;

			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = CreateComponent(clone, c.GetType());
				map[c] = copy;
				pairs.Add((c, copy));
			}

			foreach (Transform child in ot.m_Children)
			{
				GameObject childClone = CloneTree(child.m_GameObject, map, pairs);
				Transform cct = childClone.m_Transform;
				DetachTransform(cct);
				cct.m_Parent = ct;
				AttachTransform(cct);
			}
			return clone;
		}

		private static void RestoreActive(GameObject clone, GameObject original)
		{
			bool active;
			if (s_PendingActive.TryGetValue(clone, out active))
			{
				clone.m_ActiveSelf = active;
				s_PendingActive.Remove(clone);
			}
			foreach (Transform child in clone.m_Transform.m_Children) RestoreActive(child.m_GameObject, null);
		}

		#endregion
	}

	/// <summary>Copies serialized field values the way Unity's serialization does for Instantiate.</summary>
	internal static partial class Cloning
	{
		private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void CopyObject(Object src, Object dst, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				if (engineType && (t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform)))
				{
					continue;
				}
				if (t == typeof(Behaviour))
				{
					((Behaviour)dst).m_Enabled = ((Behaviour)src).m_Enabled;
					continue;
				}
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (engineType)
					{
						// the engine's own types: copy their plain state, the copy getting its own arrays and collections
						if ((f.IsInitOnly && f.GetValue(dst) != null) || f.Name.StartsWith("m_GameObject")) continue;
						object value = f.GetValue(src);
						if (value is Array arr) value = arr.Clone();
						else if (value is IEnumerable && value.GetType().IsGenericType && value.GetType().Namespace == "System.Collections.Generic") value = Activator.CreateInstance(value.GetType(), value);
						f.SetValue(dst, value);
						continue;
					}
					if (!IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
				}
			}
			dst.hideFlags = src.hideFlags;
		}

		private static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !f.IsDefined(typeof(SerializeReference), false)) return false;
			return IsSerializableType(f.FieldType);
		}

		private static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// Through the recursion, an array of arrays or a list of lists passes this check.
			// Unity's serializer does not serialize such nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t == typeof(object)) return false;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		private static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			// A null value stays null here. Outside [SerializeReference], Unity's serializer turns
			// a null field of a [Serializable] class into a new instance of that class.
			if (value == null) return null;
			if (value is Object uo)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return value;
			if (depth > 10) return null;
			if (value is Array arr)
			{
				Type et = t.GetElementType();
				Array copy = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), et, map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = t.GetGenericArguments()[0];
				IList src = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in src) copy.Add(CopyValue(item, et, map, depth + 1));
				return copy;
			}
			if ((t.Attributes & TypeAttributes.Serializable) == 0) return value;
			// a [Serializable] class or struct: copied field by field, like Unity's serialization
			object result;
			try { result = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { result = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
			for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
			{
				foreach (FieldInfo f in bt.GetFields(Flags))
				{
					if (!IsSerialized(f)) continue;
					f.SetValue(result, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
				}
			}
			return result;
		}
	}

	/// <summary>Runs coroutines the way Unity's player loop does.</summary>
	internal static partial class Coroutines
	{
		private static readonly List<Coroutine> s_Active = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Active.Add(co);
			Step(co);
			return co;
		}

		private static bool OwnerAlive(Coroutine co)
		{
			MonoBehaviour mb = co.m_Owner;
			return !mb.m_Destroyed && mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy;
		}

		/// <summary>Runs the routine until its next yield, and records what it waits for.</summary>
		private static void Step(Coroutine co)
		{
			while (true)
			{
				if (co.m_Done) return;
				if (!OwnerAlive(co)) { Stop(co); return; }
				bool moved;
				try
				{
					moved = co.m_Routine.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, co.m_Owner);
					Finish(co);
					return;
				}
				if (co.m_Done) return; // stopped from inside
				if (!moved)
				{
					Finish(co);
					return;
				}

				object y = co.m_Routine.Current;
				co.m_WaitFrame = Time.frameCount;
				co.m_WaitObject = null;
				switch (y)
				{
					case null:
						co.m_Wait = Coroutine.Wait.NextFrame;
						return;
					case WaitForSeconds w:
						co.m_Wait = Coroutine.Wait.Seconds;
						co.m_WaitUntil = Time.timeAsDouble + w.m_Seconds;
						return;
					case WaitForFixedUpdate _:
						co.m_Wait = Coroutine.Wait.Fixed;
						co.m_WaitFixedStep = Time.s_FixedStepCount;
						return;
					case WaitForEndOfFrame _:
						co.m_Wait = Coroutine.Wait.EndOfFrame;
						return;
					case Coroutine other:
						if (other.m_Done)
						{
							co.m_Wait = Coroutine.Wait.NextFrame;
							return;
						}
						co.m_Wait = Coroutine.Wait.Child;
						other.m_Waiters.Add(co);
						return;
					case AsyncOperation op:
						co.m_Wait = Coroutine.Wait.Async;
						co.m_WaitObject = op;
						return;
					case CustomYieldInstruction custom:
						bool keep;
						try { keep = custom.keepWaiting; }
						catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); return; }
						if (!keep) continue;
						co.m_Wait = Coroutine.Wait.Custom;
						co.m_WaitObject = custom;
						return;
					case IEnumerator nested:
						Coroutine child = new Coroutine { m_Owner = co.m_Owner, m_Routine = nested };
						s_Active.Add(child);
						co.m_Wait = Coroutine.Wait.Child;
						child.m_Waiters.Add(co);
						Step(child);
						if (child.m_Done)
						{
							child.m_Waiters.Remove(co);
							continue;
						}
						return;
					default:
						co.m_Wait = Coroutine.Wait.NextFrame;
						return;
				}
			}
		}

		private static void Finish(Coroutine co)
		{
			co.m_Done = true;
			co.m_Wait = Coroutine.Wait.None;
			s_Active.Remove(co);
			Coroutine[] waiters = co.m_Waiters.ToArray();
			co.m_Waiters.Clear();
			foreach (Coroutine w in waiters)
			{
				if (!w.m_Done && w.m_Wait == Coroutine.Wait.Child) Step(w);
			}
		}

		private static void Stop(Coroutine co)
		{
			co.m_Done = true;
			co.m_Wait = Coroutine.Wait.None;
			co.m_Waiters.Clear();
			s_Active.Remove(co);
		}

		private static void RunPass(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (co.m_Done) continue;
				if (!OwnerAlive(co)) { Stop(co); continue; }
				bool go;
				try { go = ready(co); }
				catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); continue; }
				if (go) Step(co);
			}
		}

		internal static void RunFixedPass()
		{
			RunPass(co => co.m_Wait == Coroutine.Wait.Fixed && co.m_WaitFixedStep < Time.s_FixedStepCount);
		}

		internal static void RunUpdatePass()
		{
			int frame = Time.frameCount;
			RunPass(co =>
			{
				if (co.m_WaitFrame >= frame) return false;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.NextFrame: return true;
					case Coroutine.Wait.Seconds: return Time.timeAsDouble >= co.m_WaitUntil - 1e-9;
					case Coroutine.Wait.Async: return ((AsyncOperation)co.m_WaitObject).isDone;
					case Coroutine.Wait.Custom: return !((CustomYieldInstruction)co.m_WaitObject).keepWaiting;
					default: return false;
				}
			});
		}

		internal static void RunEndOfFramePass()
		{
			List<Coroutine> waiting = s_Active.FindAll(co => co.m_Wait == Coroutine.Wait.EndOfFrame);
			foreach (Coroutine co in waiting)
			{
				if (co.m_Done || co.m_Wait != Coroutine.Wait.EndOfFrame) continue;
				if (!OwnerAlive(co)) { Stop(co); continue; }
				Step(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (co.m_Owner == (object)owner && co.m_Routine == routine) Stop(co);
			}
		}

		internal static void Stop(MonoBehaviour owner, Coroutine routine)
		{
			if (routine != null && routine.m_Owner == (object)owner) Stop(routine);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_Active.ToArray())
			{
				if (co.m_Owner == (object)owner && co.m_MethodName == methodName) Stop(co);
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			for (int i = s_Active.Count - 1; i >= 0; i--)
			{
				if (i < s_Active.Count && s_Active[i].m_Owner == (object)owner) Stop(s_Active[i]);
			}
		}

		internal static void Clear() { s_Active.Clear(); }
	}

	/// <summary>MonoBehaviour.Invoke and InvokeRepeating.</summary>
	internal static partial class Invokes
	{
		private sealed class Entry
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public float repeat;
			public int frame;
			public bool cancelled;
		}

		private static readonly List<Entry> s_Entries = new List<Entry>();

		internal static void Add(MonoBehaviour target, string method, float time, float repeat)
		{
			s_Entries.Add(new Entry { target = target, method = method, due = Time.timeAsDouble + Math.Max(0f, time), repeat = repeat, frame = Time.frameCount });
		}

		internal static void Cancel(MonoBehaviour target, string method)
		{
			foreach (Entry e in s_Entries)
			{
				if (e.target == (object)target && (method == null || e.method == method)) e.cancelled = true;
			}
			s_Entries.RemoveAll(e => e.cancelled);
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			foreach (Entry e in s_Entries)
			{
				if (!e.cancelled && e.target == (object)target && (method == null || e.method == method)) return true;
			}
			return false;
		}

		internal static void Run()
		{
			int frame = Time.frameCount;
			foreach (Entry e in s_Entries.ToArray())
			{
				if (e.cancelled) continue;
				if (e.target.m_Destroyed) { e.cancelled = true; continue; }
				if (e.frame >= frame || Time.timeAsDouble < e.due - 1e-9) continue;
				if (e.repeat > 0f) e.due += e.repeat;
				else e.cancelled = true;
				object result;
				if (!Messages.TryInvoke(e.target, e.method, Array.Empty<object>(), out result, false))
				{
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.", e.target);
				}
			}
			s_Entries.RemoveAll(e => e.cancelled);
		}

		internal static void Clear() { s_Entries.Clear(); }
	}
}
