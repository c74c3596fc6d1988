using UnityEngine;

namespace ResourceManager
{
    /// <summary>
    /// A request to load a <see cref="Resource"/>, which holds a reference to it until released.
    /// Yield it from a coroutine to wait until it is done.
    /// </summary>
    public sealed class ResourceLoadRequest : CustomYieldInstruction
    {
        private readonly Resource resource;
        private bool isDone;
        private bool isAborted;
        private bool isReleased;
        private string error;

        internal ResourceLoadRequest(Resource resource)
        {
            this.resource = resource;
        }

        /// <summary>
        /// Gets the requested resource.
        /// </summary>
        public Resource Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Gets a value indicating whether the request is done: loaded, failed or aborted.
        /// </summary>
        public bool IsDone
        {
            get { return isDone; }
        }

        /// <summary>
        /// Gets a value indicating whether the request was aborted before it was done.
        /// </summary>
        public bool IsAborted
        {
            get { return isAborted; }
        }

        /// <summary>
        /// Gets a value indicating whether loading failed.
        /// </summary>
        public bool HasError
        {
            get { return !string.IsNullOrEmpty(error); }
        }

        /// <summary>
        /// Gets why loading failed, if it did.
        /// </summary>
        public string Error
        {
            get { return error; }
        }

        /// <summary>
        /// Gets the loaded asset, or <c>null</c> if it is not loaded.
        /// </summary>
        public Object Asset
        {
            get { return isDone && !isAborted && !isReleased ? resource.Asset : null; }
        }

        /// <summary>
        /// Waits while the request is not done.
        /// </summary>
        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        internal void Complete(string error)
        {
            this.error = error;
            isDone = true;
        }

        /// <summary>
        /// Releases the reference to the resource; a request that is not done yet is aborted.
        /// </summary>
        internal void Release()
        {
            if (isReleased)
            {
                return;
            }

            isReleased = true;
            if (!isDone)
            {
                isAborted = true;
                isDone = true;
            }

            resource.ReleaseReference(this);
        }
    }
}
