/*
 * Applies the ShadowProjection enum value from the input port to Unity's global QualitySettings on
 * execution, then reports the action as finished.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node QualitySettingsSetShadowProjection.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings ShadowProjection", "Sets the shadow projection on a Quality Settings.",
        UnityDocsFunction = "QualitySettings-shadowProjection")]
    internal sealed class QualitySettingsSetShadowProjection : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            // The enum is forwarded as is, so a value cast from an integer outside the named
            // members is not filtered here.
            QualitySettings.shadowProjection = shadowProjection.GetValue();
            SetAsDone();
        }

        [ScriptPort("shadowProjection", "The shadow projection value to set for the Quality Settings.")]
        private InputPort<ShadowProjection> shadowProjection = new InputPort<ShadowProjection>();
    }
}
