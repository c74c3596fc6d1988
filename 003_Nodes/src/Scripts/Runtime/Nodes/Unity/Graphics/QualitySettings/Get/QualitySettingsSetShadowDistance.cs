/*
 * Writes the float from the shadowDistance input port into Unity's global QualitySettings each
 * time the node executes, then reports the action as finished.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node QualitySettingsSetShadowDistance.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings ShadowDistance", "Sets the shadow distance on a Quality Settings.",
        UnityDocsFunction = "QualitySettings-shadowDistance")]
    internal sealed class QualitySettingsSetShadowDistance : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            // No clamping happens here, so a negative or very large float reaches Unity exactly as
            // given.
            QualitySettings.shadowDistance = shadowDistance.GetValue();
            SetAsDone();
        }

        [ScriptPort("shadowDistance", "The shadow distance value to set for the Quality Settings.")]
        private InputPort<float> shadowDistance = new InputPort<float>();
    }
}
