/*
 * Loads the equipment core master table. Each record gives the slot type a core attaches to, the
 * id of its level up formula and a list of per-level ability entries. Bytes come from a TextAsset
 * through LoadBinary, which accepts only version 1 and otherwise empties the table, and lookups go
 * by id.
 */
using Briletro;


namespace Briletro
{
	////////////////////////////////////////////////////////////////////////////////
	/// 強化コアの成長ステータスLvのデータ
	////////////////////////////////////////////////////////////////////////////////
	public class EquipCoreStatusLevelData
	{
	    /// <summary>
		/// コアLv
		/// </summary>
		public int				coreLevel;
	    /// <summary>
		/// 適応誤差発生時に使用するアビリティID
		/// </summary>
		public int				abilityId;

	}

	////////////////////////////////////////////////////////////////////////////////
	/// 強化コアデータ
	////////////////////////////////////////////////////////////////////////////////
	public class EquipCoreData	: IdData
	{
	    /// <summary>
		/// アイテムに取り付ける場所
		/// </summary>
		public ItemSlotType		slotType;
	    /// <summary>
		/// 強化時に使用する強化コア強化式
		/// </summary>
		public int				levelupId;
	    /// <summary>
		/// 成長ステータスLv
        /// MaxのLv判定に使用するため、中身のDataをコアLv昇順に格納
		/// </summary>
		public EquipCoreStatusLevelData[]	levels;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// 強化コアデータのマスターデータ
	////////////////////////////////////////////////////////////////////////////////
	public class MasterEquipCoreData
	{
		/// <summary>
		/// Null until Load, LoadBinary or Unload has run; after a failed load it is an empty array.
		/// </summary>
		public EquipCoreData[] records = null;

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
			records = new EquipCoreData[]{};
		}

		public EquipCoreData GetById( int id )
		{
			// Delegates to MasterHelper.BinarySearch over records in the order they were read from
			// the file.
			return MasterHelper.BinarySearch<EquipCoreData>(id, records);
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out EquipCoreData[] records )
		{
			// 項目数
			int count = stream.ReadInt();

			var array = new EquipCoreData[count];

			for (int i = 0; i < count; i++)
			{
				var data = new EquipCoreData();

				// id
				data.id = stream.ReadInt();

				// slotType
				data.slotType = (ItemSlotType)stream.ReadByte();

				// levelupId
				data.levelupId = stream.ReadInt();

                // levels
                int length = stream.ReadInt();
                // The level count is a full ReadInt here, and entries are stored in file order
                // with no sorting, so the ascending coreLevel order that the levels summary calls
                // for must already hold in the data.
                data.levels = new EquipCoreStatusLevelData[length];
				for (int j = 0; j < length; j++)
				{
					var level = new EquipCoreStatusLevelData();

                    // coreLevel
					level.coreLevel = stream.ReadShort();

                    // abilityId
                    level.abilityId = stream.ReadInt();
					
					data.levels[j] = level;
				}

				array[i] = data;
			}

			records = array;
		}
	}
}
