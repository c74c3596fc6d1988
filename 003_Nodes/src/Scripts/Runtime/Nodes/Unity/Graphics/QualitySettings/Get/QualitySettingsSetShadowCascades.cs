/*
 * Writes the integer from the shadowCascades input port into Unity's global QualitySettings each
 * time the node executes, then reports the action as finished.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node QualitySettingsSetShadowCascades.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings ShadowCascades", "Sets the shadow cascades on a Quality Settings.",
        UnityDocsFunction = "QualitySettings-shadowCascades")]
    internal sealed class QualitySettingsSetShadowCascades : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            // The value is passed through unchanged, since this node does no range checking of its
            // own.
            QualitySettings.shadowCascades = shadowCascades.GetValue();
            SetAsDone();
        }

        [ScriptPort("shadowCascades", "The shadow cascades value to set for the Quality Settings.")]
        private InputPort<int> shadowCascades = new InputPort<int>();
    }
}
