/*
 * Parses one page of storage items: a success flag, the storage index of the first item, and the
 * items, each under its own code. Missing parameters leave false, 0 and null, and unknown codes
 * are skipped.
 */
namespace Briletro
{
	/// <summary>
	/// アイテム保管リスト: 要求した範囲の倉庫のアイテム
	/// </summary>
	public class ItemStorageListPageEvent : EventPacketBase
	{
		public bool Result;
		public int StartIndex;
		public ItemDataPacketParameter[] Items;

		public override EventCode GetEventCode()
		{
			return EventCode.ItemStorageListPage;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 0: Result = reader.ReadBool(); break;
					case 1: StartIndex = reader.ReadPackInt32(); break;
					case 2: Items = reader.ReadParameterPacketArray<ItemDataPacketParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
