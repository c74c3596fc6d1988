// Part of the Unity stand-in: ResourceRequest, an asynchronous Resources load and the asset it loaded.
using System;

namespace UnityEngine
{
	public partial class ResourceRequest : AsyncOperation
	{
		private readonly Object m_Asset;

		internal ResourceRequest(Object asset) { m_Asset = asset; }

		public Object asset => m_Asset;
	}
}
