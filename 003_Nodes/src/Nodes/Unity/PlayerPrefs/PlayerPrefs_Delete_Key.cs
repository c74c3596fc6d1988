/*
 * Removes one PlayerPrefs entry, whose key comes from the string input, then calls SetAsDone.
 */
using UnityEngine;
using CytaZa;

namespace CytaZa
{
  [ScriptNode("Actions/Unity/PlayerPrefs/PlayerPrefs Delete Key", "Deletes a key from the Player Preferences.", UnityDocsFunction = "PlayerPrefs.DeleteKey")]
  sealed class PlayerPrefsCallDeleteKey : ScriptAction
  {
    /// <summary>
    /// The key is passed to PlayerPrefs.DeleteKey unchanged, with no check for null or empty text.
    /// </summary>
    [ScriptPort("key", "The preference key.")]
    InputPort<string> key = new InputPort<string>();

    protected override void OnExecuted()
    {
      // Get the parameters.
      var key = this.key.GetValue();

      // Run the static method.
      PlayerPrefs.DeleteKey(key);

      // We are done.
      SetAsDone();
    }
  }
}
