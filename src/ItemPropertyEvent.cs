/*
 * Parses the item property reply: parameter 0 is the success flag and parameter 1 the item array.
 * Unknown codes are skipped, and missing parameters leave false and null.
 */
namespace Briletro
{
	/// <summary>
	/// アイテム個別情報取得の結果
	/// </summary>
	public class ItemPropertyEvent : EventPacketBase
	{
		public bool Result;
		public ItemDataPacketParameter[] Items;

		public override EventCode GetEventCode()
		{
			return EventCode.ItemProperty;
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
					case 1: Items = reader.ReadParameterPacketArray<ItemDataPacketParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
