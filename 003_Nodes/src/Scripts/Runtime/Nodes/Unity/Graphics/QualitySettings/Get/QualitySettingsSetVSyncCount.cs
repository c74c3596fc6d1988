/*
 * Writes the integer from the vSyncCount input port into Unity's global QualitySettings on
 * execution, then reports the action as finished.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node QualitySettingsSetVSyncCount.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings VSyncCount", "Sets the VSync count on a Quality Settings.",
        UnityDocsFunction = "QualitySettings-vSyncCount")]
    internal sealed class QualitySettingsSetVSyncCount : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            // No range check is made here, and the integer is handed to Unity unchanged.
            QualitySettings.vSyncCount = vSyncCount.GetValue();
            SetAsDone();
        }

        [ScriptPort("vSyncCount", "The VSync count value to set for the Quality Settings.")]
        private InputPort<int> vSyncCount = new InputPort<int>();
    }
}
