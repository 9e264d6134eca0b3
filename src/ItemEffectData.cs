/*
 * Loads a table of item effect lists from a binary asset. Load unwraps a TextAsset, LoadBinary
 * reads the two-int header and accepts only version 1, and the reader builds one ItemEffectData
 * per record with a variable number of effects. GetById finds a record by binary search, so
 * records must be sorted by id.
 */
using System;
using UnityEngine;

namespace Briletro
{
	// アイテム効果
	public class ItemEffectData : IdData
	{
		public ItemEffectInfo[]	itemEffects;					// アイテム使用時の効果
	}

	public class MasterItemEffectData
	{
		public ItemEffectData[]	records;

		public bool Load(UnityEngine.Object res) {
			TextAsset textAsset = res as TextAsset;
			if (textAsset == null) {
				Unload();
				return false;
			}
			return LoadBinary(textAsset.bytes);
		}
		
		public bool LoadBinary(byte[] data) {
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			
			int signature = stream.ReadInt();						// シグネチャ
			int version = stream.ReadInt();							// バージョン
			switch (version) {
			case 1: LoadForVersion1(stream, out records); break;
			default: Unload(); return false;
			}
			return true;
		}
		
		public void Unload() {
			// テーブルのクリアは変数レベルで行う
			records = new ItemEffectData[0];
		}
		
		public ItemEffectData GetById(int id) {
			return MasterHelper.BinarySearch<ItemEffectData>(id, records);
		}
		
		static void LoadForVersion1(ByteArrayInputStream stream, out ItemEffectData[] records) {
			int count = stream.ReadInt();							// データ数
			ItemEffectData[] _records = new ItemEffectData[count];		// 必要なレコード数で再定義する
			for (int i = 0; i < count; i++) {
				ItemEffectData record = new ItemEffectData();
				
				record.id = stream.ReadInt();						// _ID
				// The effect count is one byte per record; a count of zero gives an empty effect
				// array.
				int itemEffectsLength = stream.ReadByte();			// アイテム使用時の効果の配列数
				record.itemEffects = new ItemEffectInfo[itemEffectsLength];
				for (int j = 0; j < itemEffectsLength; j++) {
					// new zeroes the struct, and this layout stores only type and value1, so
					// selectType and value2 keep their default values.
					ItemEffectInfo _ItemEffectInfo = new ItemEffectInfo();
					_ItemEffectInfo.type = (CommandEffectType)stream.ReadShort();	// アイテム使用時の効果 種類 ( CommandEffectType )
					_ItemEffectInfo.value1 = stream.ReadInt();						// アイテム使用時の効果 値1
					record.itemEffects[j] = _ItemEffectInfo;
				}
				_records[i] = record;
			}
			records = _records;
		}
	}
}
