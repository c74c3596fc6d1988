/*
 * A component that writes its name and value pair into GlobalParameters once, in Awake, and by
 * default removes that parameter again in OnDestroy. An empty value removes the parameter instead
 * of setting it.
 */
using UnityEngine;

namespace ResourceManager.Components
{
    /// <summary>
    /// Sets the value of a global parameter by scene instance.
    /// </summary>
    [AddComponentMenu("SolvoVex/Resource Manager/Resource - Set Global Parameter Value")]
    public sealed class ResourceSetGlobalParameterValue : MonoBehaviour
    {
        [Tooltip("The name of the global parameter.")]
        [SerializeField]
        private string parameterName = string.Empty;

        [Tooltip("The value to set to the global parameter.")]
        [SerializeField]
        private string parameterValue = string.Empty;

        [Tooltip("If the global parameter should be reset when it is destroyed.")]
        [SerializeField]
        private bool resetOnDestroy = true;

        public string ParameterName
        {
            get { return this.parameterName; }
            // Null becomes an empty string. Changes made after Awake are not applied, because the
            // value is written only once.
            set { this.parameterName = value ?? string.Empty; }
        }

        public string ParameterValue
        {
            get { return this.parameterValue; }
            set { this.parameterValue = value ?? string.Empty; }
        }

        public bool ResetOnDestroy
        {
            get { return this.resetOnDestroy; }
            set { this.resetOnDestroy = value; }
        }

        private void Awake()
        {
            // With an empty name, Awake does nothing at all.
            if (!string.IsNullOrEmpty(this.parameterName))
            {
                // An empty value counts as a request to remove the parameter.
                if (!string.IsNullOrEmpty(this.parameterValue))
                {
                    GlobalParameters.SetValue(this.parameterName, this.parameterValue);
                }
                else
                {
                    GlobalParameters.Remove(this.parameterName);
                }
            }
        }

        private void OnDestroy()
        {
            // Removes the parameter by name, even if something else has set that name since Awake
            // ran.
            if (this.resetOnDestroy && !string.IsNullOrEmpty(this.parameterName))
            {
                GlobalParameters.Remove(this.parameterName);
            }
        }
    }
}
