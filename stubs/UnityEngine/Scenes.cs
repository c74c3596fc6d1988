// Part of the Unity stand-in: stands in for Unity's scene management (Scene, SceneManager, LoadSceneMode) and UnityEngine.Events' UnityAction.
//
// Scenes are not read from files: loading a scene opens an empty scene of that name. A scene's buildIndex is its place in
// EngineHost.BuildScenes (-1 if it is not there). LoadScene called by the host between frames loads at once; called
// during a frame it loads at the end of that frame. LoadSceneAsync completes in the next frame (when allowSceneActivation).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single = 0,
		Additive = 1
	}

	internal sealed partial class SceneData
	{
		internal int handle;
		internal string name;
		internal string path;
		internal int buildIndex;
		internal bool isLoaded;
		internal readonly List<Transform> roots = new List<Transform>();
	}

	public partial struct Scene : IEquatable<Scene>
	{
		private readonly int m_Handle;

		internal Scene(int handle) { m_Handle = handle; }

		internal SceneData Data => SceneManager.GetData(m_Handle);

		public int handle => m_Handle;
		public string name => Data?.name;
		public string path => Data?.path;
		public int buildIndex => Data != null ? Data.buildIndex : -1;
		public bool isLoaded => Data != null && Data.isLoaded;
		/// <summary>
		/// Fixed at false in this stub; in the Unity Editor it turns true once the scene has
		/// unsaved changes.
		/// </summary>
		public bool isDirty => false;
		public int rootCount => Data != null ? Data.roots.Count : 0;

		public bool IsValid() { return Data != null && Data.isLoaded; }

		public GameObject[] GetRootGameObjects()
		{
			List<GameObject> list = new List<GameObject>();
			GetRootGameObjects(list);
			return list.ToArray();
		}

		public void GetRootGameObjects(List<GameObject> rootGameObjects)
		{
			rootGameObjects.Clear();
			SceneData data = Data;
			if (data == null || !data.isLoaded) throw new ArgumentException("The scene is invalid.");
			foreach (Transform t in data.roots)
			{
				if (!t.m_Destroyed) rootGameObjects.Add(t.m_GameObject);
			}
		}

		public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
		public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
		public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
		public bool Equals(Scene other) { return other.m_Handle == m_Handle; }
		public override int GetHashCode() { return m_Handle; }
	}

	public static partial class SceneManager
	{
		private static readonly Dictionary<int, SceneData> s_All = new Dictionary<int, SceneData>();
		private static readonly List<SceneData> s_Loaded = new List<SceneData>();
		private static SceneData s_Active;
		private static SceneData s_DontDestroyOnLoad;
		private static int s_NextHandle = 1;
		private static readonly List<Action> s_PendingLoads = new List<Action>();
		private static readonly List<(AsyncOperation op, Action action, int frame)> s_AsyncOps = new List<(AsyncOperation, Action, int)>();

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;
		public static event UnityAction<Scene, Scene> activeSceneChanged;

		internal static SceneData GetData(int handle)
		{
			SceneData data;
			return s_All.TryGetValue(handle, out data) ? data : null;
		}

		internal static SceneData ActiveSceneData
		{
			get
			{
				if (s_Active == null) s_Active = OpenScene(EngineHost.StartSceneName);
				return s_Active;
			}
		}

		private static SceneData OpenScene(string name)
		{
			SceneData data = new SceneData
			{
				handle = s_NextHandle++,
				name = name,
				path = "Assets/Scenes/" + name + ".unity",
				buildIndex = EngineHost.BuildScenes.IndexOf(name),
				isLoaded = true
			};
			s_All[data.handle] = data;
			s_Loaded.Add(data);
			return data;
		}

		public static int sceneCount => Math.Max(1, s_Loaded.Count);
		public static int sceneCountInBuildSettings => EngineHost.BuildScenes.Count;

		public static Scene GetActiveScene() { return new Scene(ActiveSceneData.handle); }

		public static bool SetActiveScene(Scene scene)
		{
			SceneData data = scene.Data;
			if (data == null || !data.isLoaded || data == s_DontDestroyOnLoad) return false;
			SceneData old = ActiveSceneData;
			if (old == data) return true;
			s_Active = data;
			Raise(() => activeSceneChanged?.Invoke(new Scene(old.handle), new Scene(data.handle)));
			return true;
		}

		public static Scene GetSceneAt(int index)
		{
			SceneData active = ActiveSceneData;
			if (index < 0 || index >= s_Loaded.Count) throw new ArgumentException("Invalid scene index " + index);
			return new Scene(s_Loaded[index].handle);
		}

		public static Scene GetSceneByName(string name)
		{
			SceneData active = ActiveSceneData;
			foreach (SceneData d in s_Loaded)
			{
				if (d.name == name || d.path == name) return new Scene(d.handle);
			}
			return default(Scene);
		}

		public static Scene GetSceneByBuildIndex(int buildIndex)
		{
			SceneData active = ActiveSceneData;
			foreach (SceneData d in s_Loaded)
			{
				if (d.buildIndex == buildIndex && buildIndex >= 0) return new Scene(d.handle);
			}
			return default(Scene);
		}

		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			string name = NameOf(sceneName);
			if (name == null) return;
			// Any name is loaded here, even one missing from EngineHost.BuildScenes, which opens
			// as an empty scene with buildIndex -1; Unity instead logs that the scene is not in
			// the build settings and loads nothing.
			Schedule(() => DoLoad(name, mode));
		}

		public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			string name = NameOf(sceneBuildIndex);
			if (name == null) return;
			Schedule(() => DoLoad(name, mode));
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			string name = NameOf(sceneName);
			if (name == null) return null;
			return QueueAsync(() => DoLoad(name, mode));
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			string name = NameOf(sceneBuildIndex);
			if (name == null) return null;
			return QueueAsync(() => DoLoad(name, mode));
		}

		public static AsyncOperation UnloadSceneAsync(Scene scene)
		{
			SceneData data = scene.Data;
			if (data == null || !data.isLoaded || s_Loaded.Count <= 1)
			{
				Debug.LogError("Unloading the last loaded scene " + data?.name + ", is not supported.");
				return null;
			}
			return QueueAsync(() => Unload(data));
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }

		private static string NameOf(string sceneName)
		{
			if (string.IsNullOrEmpty(sceneName))
			{
				Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index -1");
				return null;
			}
			string name = sceneName.Replace('\\', '/');
			int slash = name.LastIndexOf('/');
			if (slash >= 0) name = name.Substring(slash + 1);
			if (name.EndsWith(".unity", StringComparison.OrdinalIgnoreCase)) name = name.Substring(0, name.Length - 6);
			return name;
		}

		private static string NameOf(int buildIndex)
		{
			if (buildIndex < 0 || buildIndex >= EngineHost.BuildScenes.Count)
			{
				Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index " + buildIndex);
				return null;
			}
			return NameOf(EngineHost.BuildScenes[buildIndex]);
		}

		private static void Schedule(Action load)
		{
			if (EngineHost.s_InFrame) s_PendingLoads.Add(load);
			else load();
		}

		private static AsyncOperation QueueAsync(Action action)
		{
			AsyncOperation op = new AsyncOperation();
			s_AsyncOps.Add((op, action, Time.frameCount));
			return op;
		}

		internal static void ProcessPendingLoads()
		{
			while (s_PendingLoads.Count > 0)
			{
				Action load = s_PendingLoads[0];
				s_PendingLoads.RemoveAt(0);
				load();
			}
		}

		internal static void ProcessAsyncOperations()
		{
			foreach (var entry in s_AsyncOps.ToArray())
			{
				if (entry.frame >= Time.frameCount) continue;
				if (!entry.op.allowSceneActivation)
				{
					entry.op.m_Progress = 0.9f;
					continue;
				}
				s_AsyncOps.Remove(entry);
				entry.action();
				entry.op.Complete();
			}
		}

		private static void Raise(Action raise)
		{
			try { raise(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		private static void DoLoad(string name, LoadSceneMode mode)
		{
			SceneData oldActive = ActiveSceneData;
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in s_Loaded.ToArray())
				{
					Engine.DestroyScene(old);
				}
				foreach (SceneData old in s_Loaded.ToArray())
				{
					old.isLoaded = false;
					s_Loaded.Remove(old);
					Raise(() => sceneUnloaded?.Invoke(new Scene(old.handle)));
				}
				SceneData scene = OpenScene(name);
				s_Active = scene;
				Time.MarkLevelLoad();
				Raise(() => activeSceneChanged?.Invoke(new Scene(oldActive.handle), new Scene(scene.handle)));
				Raise(() => sceneLoaded?.Invoke(new Scene(scene.handle), LoadSceneMode.Single));
			}
			else
			{
				SceneData scene = OpenScene(name);
				Raise(() => sceneLoaded?.Invoke(new Scene(scene.handle), LoadSceneMode.Additive));
			}
		}

		private static void Unload(SceneData data)
		{
			if (!data.isLoaded) return;
			Engine.DestroyScene(data);
			data.isLoaded = false;
			s_Loaded.Remove(data);
			if (s_Active == data)
			{
				SceneData next = s_Loaded.Count > 0 ? s_Loaded[0] : null;
				if (next == null) next = OpenScene(EngineHost.StartSceneName);
				s_Active = next;
				Raise(() => activeSceneChanged?.Invoke(new Scene(data.handle), new Scene(next.handle)));
			}
			Raise(() => sceneUnloaded?.Invoke(new Scene(data.handle)));
		}

		internal static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component c) go = c.gameObject;
			if (go == null) return;
			if (go.m_Transform.m_Parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.", go);
				return;
			}
			if (s_DontDestroyOnLoad == null)
			{
				s_DontDestroyOnLoad = new SceneData { handle = s_NextHandle++, name = "DontDestroyOnLoad", path = "", buildIndex = -1, isLoaded = true };
				s_All[s_DontDestroyOnLoad.handle] = s_DontDestroyOnLoad;
			}
			if (go.m_Scene == s_DontDestroyOnLoad) return;
			Engine.DetachTransform(go.m_Transform);
			Engine.SetScene(go, s_DontDestroyOnLoad);
			s_DontDestroyOnLoad.roots.Add(go.m_Transform);
		}

		internal static void ResetScenes()
		{
			s_All.Clear();
			s_Loaded.Clear();
			s_PendingLoads.Clear();
			s_AsyncOps.Clear();
			s_Active = null;
			s_DontDestroyOnLoad = null;
			s_Active = OpenScene(EngineHost.StartSceneName);
		}
	}
}
