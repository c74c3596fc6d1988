// Part of the Unity stand-in: stands in for Unity's services (Debug, Application, Resources, PlayerPrefs, Input, Screen, Gizmos) and their enums.
// The host sets what they report through EngineHost (see Loop.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17,
		WSAPlayerX86 = 18,
		WSAPlayerX64 = 19,
		WSAPlayerARM = 20,
		PS4 = 25,
		XboxOne = 27,
		tvOS = 31,
		Switch = 32,
		Lumin = 33,
		Stadia = 34,
		CloudRendering = 35,
		PS5 = 44
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hugarian = 18,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		ChineseSimplified = 40,
		ChineseTraditional = 41,
		Unknown = 42
	}

	/// <summary>Logging: prints to the console (Console.Out) and raises Application.logMessageReceived.</summary>
	public static partial class Debug
	{
		private static readonly object s_Lock = new object();

		public static bool isDebugBuild => EngineHost.IsDebugBuild;

		private static string ToText(object message)
		{
			if (message == null) return "Null";
			if (message is Object o && o == null && !(o is null)) return "null";
			return message.ToString();
		}

		internal static void Write(LogType type, string message, string stackTrace)
		{
			lock (s_Lock)
			{
				switch (type)
				{
					case LogType.Log: Console.Out.WriteLine(message); break;
					case LogType.Warning: Console.Out.WriteLine("Warning: " + message); break;
					case LogType.Error: Console.Out.WriteLine("Error: " + message); break;
					case LogType.Assert: Console.Out.WriteLine("Assertion failed: " + message); break;
					case LogType.Exception: Console.Out.WriteLine(message + Environment.NewLine + stackTrace); break;
				}
				Application.RaiseLog(message, stackTrace, type);
			}
		}

		private static string Trace()
		{
			return new System.Diagnostics.StackTrace(2, true).ToString();
		}

		public static void Log(object message) { Write(LogType.Log, ToText(message), Trace()); }
		/// <summary>
		/// The context object is ignored here and in the other context overloads; in the Unity
		/// Editor it is the object selected when the console message is clicked.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, ToText(message), Trace()); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args), Trace()); }
		public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args), Trace()); }
		public static void LogWarning(object message) { Write(LogType.Warning, ToText(message), Trace()); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, ToText(message), Trace()); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), Trace()); }
		public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args), Trace()); }
		public static void LogError(object message) { Write(LogType.Error, ToText(message), Trace()); }
		public static void LogError(object message, Object context) { Write(LogType.Error, ToText(message), Trace()); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args), Trace()); }
		public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args), Trace()); }
		public static void LogAssertion(object message) { Write(LogType.Assert, ToText(message), Trace()); }
		public static void LogAssertion(object message, Object context) { Write(LogType.Assert, ToText(message), Trace()); }

		public static void LogException(Exception exception) { LogException(exception, null); }

		public static void LogException(Exception exception, Object context)
		{
			if (exception == null) { Write(LogType.Exception, "NullReferenceException: exception is null", ""); return; }
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed", Trace()); }
		public static void Assert(bool condition, Object context) { if (!condition) Write(LogType.Assert, "Assertion failed", Trace()); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, ToText(message), Trace()); }
		public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message, Trace()); }
		public static void Assert(bool condition, object message, Object context) { if (!condition) Write(LogType.Assert, ToText(message), Trace()); }
		public static void Assert(bool condition, string message, Object context) { if (!condition) Write(LogType.Assert, message, Trace()); }
		public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args), Trace()); }

		/// <summary>Draws nothing: there is no rendering.</summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }

		/// <summary>Pauses the editor; does nothing here.</summary>
		public static void Break() { }
	}

	/// <summary>The application: settings come from EngineHost; logging and quitting events.</summary>
	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;
		public static event Action quitting;
		public static event Action<bool> focusChanged;

		private static bool s_QuitPending;

		public static bool isPlaying => EngineHost.IsPlaying;
		public static bool isEditor => EngineHost.IsEditor;
		public static bool isFocused => EngineHost.IsFocused;
		public static RuntimePlatform platform => EngineHost.Platform;
		public static SystemLanguage systemLanguage => EngineHost.SystemLanguage;
		public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;
		public static string dataPath => EngineHost.DataPath;

		public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;

		public static string persistentDataPath
		{
			get
			{
				string path = EngineHost.PersistentDataPath;
				try { if (!string.IsNullOrEmpty(path)) Directory.CreateDirectory(path); }
				catch (IOException) { }
				return path;
			}
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = logMessageReceived;
			if (handler == null) return;
			try { handler(condition, stackTrace, type); }
			catch (Exception e) { Console.Out.WriteLine("Exception in Application.logMessageReceived handler: " + e); }
		}

		internal static void RaiseFocusChanged(bool focus)
		{
			try { focusChanged?.Invoke(focus); }
			catch (Exception e) { Debug.LogException(e); }
		}

		/// <summary>Quits: sends OnApplicationQuit to the scripts and raises quitting (at the end of the frame when called during one). Objects stay; EngineHost.QuitRequested turns true.</summary>
		public static void Quit()
		{
			if (EngineHost.s_InFrame) { s_QuitPending = true; return; }
			DoQuit();
		}

		/// <summary>
		/// The exit code is dropped here; Unity passes it on as the player process's exit code on
		/// platforms that support one.
		/// </summary>
		public static void Quit(int exitCode) { Quit(); }

		internal static void ProcessPendingQuit()
		{
			if (!s_QuitPending) return;
			s_QuitPending = false;
			DoQuit();
		}

		private static void DoQuit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			Engine.CallOnAllActive("OnApplicationQuit");
			try { quitting?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void ResetState() { s_QuitPending = false; }
	}

	/// <summary>Loads files from EngineHost.ResourcesFolder. A file loads as a TextAsset (text and bytes).</summary>
	public static partial class Resources
	{
		private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		internal static void ClearCache() { s_Cache.Clear(); }

		private static string FindFile(string path)
		{
			string folder = EngineHost.ResourcesFolder;
			if (string.IsNullOrEmpty(folder) || path == null || !Directory.Exists(folder)) return null;
			string relative = path.Replace('\\', '/').TrimStart('/');
			string full = Path.Combine(folder, relative.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full);
			string stem = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir))
			{
				if (file.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
				if (Path.GetFileNameWithoutExtension(file) == stem) return file;
			}
			// A path given with its extension, such as "data/a.txt", matches no stem in the loop
			// above and is found here. Unity wants the path without the extension and returns null
			// for this.
			if (File.Exists(full)) return full;
			return null;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string file = FindFile(path);
			if (file == null) return null;
			Object asset;
			if (!s_Cache.TryGetValue(file, out asset) || asset == null)
			{
				asset = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
				s_Cache[file] = asset;
			}
			// Any type other than TextAsset or one of its base types gives null here, because
			// every file becomes a TextAsset. Unity imports images, prefabs and other assets as
			// their own types.
			return systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// Does nothing here, and the asset stays in s_Cache. Unity frees the asset's memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }

		/// <summary>
		/// Completes at once and clears nothing, so s_Cache still holds every loaded file. Unity
		/// unloads assets that nothing references, over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.Complete();
			return op;
		}
	}

	/// <summary>Preferences kept in memory.</summary>
	public static partial class PlayerPrefs
	{
		private static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { s_Values[key] = value; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static void SetFloat(string key, float value) { s_Values[key] = value; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static void SetString(string key, string value) { s_Values[key] = value ?? ""; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }
		public static void DeleteKey(string key) { s_Values.Remove(key); }
		public static void DeleteAll() { s_Values.Clear(); }
		/// <summary>
		/// Nothing is written here, so the values last only while the process runs. Unity writes
		/// the preferences to disk.
		/// </summary>
		public static void Save() { }
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Delete = 127,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260,
		Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
		KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
		Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289,
		F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
		Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
		Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
		LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
		N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
		LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126,
		Numlock = 300, CapsLock = 301, ScrollLock = 302,
		RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
		AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
		JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333, JoystickButton4 = 334,
		JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338, JoystickButton9 = 339
	}

	/// <summary>Reports the keys, buttons, axes and mouse position that the host sets (EngineHost.SetKey, SetMouseButton, SetAxis, MousePosition).</summary>
	public static partial class Input
	{
		private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> s_HeldLastFrame = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

		internal static void SetKey(KeyCode key, bool down)
		{
			if (down) s_Held.Add(key);
			else s_Held.Remove(key);
		}

		internal static void SetAxis(string name, float value) { s_Axes[name] = value; }

		internal static void EndFrame()
		{
			s_HeldLastFrame.Clear();
			s_HeldLastFrame.UnionWith(s_Held);
		}

		internal static void Reset()
		{
			s_Held.Clear();
			s_HeldLastFrame.Clear();
			s_Axes.Clear();
		}

		private static KeyCode ToKeyCode(string name)
		{
			if (string.IsNullOrEmpty(name)) throw new ArgumentException("Input Key named: " + name + " is unknown");
			string n = name.Trim().ToLowerInvariant();
			if (n.Length == 1)
			{
				char ch = n[0];
				if (ch >= 'a' && ch <= 'z') return (KeyCode)ch;
				if (ch >= '0' && ch <= '9') return KeyCode.Alpha0 + (ch - '0');
				return (KeyCode)ch;
			}
			switch (n)
			{
				case "space": return KeyCode.Space;
				case "return": case "enter": return KeyCode.Return;
				case "escape": return KeyCode.Escape;
				case "tab": return KeyCode.Tab;
				case "backspace": return KeyCode.Backspace;
				case "delete": return KeyCode.Delete;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case "mouse 0": return KeyCode.Mouse0;
				case "mouse 1": return KeyCode.Mouse1;
				case "mouse 2": return KeyCode.Mouse2;
			}
			if (n.StartsWith("[") && n.EndsWith("]") && n.Length == 3 && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
			KeyCode parsed;
			if (Enum.TryParse(n.Replace(" ", ""), true, out parsed)) return parsed;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Held.Contains(key) && !s_HeldLastFrame.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Held.Contains(key) && s_HeldLastFrame.Contains(key); }
		public static bool GetKey(string name) { return GetKey(ToKeyCode(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(ToKeyCode(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(ToKeyCode(name)); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static bool anyKey => s_Held.Count > 0;

		public static bool anyKeyDown
		{
			get
			{
				foreach (KeyCode k in s_Held) if (!s_HeldLastFrame.Contains(k)) return true;
				return false;
			}
		}

		public static Vector3 mousePosition => EngineHost.MousePosition;

		/// <summary>
		/// An axis the host never set gives 0 here. Unity throws ArgumentException for an axis that
		/// is not set up in the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return s_Axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// Gives the same host-set value as GetAxis. In Unity, GetAxis is smoothed, while
		/// GetAxisRaw gives the unsmoothed value, which is -1, 0 or 1 for keys.
		/// </summary>
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
	}

	/// <summary>The screen size the host sets (EngineHost.ScreenWidth/ScreenHeight).</summary>
	public static partial class Screen
	{
		public static int width => EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
	}

	/// <summary>Editor gizmos: nothing is drawn.</summary>
	public static partial class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
	}
}
