using UnityEngine;
using System;
using UnityEngine.SceneManagement;

namespace CytaZa
{
	/// <summary>
	/// This class used to track game variables when playing and stopping the game in the editor.
	/// </summary>
	internal sealed class CytaZaUnityTracker : MonoBehaviour
	{
		private static CytaZaUnityTracker instance = null;

		private void OnEnable()
		{
			SceneManager.sceneLoaded += OnSceneLoaded;
			SceneManager.sceneUnloaded += OnSceneUnloaded;
		}

		private void OnDisable()
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
			SceneManager.sceneUnloaded -= OnSceneUnloaded;
		}
		
		private void OnApplicationQuit()
		{
			if (Application.isEditor)
			{
				// This is used to prevent unity from crashing when re-entering play mode.
				ScriptManager.UnloadEverything();
			}
		}

		private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
		{
			ScriptManager.UnloadDestroyed();
			ScriptManager.RefreshSceneReferences();
			GC.Collect();
		}

		private void OnSceneUnloaded(Scene scene)
		{
			ScriptManager.UnloadDestroyed();
			ScriptManager.RefreshSceneReferences();
			GC.Collect();
		}

		internal static void CreateInstance()
		{
			if (instance == null)
			{
				GameObject tracker = new GameObject("__CYTAZA_TRACKER__", typeof(CytaZaUnityTracker));
				tracker.hideFlags = HideFlags.HideAndDontSave;
				instance = tracker.GetComponent<CytaZaUnityTracker>();
				DontDestroyOnLoad(instance);
			}
		}
	}
}
