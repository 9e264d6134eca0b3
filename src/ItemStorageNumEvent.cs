/*
 * Parses the storage count reply: a success flag under code 0, then item counts and several
 * capacity limits, each a packed integer under codes 1 to 6. Unknown codes are skipped so later
 * parameters stay aligned, and missing ones leave 0.
 */
namespace Briletro
{
	/// <summary>
	/// 倉庫のアイテム数と容量
	/// </summary>
	public class ItemStorageNumEvent : EventPacketBase
	{
		public bool Result;
		public int ItemNum;
		public int AllItemNum;
		public int MaxNum;
		public int FreeMaxNum;
		public int PaidMaxNum;
		public int PaidLimitNum;

		public override EventCode GetEventCode()
		{
			return EventCode.ItemStorageNum;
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
					case 1: ItemNum = reader.ReadPackInt32(); break;
					case 2: AllItemNum = reader.ReadPackInt32(); break;
					case 3: MaxNum = reader.ReadPackInt32(); break;
					case 4: FreeMaxNum = reader.ReadPackInt32(); break;
					case 5: PaidMaxNum = reader.ReadPackInt32(); break;
					case 6: PaidLimitNum = reader.ReadPackInt32(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}
	}
}
