/*
 * Stores one fish's record: a master item id, the largest and smallest sizes, and a catch count,
 * as packed ints under codes 0–3. Read stores each by code and skips others; Write sends all four
 * in code order.
 */
namespace Briletro
{
	// 釣りの図鑑の情報
	public class FishingDiaryParam : ParameterPacketBase
	{
		/// <summary>Item.MstItem.ID</summary>
		public int MstFishID;
		/// <summary>歴代最大サイズ　※あたりフラグに関係なく取得したサイズ</summary>
		public int MaxSize;
		/// <summary>歴代最小サイズ　※あたりフラグに関係なく取得したサイズ</summary>
		public int MinSize;
		/// <summary>何匹釣ったか</summary>
		public int FishingCounter;

		public FishingDiaryParam(){}

		public override void Read(NetworkReader reader)
		{
			reader.ReadEventCode();
			int parameterCount = reader.ReadParameterCount();
			for (int i = 0; i < parameterCount; i++)
			{
				byte parameterCode = reader.ReadParameterCode();
				switch (parameterCode)
				{
					// Each case matches one code to one field by value, so the order of arrival
					// does not matter.
					case 0: MstFishID = reader.ReadPackInt32(); break;
					case 1: MaxSize = reader.ReadPackInt32(); break;
					case 2: MinSize = reader.ReadPackInt32(); break;
					case 3: FishingCounter = reader.ReadPackInt32(); break;
					default: reader.SkipParameter(); break;
				}
			}
		}

		public override void Write(NetworkWriter writer)
		{
			writer.WriteRequestCode(RequestCode.Parameter);
			// The count of 4 matches the four pairs below.
			writer.WriteParameterCount(4);

			writer.WriteParameterCode(0);
			writer.WritePackInt32(MstFishID);
			writer.WriteParameterCode(1);
			writer.WritePackInt32(MaxSize);
			writer.WriteParameterCode(2);
			writer.WritePackInt32(MinSize);
			writer.WriteParameterCode(3);
			writer.WritePackInt32(FishingCounter);
		}
	}
}
