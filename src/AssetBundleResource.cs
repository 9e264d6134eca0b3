/*
 * Pairs a loaded AssetBundle with a usage count that starts at 1 for the load that created it.
 */
namespace Briletro
{
	// 読み込んだ AssetBundle と、それを使っている数 (作った読み込みが 1 つめ)
	public class AssetBundleResource
	{
		public UnityEngine.AssetBundle assetBundle;
		public int refCount;

		public AssetBundleResource(UnityEngine.AssetBundle assetBundle)
		{
			this.assetBundle = assetBundle;
			refCount = 1;
		}
	}
}
