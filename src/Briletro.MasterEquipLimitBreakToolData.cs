/*
 * Loads limit-break tool records and answers whether a tool accepts a given item category. Each
 * record is an id with a list of item categories. LoadBinary reads the header and parses version 1
 * only; any other version empties records and returns false. GetById hands lookups to
 * MasterHelper.BinarySearch.
 */
namespace Briletro
{
	public class EquipLimitBreakToolCategoryData
	{
		public ItemCategory itemCategory;
	}

	public class EquipLimitBreakToolData : IdData
	{
		public EquipLimitBreakToolCategoryData[] categorys;

		/// <summary>
		/// A linear scan over categorys that returns true at the first match. It returns false when
		/// the array is empty.
		/// </summary>
		public bool HasCategory(ItemCategory itemCategory)
		{
			for (int i = 0; i < categorys.Length; i++)
			{
				EquipLimitBreakToolCategoryData category = categorys[i];
				if (category.itemCategory == itemCategory)
				{
					return true;
				}
			}
			return false;
		}
	}

	public class MasterEquipLimitBreakToolData
	{
		public EquipLimitBreakToolData[] records;

		public bool Load(UnityEngine.Object res)
		{
			UnityEngine.TextAsset ta = res as UnityEngine.TextAsset;
			if (ta == null)
			{
				Unload();
				return false;
			}
			return LoadBinary(ta.bytes);
		}

		public bool LoadBinary(byte[] data)
		{
			ByteArrayInputStream stream = new ByteArrayInputStream(data);
			int magicCode = stream.ReadInt();
			int version = stream.ReadInt();
			switch (version)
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
			records = new EquipLimitBreakToolData[0];
		}

		public EquipLimitBreakToolData GetById(int id)
		{
			return MasterHelper.BinarySearch<EquipLimitBreakToolData>(id, records);
		}

		private static void LoadForVersion1(ByteArrayInputStream stream, out EquipLimitBreakToolData[] records)
		{
			int recordCount = stream.ReadInt();
			EquipLimitBreakToolData[] temp = new EquipLimitBreakToolData[recordCount];
			for (int recordIndex = 0; recordIndex < recordCount; recordIndex++)
			{
				EquipLimitBreakToolData record = new EquipLimitBreakToolData();
				record.id = stream.ReadInt();
				// The category count is read with ReadByte, and each category with ReadShort cast
				// to ItemCategory. A code that has no named enum member stays as a raw
				// ItemCategory value.
				int categoryCount = stream.ReadByte();
				record.categorys = new EquipLimitBreakToolCategoryData[categoryCount];
				for (int categoryIndex = 0; categoryIndex < categoryCount; categoryIndex++)
				{
					EquipLimitBreakToolCategoryData category = new EquipLimitBreakToolCategoryData();
					category.itemCategory = (ItemCategory)stream.ReadShort();
					record.categorys[categoryIndex] = category;
				}
				temp[recordIndex] = record;
			}
			records = temp;
		}
	}
}
