// Part of the Unity stand-in: stands in for UnityEngine.AssetBundleCreateRequest, the request of an asynchronous bundle load.
namespace UnityEngine
{
	public partial class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle assetBundle)
		{
			this.assetBundle = assetBundle;
			Complete();
		}

		public AssetBundle assetBundle { get; }
	}
}
