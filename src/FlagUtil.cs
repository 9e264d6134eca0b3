// Bit flags packed in a byte array: bit n is bit (n % 8) of byte n / 8, as the save data's byte-wide flag reads count them.
namespace Briletro
{
	public static class FlagUtil
	{
		public static bool IsFlag(byte[] flags, int bit)
		{
			return (flags[bit / 8] & (1 << (bit % 8))) != 0;
		}

		public static void SetFlag(byte[] flags, int bit, bool b)
		{
			if (b) {
				flags[bit / 8] |= (byte)(1 << (bit % 8));
			} else {
				flags[bit / 8] &= (byte)~(1 << (bit % 8));
			}
		}
	}
}
