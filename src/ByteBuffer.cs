/*
 * Grows a byte array as bytes are written and hands out the written part, with one position shared
 * by writes and reads. Each write first calls EnsureCapacityForSpace, which swaps in a larger copy
 * when needed; reads do no checks.
 */
using System;

namespace Briletro
{
	public class ByteBuffer
	{
		private byte[] _buffer;
		private int _position;

		public ByteBuffer() : this(64)
		{
		}
		
		public ByteBuffer(int capacity)
		{
			_buffer = new byte[capacity];
		}
		
		public ByteBuffer(byte[] buffer)
		{
			// The given array is used as it is, with position zero, so writes overwrite it from
			// the start.
			_buffer = buffer;
		}

		// no error check

		#region BaseRW

		public byte ReadByte()
		{
			return _buffer[_position++];
		}
		
		public void ReadBytes(byte[] buffer, int count)
		{
			Buffer.BlockCopy(_buffer, _position, buffer, 0, count);
			_position += count;
		}
		
		public void WriteByte(byte value)
		{
			EnsureCapacityForSpace(1);
			_buffer[_position++] = value;
		}

		public void Write(byte[] buffer, int offset, int count)
		{
			EnsureCapacityForSpace(count);
			// Counts above eight go through Buffer.BlockCopy; smaller ones are copied byte by
			// byte.
			if (count > 8)
			{
				Buffer.BlockCopy(buffer, offset, _buffer, _position, count);
			}
			else
			{
				for (int i = 0; i < count; ++i)
				{
					_buffer[_position + i] = buffer[offset + i];
				}
			}
			_position += count;
		}

		#endregion

		#region Extra API

		// waring : TO AVOID GC, this object is is used only 1 frame
		public ArraySegment<byte> AsArraySegment()
		{
			// The segment points at the current array, so a later write that grows the buffer
			// moves data into a new array the segment does not see.
			return new ArraySegment<byte>(_buffer, 0, _position);
		}
		
		public byte[] ToArray()
		{
			byte[] array = new byte[_position];
			Buffer.BlockCopy(_buffer, 0, array, 0, _position);
			return array;
		}

		public byte[] GetBuffer()
		{
			return _buffer;
		}

		public int GetPosition()
		{
			return _position;
		}

		public void SeekToBegin()
		{
			_position = 0;
		}

		private void EnsureCapacityForSpace(int count)
		{
			int need = (_position + count);
			if (need > _buffer.Length)
			{
				if (need < _buffer.Length * 2)
				{
					// Growth at least doubles: a 64-byte buffer at position 60 grows to 128 for a
					// 10-byte write, but to exactly 260 for a 200-byte write.
					need = _buffer.Length * 2;
				}

				byte[] temp = new byte[need];
				// Only the bytes before the position are carried into the new array.
				Buffer.BlockCopy(_buffer, 0, temp, 0, _position);
				_buffer = temp;
			}
		}
		
		#endregion
	}
}
