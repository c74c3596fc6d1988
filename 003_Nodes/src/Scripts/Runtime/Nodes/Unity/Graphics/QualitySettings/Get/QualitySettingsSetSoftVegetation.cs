/*
 * Sets Unity's global soft vegetation quality flag from the boolean input port when the node
 * executes, then reports the action as finished.
 */
using UnityEngine;

namespace CytaZa
{
    /// <summary>
    /// Action Node QualitySettingsSetSoftVegetation.
    /// </summary>
    [ScriptNode("Actions/Unity/Graphics/QualitySettings/Set/Set QualitySettings SoftVegetation", "Sets the soft vegetation on a Quality Settings.",
        UnityDocsFunction = "QualitySettings-softVegetation")]
    internal sealed class QualitySettingsSetSoftVegetation : ScriptAction
    {
        /// <summary>
        /// Raises the executed event.
        /// </summary>
        protected override void OnExecuted()
        {
            // The flag is written before SetAsDone, so completion is signalled only once the
            // setting has been applied.
            QualitySettings.softVegetation = softVegetation.GetValue();
            SetAsDone();
        }

        [ScriptPort("softVegetation", "The soft vegetation value to set for the Quality Settings.")]
        private InputPort<bool> softVegetation = new InputPort<bool>();
    }
}
