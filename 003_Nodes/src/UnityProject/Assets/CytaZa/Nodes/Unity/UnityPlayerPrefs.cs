/*
 * Wraps Unity's PlayerPrefs key-value store as script graph action nodes: getters and setters for
 * float, int and string, a key-existence check, and a save. Each node reads its input ports, makes
 * one static PlayerPrefs call, writes any output port, then calls SetAsDone. The nodes hold
 * nothing but their ports; the data lives in PlayerPrefs itself. Set nodes change values in
 * memory, and the Save node writes them to disk, which Unity otherwise also does when the
 * application quits.
 */
namespace CytaZa
{
	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Get Float",
		"Returns a float value from the Player Preferences.",
		UnityDocsFunction = "PlayerPrefs.GetFloat")]
	internal sealed class PlayerPrefsCallGetFloat : ScriptAction
	{
		protected override void OnExecuted()
		{
			// The local key shadows the port field of the same name, hence this.key on the right
			// side; the other locals here follow the same pattern.
			string key = this.key.GetValue();
			float defaultValue = this.defaultValue.GetValue();
			// If key has no stored entry, GetFloat returns defaultValue; for example, an unset key
			// with default 0.5 yields 0.5.
			result.Value = UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
			SetAsDone();
		}

		[ScriptPort("key", "The preference key.")]
		private InputPort<string> key = new InputPort<string>();
		[ScriptPort("defaultValue", "The default value.")]
		private InputPort<float> defaultValue = new InputPort<float>();

		[ScriptPort("floatValue", "The returned float value.")]
		private OutputPort<float> result = new OutputPort<float>();
	} // class PlayerPrefsCallGetFloat

	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Get Int",
		"Returns an integer value from the Player Preferences.",
		UnityDocsFunction = "PlayerPrefs.GetInt")]
	internal sealed class PlayerPrefsCallGetInt : ScriptAction
	{
		protected override void OnExecuted()
		{
			string key = this.key.GetValue();
			int defaultValue = this.defaultValue.GetValue();
			// Same lookup rule for integers: a missing key returns defaultValue unchanged.
			result.Value = UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
			SetAsDone();
		}

		[ScriptPort("key", "The preference key.")]
		private InputPort<string> key = new InputPort<string>();
		[ScriptPort("defaultValue", "The default value.")]
		private InputPort<int> defaultValue = new InputPort<int>();

		[ScriptPort("intValue", "The returned integer value.")]
		private OutputPort<int> result = new OutputPort<int>();
	} // class PlayerPrefsCallGetInt

	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Get String",
		"Returns a string value from the Player Preferences.",
		UnityDocsFunction = "PlayerPrefs.GetString")]
	internal sealed class PlayerPrefsCallGetString : ScriptAction
	{
		protected override void OnExecuted()
		{
			string key = this.key.GetValue();
			string defaultValue = this.defaultValue.GetValue();
			// The result is the stored string, or defaultValue if key is absent.
			result.Value = UnityEngine.PlayerPrefs.GetString(key, defaultValue);
			SetAsDone();
		}

		[ScriptPort("key", "The preference key.")]
		private InputPort<string> key = new InputPort<string>();
		/// <summary>
		/// Only this string default and the Set String value port carry AllowNull; the key ports do
		/// not.
		/// </summary>
		[AllowNull]
		[ScriptPort("defaultValue", "The default value.")]
		private InputPort<string> defaultValue = new InputPort<string>();

		[ScriptPort("stringValue", "The returned string value.")]
		private OutputPort<string> result = new OutputPort<string>();
	} // class PlayerPrefsCallGetString

	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Has Key",
		"Returns if the Player Preferences contains a specific key.",
		UnityDocsFunction = "PlayerPrefs.HasKey")]
	internal sealed class PlayerPrefsCallHasKey : ScriptAction
	{
		protected override void OnExecuted()
		{
			string key = this.key.GetValue();
			// HasKey reports only whether the key exists, not which type its value was stored as.
			result.Value = UnityEngine.PlayerPrefs.HasKey(key);
			SetAsDone();
		}

		[ScriptPort("key", "The preference key.")]
		private InputPort<string> key = new InputPort<string>();

		[ScriptPort("result", "The return value.")]
		private OutputPort<bool> result = new OutputPort<bool>();
	} // class PlayerPrefsCallHasKey

	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Save",
		"Saves the current Player Preferences.",
		UnityDocsFunction = "PlayerPrefs.Save")]
	internal sealed class PlayerPrefsCallSave : ScriptAction
	{
		protected override void OnExecuted()
		{
			// This node has no ports; running it only flushes pending preference changes to disk.
			UnityEngine.PlayerPrefs.Save();
			SetAsDone();
		}
	} // class PlayerPrefsCallSave

	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Set Float",
		"Sets the float value in the Player Preferences.",
		UnityDocsFunction = "PlayerPrefs.SetFloat")]
	internal sealed class PlayerPrefsCallSetFloat : ScriptAction
	{
		protected override void OnExecuted()
		{
			string key = this.key.GetValue();
			float value = this.value.GetValue();
			// SetFloat overwrites any existing value under key; the change stays in memory until
			// Save runs or the application quits.
			UnityEngine.PlayerPrefs.SetFloat(key, value);
			SetAsDone();
		}

		[ScriptPort("key", "The preference key.")]
		private InputPort<string> key = new InputPort<string>();
		[ScriptPort("value", "The float value to set.")]
		private InputPort<float> value = new InputPort<float>();
	} // class PlayerPrefsCallSetFloat
	
	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Set Int",
		"Sets the integer value in the Player Preferences.",
		UnityDocsFunction = "PlayerPrefs.SetInt")]
	internal sealed class PlayerPrefsCallSetInt : ScriptAction
	{
		protected override void OnExecuted()
		{
			string key = this.key.GetValue();
			int value = this.value.GetValue();
			// Same overwrite and persistence rule as Set Float, but for an integer.
			UnityEngine.PlayerPrefs.SetInt(key, value);
			SetAsDone();
		}

		[ScriptPort("key", "The preference key.")]
		private InputPort<string> key = new InputPort<string>();
		[ScriptPort("value", "The integer value to set.")]
		private InputPort<int> value = new InputPort<int>();
	} // class PlayerPrefsCallSetInt

	[ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Set String",
		"Sets the string value in the Player Preferences.",
		UnityDocsFunction = "PlayerPrefs.SetString")]
	internal sealed class PlayerPrefsCallSetString : ScriptAction
	{
		protected override void OnExecuted()
		{
			string key = this.key.GetValue();
			string value = this.value.GetValue();
			// Same overwrite and persistence rule as Set Float, but for a string.
			UnityEngine.PlayerPrefs.SetString(key, value);
			SetAsDone();
		}

		[ScriptPort("key", "The preference key.")]
		private InputPort<string> key = new InputPort<string>();
		[AllowNull]
		[ScriptPort("value", "The string value to set.")]
		private InputPort<string> value = new InputPort<string>();
	} // class PlayerPrefsCallSetString
} // namespace CytaZa
