/*
 * Loads the equipment core slot table. Each record id lists the slots where a core can be
 * registered, each pairing a slot type with the id of a success rate formula. The loader follows
 * the same identifier, version and count layout as the other master tables and accepts version 1
 * only.
 */
using Briletro;


namespace Briletro
{
	////////////////////////////////////////////////////////////////////////////////
	/// 強化コア登録時の確. 初期化用のデータ
	////////////////////////////////////////////////////////////////////////////////
	public class EquipCoreSlotInitData
	{
	    /// <summary>
		/// アイテム上に取り付ける場所
		/// </summary>
		public ItemSlotType		slotType;
    
	    /// <summary>
		/// 成功するか判断する「強化コア登録成確式」のID
		/// </summary>
		public int				rateId;
		
    }


	////////////////////////////////////////////////////////////////////////////////
	/// class equip core slot data
	/// <summary>
	/// 強化コアの登録に関するデータ
	/// </summary>
	public class EquipCoreSlotData	: IdData
	{
		/// <summary>
		/// 登録する各場所用のデータ
		/// </summary>
		public EquipCoreSlotInitData[]	slots;
	}


	////////////////////////////////////////////////////////////////////////////////
	/// class master equip core slot data
	/// <summary>
	/// 強化コアの登録に関するデータのマスターデータ
	/// </summary>
	public class MasterEquipCoreSlotData
	{
		/// <summary>
		/// Null until Load, LoadBinary or Unload has run; a failed load leaves an empty array.
		/// </summary>
		public EquipCoreSlotData[] records = null;

		public bool Load( UnityEngine.Object res )
		{
			var textAsset = res as UnityEngine.TextAsset;
			if(textAsset == null)
			{
				Unload();
				return false;
			}
			
			return LoadBinary(textAsset.bytes);
		}

		public bool LoadBinary( byte[] data )
		{
			var stream = new ByteArrayInputStream(data);

			// ファイル識別子
			stream.ReadInt();

			// ファイルバージョン
			int fileVer = stream.ReadInt();
			switch(fileVer)
			{
			case 1:
				LoadForVersion1(stream, out records);
				break;

			default:
				Unload();
				return false;
			}

			return true;
		}

		public void Unload()
		{
			records = new EquipCoreSlotData[]{};
		}

		public EquipCoreSlotData GetById( int id )
		{
			return MasterHelper.BinarySearch<EquipCoreSlotData>(id, records);
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out EquipCoreSlotData[] records )
		{
			// 項目数
			int count = stream.ReadInt();

			var array = new EquipCoreSlotData[count];

			for (int i = 0; i < count; i++)
			{
				var data = new EquipCoreSlotData();

				// id
				data.id = stream.ReadInt();

				// slots
				data.slots = new EquipCoreSlotInitData[stream.ReadInt()];
				// Bounded by the array length, which was sized from the ReadInt count just before,
				// so exactly that many slotType and rateId pairs are consumed.
				for (int j = 0; j < data.slots.Length; j ++) {
					
					var slot = new EquipCoreSlotInitData();
                    
                    // slotType
					slot.slotType = (ItemSlotType)stream.ReadByte();

                    // rateId
                    slot.rateId = stream.ReadInt();
	
					data.slots[j] = slot;
				}

				array[i] = data;
			}

			// The field is replaced only after all records have been read, because records is an
			// out alias for it.
			records = array;
		}
	}
}
