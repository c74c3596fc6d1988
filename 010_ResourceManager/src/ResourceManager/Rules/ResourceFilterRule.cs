using System;
using System.Collections.Generic;
using UnityEngine;

namespace ResourceManager.Rules
{
    /// <summary>
    /// A rule that a resource matches when it has the rule's tag (ignoring case).
    /// A tag <c>{Name}</c> stands for each value of the global parameter, and matches a resource with any of them.
    /// </summary>
    [Serializable]
    public sealed class ResourceFilterRule : IEquatable<ResourceFilterRule>
    {
        [Tooltip("The tag a resource must have.")]
        [SerializeField]
        private string tag = string.Empty;

        private ResourceFilterRule()
        {
        }

        internal ResourceFilterRule(string tag)
        {
            this.tag = tag ?? string.Empty;
        }

        /// <summary>
        /// Determines whether the resource matches the rule.
        /// </summary>
        public bool IsMatch(Resource resource)
        {
            List<string> tags = new List<string>();
            Resource.ExpandParameterValues(tag, tags);
            for (int i = 0; i < tags.Count; i++)
            {
                if (resource.HasTag(tags[i]))
                {
                    return true;
                }
            }

            return false;
        }

        public bool Equals(ResourceFilterRule other)
        {
            return other != null && string.Equals(tag, other.tag, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceFilterRule);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(tag ?? string.Empty);
        }
    }
}
