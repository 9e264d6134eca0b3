/*
 * Loads the banner records used for the lobby sortie alert from a binary asset, in one of two
 * record layouts chosen by the header's version int. Each layout fills only one of the two
 * reference fields: version 1 gives bannerFile and version 2 gives bannerId, and the other field
 * keeps its default.
 */
using System;
using UnityEngine;

namespace Briletro
{
	// ロビー出撃時のalert表示のバナー
	public class ItemInformationInLoadingData : IdData
	{
		public string					bannerFile;						// バナーリソース参照
		public int						bannerId;						// バナー画像IDを参照する
	}

	public class MasterItemInformationInLoadingData
	{
		public ItemInformationInLoadingData[]	records;

		public bool Load(UnityEngine.Object res)
		{
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null)
			{
				Unload();
				return false;
			}

			return LoadBinary(textAsset.bytes);
		}
		
		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream stream = new ByteArrayInputStream(data);

			int signature		= stream.ReadInt();	// シグネチャ
			int version			= stream.ReadInt();	// バージョン

			// Any version other than 1 or 2 empties the table and returns false.
			switch (version)
			{
			case 1: LoadForVersion1(stream, out records); break;
			case 2: LoadForVersion2(stream, out records); break;
			default: Unload(); return false;
			}

			return true;
		}
		
		public void Unload() {
			// テーブルのクリアは変数レベルで行う
			records = new ItemInformationInLoadingData[0];
		}
		
		static void LoadForVersion1(ByteArrayInputStream stream, out ItemInformationInLoadingData[] records)
		{
			int count			= stream.ReadInt();					// データ数
			ItemInformationInLoadingData[] _records = new ItemInformationInLoadingData[count];	// 必要なレコード数で再定義する

			for( int i = 0; i < count; i++ )
			{
				ItemInformationInLoadingData record = new ItemInformationInLoadingData();

				record.id			= stream.ReadInt();		// ID
				// Only the resource name is stored in this layout, so bannerId stays 0.
				record.bannerFile	= stream.ReadCompressedUTF8();		// バナーリソース参照

				_records[i] = record;
			}

			records = _records;
		}

		static void LoadForVersion2(ByteArrayInputStream stream, out ItemInformationInLoadingData[] records)
		{
			int count			= stream.ReadInt();					// データ数
			ItemInformationInLoadingData[] _records = new ItemInformationInLoadingData[count];	// 必要なレコード数で再定義する
			
			for( int i = 0; i < count; i++ )
			{
				ItemInformationInLoadingData record = new ItemInformationInLoadingData();

				record.id			= stream.ReadInt();		// ID
				// This layout stores an image id in place of the file reference, so bannerFile
				// stays null.
				record.bannerId		= stream.ReadInt();		// バナー画像IDを参照する

				_records[i] = record;
			}

			records = _records;
		}

	}

}
