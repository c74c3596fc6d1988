/*
 * Keeps a static in-memory list of named completion flags and saves it to, or loads it from, a
 * text file under Application.persistentDataPath, one name:flag line per entry. The list lasts as
 * long as the class stays loaded, so state carries across scenes until ResetAll or LoadData
 * replaces it. SetCompleted and ResetAll change only memory; the file changes only when SaveData
 * is called. The wrapper actions below expose each static call as a graph node that finishes
 * immediately.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using CytaZa;

public class PersistentBuildProgress
{
	internal class ProgressData {
		public string name;
		public bool completed;
	}

	/// <summary>
	/// SetCompleted never adds a second entry for a name, but LoadData can load duplicates from the
	/// file; lookups use the first match by exact string equality.
	/// </summary>
	static List<ProgressData> progress = new List<ProgressData> ();

	public static void SetCompleted(string name)
	{
		var item = progress.Find (x => x.name == name);

		if (item != null) {
			item.completed = true;
		} else {
			var data = new ProgressData ();
			data.name = name;
			data.completed = true;
			progress.Add (data);
		}
	}

	public static bool IsCompleted(string name)
	{
		// An unknown name reports false rather than throwing.
		bool result = false;

		var item = progress.Find (x => x.name == name);

		if (item != null) {
			result = item.completed;
		}

		return result;
	}

	public static void ResetAll()
	{
		progress.Clear ();
	}

	public static void SaveData()
	{
		var file = string.Format("{0}/savedata.save", Application.persistentDataPath);

		try {
			// FileMode.Create truncates any existing file, so each save rewrites the whole list;
			// for example, a completed entry named level2 is written as level2:1.
			using (StreamWriter sw = new StreamWriter(File.Open(file, FileMode.Create))) {
				for (int i = 0; i < progress.Count; i++) {
					var data = string.Format("{0}:{1}", progress[i].name, progress[i].completed ? 1 : 0);
					sw.WriteLine(data);
				}
			}
		} catch(System.IO.IOException err) {
			// Only IOException is logged here, and it is then rethrown to the caller.
			Debug.LogException (err);
			throw err;
		}
	}

	public static void LoadData()
	{
		// Entries are read into a separate list and swapped in only at the end, so a throw midway
		// leaves the current list unchanged, while a missing file clears it.
		List<ProgressData> loadedProgress = new List<ProgressData> ();

		var file = string.Format("{0}/savedata.save", Application.persistentDataPath);

		if (File.Exists (file)) {
			try {
				using (StreamReader sr = new StreamReader(File.OpenRead(file))) {
					// Peek returns -1 at the end of the file, which ends the loop.
					while (sr.Peek() > 0) {
						var line = sr.ReadLine ();
						var split = line.Split (':');
						// A name containing ':' splits into more than two parts, so that line is
						// skipped with a warning instead of loaded.
						if (split.Length == 2) {
							var data = new ProgressData ();
							data.name = split [0];
							// Any positive number counts as completed; a non-numeric field throws
							// FormatException, which the IOException handler does not catch.
							data.completed = int.Parse (split [1]) > 0;
							loadedProgress.Add (data);
						} else {
							Debug.LogWarning(string.Format("unknown or corrupt save data ({0})", line));
						}
					}
				}
			} catch(System.IO.IOException err) {
				Debug.LogException (err);
				throw err;
			}
		}

		progress.Clear ();
		progress.AddRange (loadedProgress);

		// Logs the loaded count as a warning on every load, including zero after a missing file.
		Debug.LogWarning (string.Format("progress count after loading: {0}", progress.Count));
	}
}

namespace JALVIBEX
{
	
	/// <summary>
	/// Outputs whether the name is completed, false when it was never set.
	/// </summary>
	[ScriptNode("Actions/PersistentBuildProgress/PersistentBuildProgress Is Completed", "Calls the Is Completed in Persistent Build Progress.")]
	public sealed class PersistentBuildProgressCallIsCompleted : ScriptAction
	{
		[ScriptPort("name", "The name parameter.")] InputPort<string> name = new InputPort<string>();
		[ScriptPort("result", "The return value.")] OutputPort<bool> result = new OutputPort<bool>();

		protected override void OnExecuted()
		{
			string name = this.name.GetValue();

			bool result = PersistentBuildProgress.IsCompleted(name);
			this.result.Value = result;

			SetAsDone();
		}
	}
	
	/// <summary>
	/// Replaces the in-memory list with the contents of the save file.
	/// </summary>
	[ScriptNode("Actions/PersistentBuildProgress/PersistentBuildProgress Load Data", "Calls the Load Data in Persistent Build Progress.")]
	public sealed class PersistentBuildProgressCallLoadData : ScriptAction
	{

		protected override void OnExecuted()
		{
			PersistentBuildProgress.LoadData();

			SetAsDone();
		}
	}
	
	/// <summary>
	/// Clears memory only; the save file keeps its entries until the next SaveData.
	/// </summary>
	[ScriptNode("Actions/PersistentBuildProgress/PersistentBuildProgress Reset All", "Calls the Reset All in Persistent Build Progress.")]
	public sealed class PersistentBuildProgressCallResetAll : ScriptAction
	{

		protected override void OnExecuted()
		{
			PersistentBuildProgress.ResetAll();

			SetAsDone();
		}
	}
	
	[ScriptNode("Actions/PersistentBuildProgress/PersistentBuildProgress Save Data", "Calls the Save Data in Persistent Build Progress.")]
	public sealed class PersistentBuildProgressCallSaveData : ScriptAction
	{

		protected override void OnExecuted()
		{
			PersistentBuildProgress.SaveData();

			SetAsDone();
		}
	}
	
	/// <summary>
	/// Marks the name completed in memory only; SaveData must run afterwards for it to reach the
	/// file.
	/// </summary>
	[ScriptNode("Actions/PersistentBuildProgress/PersistentBuildProgress Set Completed", "Calls the Set Completed in Persistent Build Progress.")]
	public sealed class PersistentBuildProgressCallSetCompleted : ScriptAction
	{
		[ScriptPort("name", "The name parameter.")] InputPort<string> name = new InputPort<string>();

		protected override void OnExecuted()
		{
			string name = this.name.GetValue();

			PersistentBuildProgress.SetCompleted(name);

			SetAsDone();
		}
	}
}
