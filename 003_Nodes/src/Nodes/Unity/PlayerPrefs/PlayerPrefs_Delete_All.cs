/*
 * Erases every key and value held in PlayerPrefs, takes no inputs and calls SetAsDone afterwards.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Delete All", "Deletes all keys in the Player Preferences.", UnityDocsFunction = "PlayerPrefs.DeleteAll")]
  sealed class PlayerPrefsCallDeleteAll : ScriptAction
  {
    /// <summary>
    /// This runs on every execution with no confirmation step.
    /// </summary>
    protected override void OnExecuted()
    {
      // Run the static method.
      PlayerPrefs.DeleteAll();

      // We are done.
      SetAsDone();
    }
  }
}
