using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ResourceManager.Databases;
using UnityEngine;
using Utils;

namespace ResourceManager
{
    /// <summary>
    /// An asset of a <see cref="ResourceBundle"/>, known to the <see cref="ResourceDatabase"/> by its path, name, file name, type and tags.
    /// It is loaded while load requests reference it, and unloaded when the last one is released.
    /// Resources sort by their reference count, the least used first.
    /// </summary>
    public sealed class Resource : IComparable<Resource>
    {
        private readonly ResourceBundle bundle;
        private readonly ResourceDatabaseInfo.ResourceInfo info;
        private readonly Type assetType;
        private readonly List<ResourceLoadRequest> pendingRequests = new List<ResourceLoadRequest>();
        private UnityEngine.Object asset;
        private bool isLoading;
        private int referenceCount;
        private float lastSelectionTime = float.NegativeInfinity;

        internal Resource(ResourceBundle bundle, ResourceDatabaseInfo.ResourceInfo info)
        {
            this.bundle = bundle;
            this.info = info;
            assetType = TypeHelper.FindType(info.Type) ?? typeof(UnityEngine.Object);
        }

        /// <summary>
        /// Gets the bundle that holds the resource.
        /// </summary>
        public ResourceBundle Bundle
        {
            get { return bundle; }
        }

        /// <summary>
        /// Gets the path of the resource without the file name extension, with its global parameters filled in.
        /// </summary>
        public string Path
        {
            get { return ExpandParameters(info.Path); }
        }

        /// <summary>
        /// Gets the file name of the asset.
        /// </summary>
        public string FileName
        {
            get { return info.FileName; }
        }

        /// <summary>
        /// Gets the name of the asset: its file name without the extension.
        /// </summary>
        public string Name
        {
            get { return System.IO.Path.GetFileNameWithoutExtension(info.FileName); }
        }

        /// <summary>
        /// Gets the type of the asset.
        /// </summary>
        public Type AssetType
        {
            get { return assetType; }
        }

        /// <summary>
        /// Gets the tags of the resource, with their global parameters filled in; a tag <c>{Name}</c> gives each value of the parameter.
        /// </summary>
        public string[] Tags
        {
            get
            {
                if (info.Tags == null)
                {
                    return null;
                }

                List<string> tags = new List<string>(info.Tags.Length);
                for (int i = 0; i < info.Tags.Length; i++)
                {
                    ExpandParameterValues(info.Tags[i], tags);
                }

                return tags.ToArray();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the asset is loaded.
        /// </summary>
        public bool IsLoaded
        {
            get { return asset != null; }
        }

        /// <summary>
        /// Gets a value indicating whether the asset is being loaded.
        /// </summary>
        public bool IsLoading
        {
            get { return isLoading; }
        }

        /// <summary>
        /// Gets the number of load requests that reference the resource.
        /// </summary>
        public int ReferenceCount
        {
            get { return referenceCount; }
        }

        /// <summary>
        /// Gets the seconds since the resource was last picked at random; infinity if it never was.
        /// </summary>
        public float TimeSinceLastSelection
        {
            get { return Time.realtimeSinceStartup - lastSelectionTime; }
        }

        internal UnityEngine.Object Asset
        {
            get { return asset; }
        }

        /// <summary>
        /// Determines whether the asset is of the given type.
        /// </summary>
        public bool MatchType(Type type)
        {
            return type.IsAssignableFrom(assetType);
        }

        /// <summary>
        /// Determines whether the resource has a tag, ignoring case.
        /// </summary>
        internal bool HasTag(string tag)
        {
            string[] tags = Tags;
            if (tags != null)
            {
                for (int i = 0; i < tags.Length; i++)
                {
                    if (string.Equals(tags[i], tag, StringComparison.OrdinalIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares the reference counts: the least used resource sorts first.
        /// </summary>
        public int CompareTo(Resource other)
        {
            return referenceCount.CompareTo(other.referenceCount);
        }

        public override string ToString()
        {
            return Path;
        }

        internal void OnRandomSelected()
        {
            lastSelectionTime = Time.realtimeSinceStartup;
        }

        /// <summary>
        /// Starts loading the resource, unless it is loaded or loading, and references it until the request is released.
        /// </summary>
        internal ResourceLoadRequest LoadAsync()
        {
            ResourceLoadRequest request = new ResourceLoadRequest(this);
            referenceCount++;
            if (asset != null)
            {
                request.Complete(null);
                return request;
            }

            pendingRequests.Add(request);
            if (!isLoading)
            {
                isLoading = true;
                ResourceUpdater.RunCoroutine(LoadRoutine());
            }

            return request;
        }

        internal void ReleaseReference(ResourceLoadRequest request)
        {
            pendingRequests.Remove(request);
            referenceCount--;
            if (referenceCount == 0 && !isLoading)
            {
                Unload();
            }
        }

        private IEnumerator LoadRoutine()
        {
            string error = null;
            yield return bundle.LoadAsync();

            AssetBundle assetBundle = bundle.AssetBundle;
            if (assetBundle == null)
            {
                error = bundle.Error;
            }
            else
            {
                AssetBundleRequest request = assetBundle.LoadAssetAsync(Name, assetType);
                yield return request;
                asset = request.asset;
                if (asset == null)
                {
                    error = string.Format("The bundle {0} has no {1} named {2}.", bundle.AssetBundleID, assetType.Name, Name);
                }
            }

            if (asset == null)
            {
                bundle.Release();
            }

            isLoading = false;
            ResourceLoadRequest[] requests = pendingRequests.ToArray();
            pendingRequests.Clear();
            for (int i = 0; i < requests.Length; i++)
            {
                requests[i].Complete(error);
            }

            if (referenceCount == 0)
            {
                Unload();
            }
        }

        private void Unload()
        {
            if (asset != null)
            {
                asset = null;
                bundle.Release();
            }
        }

        #region Global Parameters

        /// <summary>
        /// Fills each <c>{Name}</c> in a text with the expanded value of that global parameter, where it has one.
        /// </summary>
        internal static string ExpandParameters(string text)
        {
            if (text == null || text.IndexOf('{') < 0)
            {
                return text;
            }

            StringBuilder builder = new StringBuilder(text.Length);
            int index = 0;
            while (index < text.Length)
            {
                int open = text.IndexOf('{', index);
                int close = open < 0 ? -1 : text.IndexOf('}', open + 1);
                if (close < 0)
                {
                    builder.Append(text, index, text.Length - index);
                    break;
                }

                builder.Append(text, index, open - index);
                string value = close > open + 1 ? GlobalParameters.GetExpanded(text.Substring(open + 1, close - open - 1)) : null;
                if (string.IsNullOrEmpty(value))
                {
                    builder.Append(text, open, close - open + 1);
                }
                else
                {
                    builder.Append(value);
                }

                index = close + 1;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Adds the values a text stands for: each expanded value of a parameter for a text <c>{Name}</c>, otherwise the text with its parameters filled in.
        /// </summary>
        internal static void ExpandParameterValues(string text, List<string> values)
        {
            string parameterName;
            if (GlobalParameters.GetGlobalParameterFromText(text, out parameterName) && !string.IsNullOrEmpty(GlobalParameters.Get(parameterName)))
            {
                GlobalParameters.GetExpandedValues(parameterName, values);
            }
            else
            {
                values.Add(ExpandParameters(text));
            }
        }

        #endregion
    }
}
