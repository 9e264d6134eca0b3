/*
 * Loads the equipment core level up cost table. Each record id holds a list of cost entries, each
 * giving a core level, a maximum number of level ups and a gold price. Parsing mirrors the other
 * master tables and accepts only version 1, and lookups go by id.
 */
using Briletro;


namespace Briletro
{
	////////////////////////////////////////////////////////////////////////////////
	/// 強化コアの強化データ
	////////////////////////////////////////////////////////////////////////////////
	public class EquipCoreLevelupData : IdData
	{
	    /// <summary>
	    /// 強化時に使用する必要金額のデータ
	    /// </summary>
	    public EquipCoreLevelupCostData[]	    costs;
	}

	////////////////////////////////////////////////////////////////////////////////
	/// 強化コアの強化時の必要金額のデータ
	////////////////////////////////////////////////////////////////////////////////
	public class EquipCoreLevelupCostData
	{
        /// <summary>
        /// コアLv
        /// </summary>
        public int coreLevel;
        /// <summary>
        /// 最大強化回数
        /// </summary>
        public int maxLevelupCount;
        /// <summary>
        /// 料金
        /// </summary>
        public int gold;
	}
	

	////////////////////////////////////////////////////////////////////////////////
	/// 強化コアの強化データのマスターデータ
	////////////////////////////////////////////////////////////////////////////////
	public class MasterEquipCoreLevelupData
	{
		/// <summary>
		/// Null until Load, LoadBinary or Unload has run; a failed load leaves an empty array.
		/// </summary>
		public EquipCoreLevelupData[] records = null;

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
			records = new EquipCoreLevelupData[]{};
		}

		public EquipCoreLevelupData GetById( int id )
		{
			return MasterHelper.BinarySearch<EquipCoreLevelupData>(id, records);
		}

		private static void LoadForVersion1( ByteArrayInputStream stream, out EquipCoreLevelupData[] records )
		{
			// 項目数
			int count = stream.ReadInt();

			var array = new EquipCoreLevelupData[count];

			for (int i = 0; i < count; i++)
			{
				var data = new EquipCoreLevelupData();

				// id
				data.id = stream.ReadInt();

				// costs {}
                int length = stream.ReadInt();
				// The cost count is a ReadInt; each entry then reads coreLevel with ReadShort,
				// maxLevelupCount with ReadByte and gold with ReadInt, in that order.
				data.costs = new EquipCoreLevelupCostData[length];
				for (int j = 0; j < length; j ++) {
                    var cost = new EquipCoreLevelupCostData();
                    // coreLevel
                    cost.coreLevel = stream.ReadShort();

                    // maxLevelupCount
                    cost.maxLevelupCount = stream.ReadByte();

                    // gold
                    cost.gold = stream.ReadInt();

                    // Entries keep file order; nothing here sorts them by coreLevel or removes
                    // duplicates.
                    data.costs[j] = cost;
				}
				array[i] = data;
			}

			records = array;
		}
	}
}
