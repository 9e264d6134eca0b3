/*
 * Encodes values into a ByteBuffer in the tagged, little-endian layout that NetworkReader decodes.
 * Most methods fill a 512-byte static scratch array with a NetworkSerializeType tag and the
 * payload bytes, then copy that array to the stream. Request codes, parameter codes and parameter
 * counts go out untagged. The WritePack methods pick the narrowest tagged form that holds the
 * value, and ParameterPacketBase.Write calls back into this writer to emit a packet's fields.
 * Arrays go out as an ArrayID tag, an element-type byte and a 16-bit count, followed by untagged
 * elements.
 */
using UnityEngine;
using System;
using System.Text;

namespace Briletro
{
    public class NetworkWriter
    {
        /// <summary>
        /// UTF-8, matching the encoding NetworkReader decodes with.
        /// </summary>
        private static Encoding		_encoding = Encoding.UTF8;
        /// <summary>
        /// Static, so every writer shares this scratch space, and a method's bytes must reach
        /// _stream before anything refills it. Its 512 bytes also cap how long a single encoded
        /// string can be.
        /// </summary>
        private static byte[]		_buffer = new byte[512];
        
	    //--------------------------------------------------------------------------------
        private ByteBuffer			_stream;
        
        //--------------------------------------------------------------------------------
        public NetworkWriter(ByteBuffer stream)
        {
		    _stream = stream;
        }

        //--------------------------------------------------------------------------------
        public void WriteBool(bool value)
        {
            // Tag byte first, then 1 for true and 0 for false. The reader treats any nonzero byte
            // as true.
            _buffer[0] = (byte)NetworkSerializeType.Bool;
            _buffer[1] = value?(byte)1:(byte)0;
			_stream.Write(_buffer, 0, 2);
        }
		
        //--------------------------------------------------------------------------------
        public void WriteSByte(sbyte value)
        {
            _buffer[0] = (byte)NetworkSerializeType.SByte;
            // The cast keeps the two's-complement bits, so -1 goes out as 0xFF.
            _buffer[1] = (byte)value;
			_stream.Write(_buffer, 0, 2);
        }
		
        //--------------------------------------------------------------------------------
        public void WriteByte(byte value)
        {
            _buffer[0] = (byte)NetworkSerializeType.Byte;
            _buffer[1] = value;
			_stream.Write(_buffer, 0, 2);
        }

        //--------------------------------------------------------------------------------
        public void WriteShort(short value)
        {
            _buffer[0] = (byte)NetworkSerializeType.Short;
            // Low byte first: 0x1234 is written as 0x34, 0x12 after the tag.
            _buffer[1] = (byte)value;
            _buffer[2] = (byte)(value >> 8);
			_stream.Write(_buffer, 0, 3);
        }

        //--------------------------------------------------------------------------------
        public void WriteUShort(ushort value)
        {
            _buffer[0] = (byte)NetworkSerializeType.UShort;
            _buffer[1] = (byte)value;
            _buffer[2] = (byte)(value >> 8);
			_stream.Write(_buffer, 0, 3);
        }

        //--------------------------------------------------------------------------------
        public void WriteInt(int value)
        {
            _buffer[0] = (byte)NetworkSerializeType.Int;
            // Each cast to byte keeps only the low eight bits of the shifted value, so -1 becomes
            // four 0xFF bytes.
            _buffer[1] = (byte)value;
            _buffer[2] = (byte)(value >> 8);
            _buffer[3] = (byte)(value >> 16);
            _buffer[4] = (byte)(value >> 24);
			_stream.Write(_buffer, 0, 5);
        }

        //--------------------------------------------------------------------------------
        public void WriteUInt(uint value)
        {
            _buffer[0] = (byte)NetworkSerializeType.UInt;
            _buffer[1] = (byte)value;
            _buffer[2] = (byte)(value >> 8);
            _buffer[3] = (byte)(value >> 16);
            _buffer[4] = (byte)(value >> 24);
			_stream.Write(_buffer, 0, 5);
        }

        //--------------------------------------------------------------------------------
        public void WriteLong(long value)
        {
            _buffer[0] = (byte)NetworkSerializeType.Long;
            _buffer[1] = (byte)value;
            _buffer[2] = (byte)(value >> 8);
            _buffer[3] = (byte)(value >> 16);
            _buffer[4] = (byte)(value >> 24);
            _buffer[5] = (byte)(value >> 32);
            _buffer[6] = (byte)(value >> 40);
            _buffer[7] = (byte)(value >> 48);
            _buffer[8] = (byte)(value >> 56);
			_stream.Write(_buffer, 0, 9);
        }

        //--------------------------------------------------------------------------------
        public void WriteULong(ulong value)
        {
            _buffer[0] = (byte)NetworkSerializeType.ULong;
            _buffer[1] = (byte)value;
            _buffer[2] = (byte)(value >> 8);
            _buffer[3] = (byte)(value >> 16);
            _buffer[4] = (byte)(value >> 24);
            _buffer[5] = (byte)(value >> 32);
            _buffer[6] = (byte)(value >> 40);
            _buffer[7] = (byte)(value >> 48);
            _buffer[8] = (byte)(value >> 56);
			_stream.Write(_buffer, 0, 9);
        }

        //--------------------------------------------------------------------------------
        public void WriteFloat(float value)
        {
            // The value is stored in fi.f and its bits are taken from fi.i, then written like an
            // int. ReadFloat reverses this.
            FloatInt fi = new FloatInt();
            fi.f = value;

            _buffer[0] = (byte)NetworkSerializeType.Float;
            _buffer[1] = (byte)fi.i;
            _buffer[2] = (byte)(fi.i >> 8);
            _buffer[3] = (byte)(fi.i >> 16);
            _buffer[4] = (byte)(fi.i >> 24);
			_stream.Write(_buffer, 0, 5);
        }

        //--------------------------------------------------------------------------------
        public void WriteDouble(double value)
        {
            // Same approach with DoubleLong, for eight bytes.
            DoubleLong dl = new DoubleLong();
            dl.d = value;

            _buffer[0] = (byte)NetworkSerializeType.Double;
            _buffer[1] = (byte)dl.l;
            _buffer[2] = (byte)(dl.l >> 8);
            _buffer[3] = (byte)(dl.l >> 16);
            _buffer[4] = (byte)(dl.l >> 24);
            _buffer[5] = (byte)(dl.l >> 32);
            _buffer[6] = (byte)(dl.l >> 40);
            _buffer[7] = (byte)(dl.l >> 48);
            _buffer[8] = (byte)(dl.l >> 56);
			_stream.Write(_buffer, 0, 9);
        }

        //--------------------------------------------------------------------------------
        public void WriteString(string value)
        {
            // The prefix is the UTF-8 byte count, not value.Length; for "é" it is 2, not 1.
            int byteCount = _encoding.GetByteCount(value);
            _buffer[0] = (byte)NetworkSerializeType.String;
            // Only the low 16 bits of the count are stored, and the reader treats them as signed.
            _buffer[1] = (byte)byteCount;
            _buffer[2] = (byte)(byteCount >> 8);
			// Encodes straight into the scratch array after the 3 header bytes, so at most 509
			// encoded bytes fit. Encoding.GetBytes throws ArgumentException when the destination
			// is too small.
			int len = _encoding.GetBytes(value, 0, value.Length, _buffer, 3);
			_stream.Write(_buffer, 0, len + 3);
        }

        //--------------------------------------------------------------------------------
        public void WritePackInt32(int value)
        {
            // Picks the smallest signed form: 100 goes out as SByte in 2 bytes, -200 as Short in
            // 3, and 70000 as Int in 5. ReadPackInt32 reads any of these back by peeking at the
            // tag.
            if (value >= sbyte.MinValue && value <= sbyte.MaxValue)
            {
                WriteSByte((sbyte)value);
            }
            else if (value >= short.MinValue && value <= short.MaxValue)
            {
                WriteShort((short)value);
            }
            else
            {
                WriteInt(value);
            }
        }

        //--------------------------------------------------------------------------------
        public void WritePackUInt32(uint value)
        {
            // Unsigned ranges: 200 fits Byte, 60000 fits UShort, and larger values use UInt.
            if (value <= byte.MaxValue)
            {
                WriteByte((byte)value);
            }
            else if (value <= ushort.MaxValue)
            {                
                WriteUShort((ushort)value);
            }
            else
            {
                WriteUInt(value);
            }
        }

        //--------------------------------------------------------------------------------
        public void WritePackInt64(long value)
        {
            // Adds an Int step before Long, so only a value such as 3000000000 that exceeds int
            // range needs the full 9-byte Long.
            if (value >= sbyte.MinValue && value <= sbyte.MaxValue)
            {
                WriteSByte((sbyte)value);
            }
            else if (value >= short.MinValue && value <= short.MaxValue)
            {
                WriteShort((short)value);
            }
            else if (value >= int.MinValue && value <= int.MaxValue)
            {
                WriteInt((int)value);
            }
            else 
            {
                WriteLong(value);
            }
        }

        //--------------------------------------------------------------------------------
        public void WritePackUInt64(ulong value)
        {
            if (value <= byte.MaxValue)
            {
                WriteByte((byte)value);
            }
            else if (value <= ushort.MaxValue)
            {
                WriteUShort((ushort)value);
            }
            else if (value <= uint.MaxValue)
            {
                WriteUInt((uint)value);
            }
            else 
            {
                WriteULong(value);
            }
        }

        //--------------------------------------------------------------------------------
        public void WriteRequestCode(RequestCode value)
        {
            // Request and parameter codes are single untagged bytes, and (byte) keeps only the low
            // 8 bits of the enum value.
            _stream.WriteByte((byte)value);
        }

        //--------------------------------------------------------------------------------
        public void WriteParameterCode(byte value)
        {
            _stream.WriteByte(value);
        }

        //--------------------------------------------------------------------------------
        public void WriteParameterCount(int value)
        {
            // Untagged 2-byte count, low byte first, matching ReadParameterCount. Only the low 16
            // bits of value are kept.
            _buffer[0] = (byte)value;
            _buffer[1] = (byte)(value >> 8);
			_stream.Write(_buffer, 0, 2);
        }

        //--------------------------------------------------------------------------------
        public void WriteParameterPacket(ParameterPacketBase value)
        {
            // The tag goes straight to the stream, and then the packet writes its own fields
            // through this writer. This order matches ReadParameterPacket, which skips the tag
            // before calling Read.
            _stream.WriteByte((byte)NetworkSerializeType.ParameterPacket);
            value.Write(this);
        }

        //--------------------------------------------------------------------------------
        public void WriteByteArray(byte[] buffer, int offset, int count)
        {
            // Array header: ArrayID, element type, then the count in 2 bytes. Only the low 16 bits
            // of count are kept, and NetworkReader reads them as signed, so arrays round-trip only
            // up to 32767 elements.
            _buffer[0] = (byte)NetworkSerializeType.ArrayID;
            _buffer[1] = (byte)NetworkSerializeType.Byte;
            _buffer[2] = (byte)count;
            _buffer[3] = (byte)(count >> 8);
			_stream.Write(_buffer, 0, 4);
			// Element bytes go straight from the caller's array, with offset and count selecting
			// the slice.
			_stream.Write(buffer, offset, count);
        }

        //--------------------------------------------------------------------------------
        public void WriteIntArray(int[] buffer, int offset, int count)
        {
            _buffer[0] = (byte)NetworkSerializeType.ArrayID;
            _buffer[1] = (byte)NetworkSerializeType.Int;
            _buffer[2] = (byte)count;
            _buffer[3] = (byte)(count >> 8);
			_stream.Write(_buffer, 0, 4);

            for (int i = 0; i < count; ++i)
            {
                // Each element reuses the first 4 scratch bytes and is written as soon as they are
                // filled, with no tag per element.
                int value = buffer[offset + i];
                _buffer[0] = (byte)value;
                _buffer[1] = (byte)(value >> 8);
                _buffer[2] = (byte)(value >> 16);
                _buffer[3] = (byte)(value >> 24);
				_stream.Write(_buffer, 0, 4);
            }
        }

        //--------------------------------------------------------------------------------
        public void WriteUIntArray(uint[] buffer, int offset, int count)
        {
            _buffer[0] = (byte)NetworkSerializeType.ArrayID;
            _buffer[1] = (byte)NetworkSerializeType.UInt;
            _buffer[2] = (byte)count;
            _buffer[3] = (byte)(count >> 8);
			_stream.Write(_buffer, 0, 4);

            for (int i = 0; i < count; ++i)
            {
                uint value = buffer[offset + i];
                _buffer[0] = (byte)value;
                _buffer[1] = (byte)(value >> 8);
                _buffer[2] = (byte)(value >> 16);
                _buffer[3] = (byte)(value >> 24);
				_stream.Write(_buffer, 0, 4);
            }
        }

        //--------------------------------------------------------------------------------
        public void WriteLongArray(long[] buffer, int offset, int count)
        {
            _buffer[0] = (byte)NetworkSerializeType.ArrayID;
            _buffer[1] = (byte)NetworkSerializeType.Long;
            _buffer[2] = (byte)count;
            _buffer[3] = (byte)(count >> 8);
			_stream.Write(_buffer, 0, 4);

            for (int i = 0; i < count; ++i)
            {
                // Eight bytes per element, low byte first, as in WriteLong.
                long value = buffer[offset + i];
                _buffer[0] = (byte)value;
                _buffer[1] = (byte)(value >> 8);
                _buffer[2] = (byte)(value >> 16);
                _buffer[3] = (byte)(value >> 24);
                _buffer[4] = (byte)(value >> 32);
                _buffer[5] = (byte)(value >> 40);
                _buffer[6] = (byte)(value >> 48);
                _buffer[7] = (byte)(value >> 56);
				_stream.Write(_buffer, 0, 8);
            }
        }

        //--------------------------------------------------------------------------------
        public void WriteStringArray(string[] buffer, int offset, int count)
        {
            _buffer[0] = (byte)NetworkSerializeType.ArrayID;
            _buffer[1] = (byte)NetworkSerializeType.String;
			_buffer[2] = (byte)count;
            _buffer[3] = (byte)(count >> 8);
			_stream.Write(_buffer, 0, 4);

            for (int i = 0; i < count; ++i)
            {
                string value = buffer[offset + i];
                // Each string is encoded at scratch offset 2, leaving room for its length prefix,
                // so one string may take at most 510 bytes. GetBytes returns the UTF-8 byte count
                // used for the prefix.
                int len = _encoding.GetBytes(value, 0, value.Length, _buffer, 2);
                // The length prefix carries no String tag, as ReadStringArray and SkipString
                // expect.
                _buffer[0] = (byte)len;
                _buffer[1] = (byte)(len >> 8);
				_stream.Write(_buffer, 0, len + 2);
            }
        }

        //--------------------------------------------------------------------------------
        public void WriteFloatArray(float[] buffer, int offset, int count)
        {
            _buffer[0] = (byte)NetworkSerializeType.ArrayID;
            _buffer[1] = (byte)NetworkSerializeType.Float;
            _buffer[2] = (byte)count;
            _buffer[3] = (byte)(count >> 8);

            FloatInt fi = new FloatInt();
            // The header is still in the scratch bytes when it is written here; the loop
            // overwrites them afterwards.
            _stream.Write(_buffer, 0, 4);

            for (int i = 0; i < count; ++i)
            {
                float value = buffer[offset + i];
                fi.f = value;
                _buffer[0] = (byte)fi.i;
                _buffer[1] = (byte)(fi.i >> 8);
                _buffer[2] = (byte)(fi.i >> 16);
                _buffer[3] = (byte)(fi.i >> 24);

				_stream.Write(_buffer, 0, 4);
            }
        }

        //--------------------------------------------------------------------------------
        public void WriteParameterPacketArray<T>(T[] buffer, int offset, int count) where T: ParameterPacketBase
        {
            _buffer[0] = (byte)NetworkSerializeType.ArrayID;
            _buffer[1] = (byte)NetworkSerializeType.ParameterPacket;
            _buffer[2] = (byte)count;
            _buffer[3] = (byte)(count >> 8);
 			_stream.Write(_buffer, 0, 4);

            for (int i = 0; i < count; ++i)
            {
                T param = buffer[offset + i];
                // Packets are written without a ParameterPacket tag, matching
                // ReadParameterPacketArray. The header has already been written, so each packet's
                // Write can refill the scratch array.
                param.Write(this);
            }
        }

		public void SeekToBegin()
		{
			// Delegates positioning to the ByteBuffer given to the constructor.
			_stream.SeekToBegin();
		}
	}
}
