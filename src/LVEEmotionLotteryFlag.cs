namespace Briletro
{
	// 感情抽選データのビットフラグ (マスターの 1 Byte): 照れ、青ざめの色を使うか
	[System.Flags]
	public enum LVEEmotionLotteryFlag : byte
	{
		None = 0,
		ShyEnabled = 1 << 0,
		PaleEnabled = 1 << 1,
	}
}
