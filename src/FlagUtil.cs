/*
 * Packs boolean flags eight to a byte. For example, bit 10 is mask 0x04 in byte 1, and SetFlag
 * changes only that bit.
 */
namespace Briletro
{
	/// <summary>
	/// バイト配列をビットフラグとして読み書きする。bit / 8 番目のバイトの (bit % 8) ビット目 (下位から)。
	/// </summary>
	public static class FlagUtil
	{
		public static bool IsFlag(byte[] flags, int bit)
		{
			return (flags[bit >> 3] & (1 << (bit & 7))) != 0;
		}

		public static void SetFlag(byte[] flags, int bit, bool b)
		{
			if (b) {
				flags[bit >> 3] |= (byte)(1 << (bit & 7));
			} else {
				flags[bit >> 3] &= (byte)~(1 << (bit & 7));
			}
		}
	}
}
