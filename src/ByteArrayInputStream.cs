/*
 * Reads little-endian binary values from a byte array through one cursor, _position, which every
 * Read method advances by the bytes it uses, so values must be read in the order they were
 * written. Multi-byte integers take the lowest byte first. Floats and doubles go through ReadInt
 * and ReadLong, and strings carry a 7-bit variable-length byte count read by ReadCompressedInt.
 * The instance reads never compare the cursor with _end; callers use Eof to stop, and Seek, Skip
 * and GetPosition move or report the cursor. The static helpers at the end read at a given offset
 * and use no cursor.
 */
using UnityEngine;
using System;

namespace Briletro
{
	public class ByteArrayInputStream
	{
		private readonly byte[] _buffer;
		/// <summary>
		/// One past the last readable index; Eof compares the cursor against it.
		/// </summary>
		private readonly int _end;
		private int _position;
		
		static System.Text.Encoding _encodingUTF8 = System.Text.Encoding.UTF8;
		static System.Text.Encoding _encodingUnicode = System.Text.Encoding.Unicode;

		public ByteArrayInputStream(byte[] buffer)
		{
			_buffer = buffer;
			// A null array gives an empty range, so Eof is true at once and IsValid reports false.
			_end = buffer == null ? 0 : buffer.Length;
			_position = 0;
		}

		public ByteArrayInputStream(byte[] buffer, int offset, int count)
		{
			_buffer = buffer;
			// Reading starts at offset, and Eof turns true after count bytes: offset 4 with count
			// 6 stops at index 10.
			_end = offset + count;
			_position = offset;
		}

		//
		// BINARY
		//

		public bool ReadBool()
		{
			return _buffer[_position++] != 0;
		}

		public sbyte ReadSByte()
		{
			return unchecked((sbyte)_buffer[_position++]);
		}

		public byte ReadByte()
		{
			return _buffer[_position++];
		}

		public short ReadShort()
		{
			// C# evaluates operands left to right, so the first byte read is the low one: bytes
			// 0x34, 0x12 give 0x1234.
			return (short)(_buffer[_position++] | _buffer[_position++] << 8);
		}

		public ushort ReadUShort()
		{
			return (ushort)(_buffer[_position++] | _buffer[_position++] << 8);
		}

		public int ReadInt()
		{
			return _buffer[_position++] | _buffer[_position++] << 8 | _buffer[_position++] << 16 | _buffer[_position++] << 24;
		}

		public uint ReadUInt()
		{
			return (UInt32)(_buffer[_position++]) | (UInt32)(_buffer[_position++]) << 8 | (UInt32)(_buffer[_position++]) << 16 | (UInt32)(_buffer[_position++]) << 24;
		}

		public long ReadLong()
		{
			// The first byte is widened implicitly, and each later byte is cast to long before
			// shifting, so shifts of 32 and above keep their bits.
			return _buffer[_position++] | ((long)_buffer[_position++]) << 8 | ((long)_buffer[_position++]) << 16 | ((long)_buffer[_position++]) << 24 | ((long)_buffer[_position++]) << 32 | ((long)_buffer[_position++]) << 40 | ((long)_buffer[_position++]) << 48 | ((long)_buffer[_position++]) << 56;
		}

		public ulong ReadULong()
		{
			return _buffer[_position++] | ((ulong)_buffer[_position++]) << 8 | ((ulong)_buffer[_position++]) << 16 | ((ulong)_buffer[_position++]) << 24 | ((ulong)_buffer[_position++]) << 32 | ((ulong)_buffer[_position++]) << 40 | ((ulong)_buffer[_position++]) << 48 | ((ulong)_buffer[_position++]) << 56;
		}

		public float ReadFloat()
		{
			FloatInt f;
			f = new FloatInt();
			// The four bytes are stored in the i field of FloatInt, and the result is read back
			// from its f field.
			f.i = ReadInt();
			return f.f;
		}

		public double ReadDouble()
		{
			DoubleLong l;
			l = new DoubleLong();
			l.l = ReadLong();
			return l.d;
		}

		public string ReadCompressedUTF8()
		{
			int length = ReadCompressedInt();

			int position = _position;
			// The length counts bytes, not characters, and the cursor moves past them before
			// decoding.
			_position += length;

			return _encodingUTF8.GetString(_buffer, position, length);
		}

		public string ReadCompressedUTF16()
		{
			int length = ReadCompressedInt();
			
			int position = _position;
			_position += length;
			
			// Encoding.Unicode is UTF-16 little-endian, so the length is a byte count of two per
			// character: "AB" needs length 4.
			return _encodingUnicode.GetString(_buffer, position, length);
		}

		public void ReadVector2(out Vector2 v)
		{
			v.x = ReadFloat();
			v.y = ReadFloat();
		}

		public void ReadVector3(out Vector3 v)
		{
			v.x = ReadFloat();
			v.y = ReadFloat();
			v.z = ReadFloat();
		}

		public void ReadColor32(out Color32 color)
		{
			color = new Color32();
			color.r = ReadByte();
			color.g = ReadByte();
			color.b = ReadByte();
			color.a = ReadByte();
		}

		public int ReadCompressedInt()
		{
			int num = 0;
			int num2 = 0;
			byte item;
			do
			{
				item = ReadByte();
				// Each byte adds its low seven bits at the next seven-bit position, and its high
				// bit says another byte follows: 0xAC, 0x02 gives 44 + (2 << 7) = 300.
				num |= ((int)item & 127) << (num2 & 31);
				num2 += 7;
			} while ((item & 128) != 0);
			return num;
		}

		//
		// BASE
		//

		public int Seek(int offset, ByteArrayStreamSeek whence)
		{
			switch (whence)
			{
			case ByteArrayStreamSeek.Begin:
				_position = offset;
				break;

			case ByteArrayStreamSeek.Current:
				_position += offset;
				break;

			case ByteArrayStreamSeek.End:
				// End counts back from the array's full length: offset 4 on a 10-byte array gives
				// position 6.
				_position = _buffer.Length - offset;
				break;
			}

			return _position;
		}

		public void Skip(int n)
		{
			Seek(n, ByteArrayStreamSeek.Current);
		}

		public int GetLength()
		{
			// Returns the whole array length, whatever range the constructor was given.
			return _buffer.Length;
		}

		public int GetPosition()
		{
			return _position;
		}

		public bool IsValid()
		{
			return _buffer != null;
		}

		public bool Eof()
		{
			// True once the cursor reaches or passes the end of the readable range.
			return _position >= _end;
		}

		//
		// Utility
		//

		public static short ReadShort(byte[] buffer, int offset)
		{
			// Uses the same byte order as the instance reads, but leaves the cursor untouched.
			return (short)(buffer[offset] | buffer[offset + 1] << 8);
		}

		public static ushort ReadUShort(byte[] buffer, int offset)
		{
			return (ushort)(buffer[offset] | buffer[offset + 1] << 8);
		}

		public static int ReadInt(byte[] buffer, int offset)
		{
			return (int)(buffer[offset]) | (int)(buffer[offset + 1]) << 8 | (int)(buffer[offset + 2]) << 16 | (int)(buffer[offset + 3]) << 24;
		}

		public static uint ReadUInt(byte[] buffer, int offset)
		{
			return (uint)(buffer[offset]) | (uint)(buffer[offset + 1]) << 8 | (uint)(buffer[offset + 2]) << 16 | (uint)(buffer[offset + 3]) << 24;
		}
	}
}
