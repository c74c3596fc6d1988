using System;
using System.Collections.Generic;

namespace ResourceManager.Databases
{
    /// <summary>
    /// The content of a resource database: its bundles and the resources each holds.
    /// This is what the database file holds, as JSON.
    /// </summary>
    [Serializable]
    public struct ResourceDatabaseInfo
    {
        /// <summary>
        /// A bundle and the resources it holds.
        /// </summary>
        [Serializable]
        public struct BundleInfo
        {
            /// <summary>
            /// The bundle's ID. It may name global parameters as <c>{Name}</c>.
            /// </summary>
            public string ID;

            /// <summary>
            /// The resources in the bundle.
            /// </summary>
            public ResourceInfo[] Resources;
        }

        /// <summary>
        /// A resource: an asset of a bundle.
        /// </summary>
        [Serializable]
        public struct ResourceInfo
        {
            /// <summary>
            /// The path of the resource, without the file name extension. It may name global parameters as <c>{Name}</c>.
            /// </summary>
            public string Path;

            /// <summary>
            /// The file name of the asset, with its extension.
            /// </summary>
            public string FileName;

            /// <summary>
            /// The full name of the asset's type.
            /// </summary>
            public string Type;

            /// <summary>
            /// The tags of the resource. A tag may name global parameters as <c>{Name}</c>.
            /// </summary>
            public string[] Tags;
        }

        /// <summary>
        /// The bundles of the database, or <c>null</c> when there is no database.
        /// </summary>
        public BundleInfo[] Bundles;

        /// <summary>
        /// The resources registered by <see cref="Register"/>.
        /// </summary>
        private List<Resource> registeredResources;

        /// <summary>
        /// Registers the bundles and resources with the <see cref="ResourceDatabase"/>.
        /// </summary>
        internal void Register()
        {
            if (Bundles == null)
            {
                return;
            }

            registeredResources = new List<Resource>();
            for (int i = 0; i < Bundles.Length; i++)
            {
                ResourceBundle bundle = ResourceDatabase.GetOrCreateBundle(Bundles[i].ID);
                ResourceInfo[] resources = Bundles[i].Resources;
                if (resources == null)
                {
                    continue;
                }

                for (int j = 0; j < resources.Length; j++)
                {
                    Resource resource = new Resource(bundle, resources[j]);
                    ResourceDatabase.RegisterResource(resource);
                    registeredResources.Add(resource);
                }
            }
        }

        /// <summary>
        /// Unregisters the resources that <see cref="Register"/> registered.
        /// </summary>
        internal void Unregister()
        {
            if (registeredResources == null)
            {
                return;
            }

            for (int i = 0; i < registeredResources.Count; i++)
            {
                ResourceDatabase.UnregisterResource(registeredResources[i]);
            }

            registeredResources = null;
        }
    }
}
