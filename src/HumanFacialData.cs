namespace Briletro
{
	/// <summary>
	/// 顔の表情モーフ 1 つ: 名前と、表情を出す間に 0 へ寄せる顔カスタム項目 (HumanFacialCustomBit のビット)
	/// </summary>
	public class HumanFacialData
	{
		public string name;
		public LVEFacialFlag flags;
		public int adjustBits;

		public bool IsAdjust(int field)
		{
			return (this.adjustBits & (1 << field)) != 0;
		}

		public bool IsEyeBlinkEnabled()
		{
			return (this.flags & LVEFacialFlag.EyeBlinkEnabled) != 0;
		}
	}
}
