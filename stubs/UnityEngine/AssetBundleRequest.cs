// Part of the Unity stand-in: stands in for UnityEngine.AssetBundleRequest, the request of an asynchronous asset load from a bundle.
namespace UnityEngine
{
	public partial class AssetBundleRequest : AsyncOperation
	{
		internal AssetBundleRequest(Object asset)
		{
			this.asset = asset;
			Complete();
		}

		public Object asset { get; }
	}
}
