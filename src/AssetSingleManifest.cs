namespace Briletro
{
	// マニフェストの 1 件: アセット名とハッシュ
	public class AssetManifest
	{
		public string assetName;
		public MD5Hash assetHash;
	}

	/// <summary>
	/// ダウンロードしたマニフェスト (ルートまたはグループ)。件数 (int) に続き、名前 (長さ付き UTF-8) とハッシュ 4 つ (uint) が並ぶ
	/// </summary>
	public class AssetSingleManifest
	{
		public AssetManifest[] records = new AssetManifest[0];

		public void LoadBinary(byte[] data)
		{
			if (data == null) {
				records = new AssetManifest[0];
				return;
			}
			var stream = new ByteArrayInputStream(data);
			records = new AssetManifest[stream.ReadInt()];
			for (int i = 0; i < records.Length; i++) {
				records[i] = new AssetManifest { assetName = stream.ReadCompressedUTF8(), assetHash = AssetLocalSingleManifest.ReadHash(stream) };
			}
		}
	}
}
