/*
 * Decodes the outcome of running a gacha: the result code, the gacha id, and three item arrays
 * read from codes 43, 44 and 45.
 */
namespace Briletro
{
	/// <summary>
	/// ガチャ実行の結果: 使ったアイテムと手に入ったアイテム
	/// </summary>
	public class GachaExecEvent : EventPacketBase
	{
		public WebApiResponse Result;
		public int GachaId;
		public ItemDataPacketParameter[] GetItems;
		public ItemDataPacketParameter[] ChangeItems;
		public ItemDataPacketParameter[] LoseItems;

		public override EventCode GetEventCode()
		{
			return EventCode.GachaExec;
		}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				switch (reader.ReadParameterCode())
				{
					case 1: Result = (WebApiResponse)reader.ReadByte(); break;
					case 7: GachaId = reader.ReadPackInt32(); break;
					// Each array is a run of nested ItemDataPacketParameter packets. An array
					// whose code is not sent stays null rather than empty.
					case 43: GetItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>(); break;
					case 44: ChangeItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>(); break;
					case 45: LoseItems = reader.ReadParameterPacketArray<ItemDataPacketParameter>(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
