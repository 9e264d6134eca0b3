/*
 * Keeps a name-to-hash map of locally cached assets and reads and writes it in the layout
 * described in the summary. LoadBinary replaces the whole map and SetHash marks it changed. A
 * caller saves when HasChanged is true and then calls ClearChanged, because Save itself leaves the
 * flag set.
 */
using System.Collections.Generic;

namespace Briletro
{
	/// <summary>
	/// ローカルにキャッシュしたアセットのハッシュ一覧 (local_manifest.bin)。
	/// 件数 (int) に続き、名前 (長さ付き UTF-8) とハッシュ 4 つ (uint) が並ぶ
	/// </summary>
	public class AssetLocalSingleManifest
	{
		private Dictionary<string, MD5Hash> _hashes = new Dictionary<string, MD5Hash>();
		private bool _changed;

		// null は壊れていたか無かったものとして空にする
		public void LoadBinary(byte[] data)
		{
			_hashes.Clear();
			_changed = false;
			if (data == null) {
				return;
			}
			var stream = new ByteArrayInputStream(data);
			int count = stream.ReadInt();
			for (int i = 0; i < count; i++) {
				string name = stream.ReadCompressedUTF8();
				// A name that appears twice keeps the hash read last.
				_hashes[name] = ReadHash(stream);
			}
		}

		public void Save(ByteArrayOutputStream stream)
		{
			stream.WriteInt(_hashes.Count);
			foreach (var pair in _hashes) {
				stream.WriteCompressedUTF8(pair.Key);
				stream.WriteUInt(pair.Value.hash0);
				stream.WriteUInt(pair.Value.hash1);
				stream.WriteUInt(pair.Value.hash2);
				stream.WriteUInt(pair.Value.hash3);
			}
		}

		// 無ければ無効なハッシュ
		public MD5Hash GetHash(string assetName)
		{
			// An absent name leaves hash at the default value of MD5Hash.
			MD5Hash hash;
			_hashes.TryGetValue(assetName, out hash);
			return hash;
		}

		public void SetHash(string assetName, MD5Hash hash)
		{
			_hashes[assetName] = hash;
			_changed = true;
		}

		public bool HasChanged()
		{
			return _changed;
		}

		public void ClearChanged()
		{
			_changed = false;
		}

		internal static MD5Hash ReadHash(ByteArrayInputStream stream)
		{
			// C# evaluates arguments left to right, so the four uints reach the constructor in
			// stream order.
			return new MD5Hash(stream.ReadUInt(), stream.ReadUInt(), stream.ReadUInt(), stream.ReadUInt());
		}
	}
}
