namespace Briletro
{
	// 表情データのビットフラグ (マスターの 1 Byte)
	[System.Flags]
	public enum LVEFacialFlag : byte
	{
		None = 0,
		EyeBlinkEnabled = 1 << 0,
	}
}
