using System;
using UnityEngine;

namespace ResourceManager.Cloud
{
    /// <summary>
    /// Where the cloud that hosts resource databases and bundles is reached.
    /// </summary>
    [Serializable]
    public sealed class CloudConfiguration
    {
        [SerializeField]
        private string name;

        [SerializeField]
        private CloudType type;

        [SerializeField]
        private string endpoint;

        private CloudConfiguration()
        {
        }

        /// <summary>
        /// Initializes a new configuration.
        /// </summary>
        /// <param name="name">The name of the configuration.</param>
        /// <param name="type">The kind of cloud.</param>
        /// <param name="endpoint">The endpoint: a folder, or the URL of the cloud's web services.</param>
        public CloudConfiguration(string name, CloudType type, string endpoint)
        {
            this.name = name;
            this.type = type;
            this.endpoint = endpoint;
        }

        /// <summary>
        /// Gets the endpoint: a folder, or the URL of the cloud's web services.
        /// </summary>
        public string Endpoint
        {
            get { return endpoint; }
        }
    }
}
