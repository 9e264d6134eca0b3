/*
 * Writes integers and length-prefixed UTF-8 strings to a ByteBuffer in little-endian order. Static
 * helpers put a short or int straight into a byte array at an offset.
 */
namespace Briletro
{
	/// <summary>
	/// ByteArrayInputStream の対: リトルエンディアンで ByteBuffer に書く。静的版は配列の指定位置に書く
	/// </summary>
	public class ByteArrayOutputStream
	{
		private readonly ByteBuffer _buffer;

		static System.Text.Encoding _encodingUTF8 = System.Text.Encoding.UTF8;

		public ByteArrayOutputStream(ByteBuffer buffer)
		{
			_buffer = buffer;
		}

		/// <summary>
		/// For example, 0x01020304 is written as the bytes 04 03 02 01.
		/// </summary>
		public void WriteInt(int value)
		{
			_buffer.WriteByte((byte)value);
			_buffer.WriteByte((byte)(value >> 8));
			_buffer.WriteByte((byte)(value >> 16));
			_buffer.WriteByte((byte)(value >> 24));
		}

		public void WriteUInt(uint value)
		{
			WriteInt(unchecked((int)value));
		}

		// 7 ビットずつ、続きがあれば最上位ビットを立てる
		public void WriteCompressedInt(int value)
		{
			// Negative values become large unsigned ones and take five bytes. For example, 300 is
			// written as 0xAC, then 0x02.
			uint v = unchecked((uint)value);
			while (v >= 128) {
				_buffer.WriteByte((byte)(v | 128));
				v >>= 7;
			}
			_buffer.WriteByte((byte)v);
		}

		public void WriteCompressedUTF8(string value)
		{
			byte[] bytes = _encodingUTF8.GetBytes(value);
			// The prefix counts UTF-8 bytes, not characters.
			WriteCompressedInt(bytes.Length);
			_buffer.Write(bytes, 0, bytes.Length);
		}

		public static void WriteShort(byte[] buffer, int offset, short value)
		{
			// The caller must leave room: offset+1, or offset+3 for WriteInt, must lie inside the
			// array.
			buffer[offset] = (byte)value;
			buffer[offset + 1] = (byte)(value >> 8);
		}

		public static void WriteInt(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)value;
			buffer[offset + 1] = (byte)(value >> 8);
			buffer[offset + 2] = (byte)(value >> 16);
			buffer[offset + 3] = (byte)(value >> 24);
		}
	}
}
