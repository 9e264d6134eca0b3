/*
 * Describes one asset with its local hash, its manifest hash and a download-needed flag. Only the
 * constructor that takes a manifest hash marks the asset as checkable. The flag stays false until
 * SetDownloadReq sets it.
 */
namespace Briletro
{
	/// <summary>
	/// アセット 1 つの情報。manifestAssetHash はマニフェストにあるハッシュ、assetHash はローカルにあるもののハッシュ
	/// </summary>
	public class AssetInfo
	{
		public string assetName;
		public MD5Hash assetHash;
		public MD5Hash manifestAssetHash;

		// マニフェストから来たものだけがハッシュでダウンロードの要否を調べられる
		private bool _downloadCheck;
		private bool _downloadReq;

		public AssetInfo(string assetName)
		{
			this.assetName = assetName;
		}

		public AssetInfo(string assetName, MD5Hash manifestAssetHash)
		{
			this.assetName = assetName;
			this.manifestAssetHash = manifestAssetHash;
			_downloadCheck = true;
		}

		public bool IsDownloadCheck()
		{
			return _downloadCheck;
		}

		public bool IsDownloadReq()
		{
			return _downloadReq;
		}

		public void SetDownloadReq(bool req)
		{
			_downloadReq = req;
		}
	}
}
