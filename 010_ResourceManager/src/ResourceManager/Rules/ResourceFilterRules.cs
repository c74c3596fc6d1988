using System;
using UnityEngine;

namespace ResourceManager.Rules
{
    /// <summary>
    /// The rules that pick resources: a resource matches when it matches every rule; with no rules every resource matches.
    /// Rules are equal when they hold equal rules in the same order.
    /// </summary>
    [Serializable]
    public sealed class ResourceFilterRules : IEquatable<ResourceFilterRules>
    {
        [Tooltip("The rules a resource must match.")]
        [SerializeField]
        private ResourceFilterRule[] rules = new ResourceFilterRule[0];

        /// <summary>
        /// Creates rules that match the resources that have all the tags.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="tags"/> is null.</exception>
        public static ResourceFilterRules CreateFromTags(params string[] tags)
        {
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }

            ResourceFilterRules filterRules = new ResourceFilterRules();
            filterRules.rules = new ResourceFilterRule[tags.Length];
            for (int i = 0; i < tags.Length; i++)
            {
                filterRules.rules[i] = new ResourceFilterRule(tags[i]);
            }

            return filterRules;
        }

        /// <summary>
        /// Determines whether the resource matches every rule.
        /// </summary>
        public bool IsMatch(Resource resource)
        {
            if (rules == null)
            {
                return true;
            }

            for (int i = 0; i < rules.Length; i++)
            {
                if (rules[i] != null && !rules[i].IsMatch(resource))
                {
                    return false;
                }
            }

            return true;
        }

        public bool Equals(ResourceFilterRules other)
        {
            if (other == null)
            {
                return false;
            }

            int count = rules != null ? rules.Length : 0;
            int otherCount = other.rules != null ? other.rules.Length : 0;
            if (count != otherCount)
            {
                return false;
            }

            for (int i = 0; i < count; i++)
            {
                if (!Equals(rules[i], other.rules[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ResourceFilterRules);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            if (rules != null)
            {
                for (int i = 0; i < rules.Length; i++)
                {
                    hash = hash * 31 + (rules[i] != null ? rules[i].GetHashCode() : 0);
                }
            }

            return hash;
        }
    }
}
