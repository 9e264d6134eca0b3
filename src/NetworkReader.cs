/*
 * Decodes a little-endian, type-tagged byte stream of the kind NetworkWriter produces, reading
 * forward from a cursor into a buffer the caller supplies. Each tagged value starts with one
 * NetworkSerializeType byte. The fixed-size readers step over that byte without checking it, while
 * the ReadPack methods peek at it to choose a width. Arrays carry an ArrayID byte, an element-type
 * byte and a 16-bit count, followed by untagged elements. ParameterPacketBase.Read calls back into
 * this same reader, and the Skip methods walk a tagged value of any kind, recursing through
 * packets and nested arrays, so the caller can pass over a parameter it does not want.
 */
using UnityEngine;
using System;
using System.Text;

namespace Briletro
{
    public class NetworkReader
    {
        /// <summary>
        /// Strings are decoded as UTF-8, the same encoding NetworkWriter uses, and this one
        /// instance is shared by every reader.
        /// </summary>
        private static Encoding	_encoding = Encoding.UTF8;
        
	    //--------------------------------------------------------------------------------
	    private byte[]		_buffer;
	    /// <summary>
	    /// Index of the next byte to read. Each method moves it past exactly the bytes it consumed,
	    /// tag included, so it ends up on the next value.
	    /// </summary>
	    private int 		_position;
        
        //--------------------------------------------------------------------------------
        public NetworkReader(byte[] buffer)
        {
            // The cursor starts at 0, the default value of the field.
            _buffer = buffer;
        }
        
        //--------------------------------------------------------------------------------
        public NetworkReader(byte[] buffer, int offset)
        {
            // Reading begins at offset, and the bytes before it are left unread.
            _buffer = buffer;
            _position = offset;
        }

	    //--------------------------------------------------------------------------------
	    public void Replace(byte[] buffer)
	    {
		    // Reuses the reader on a new buffer. The cursor must go back to 0, or the next read
		    // would start at the old cursor position.
		    _buffer = buffer;
		    _position = 0;
	    }

        //--------------------------------------------------------------------------------
        public bool ReadBool()
        {
            // Steps over the Bool tag byte without checking it.
            ++_position;
            // Any nonzero payload byte counts as true, not only 1.
            return _buffer[_position++] != 0 ? true : false;
        }

        //--------------------------------------------------------------------------------
        public sbyte ReadSByte()
        {
            ++_position;
            // The cast reinterprets the byte as signed, so 0xFF reads as -1.
            return (sbyte)_buffer[_position++];
        }

        //--------------------------------------------------------------------------------
        public byte ReadByte()
        {
            ++_position;
            return _buffer[_position++];
        }

        //--------------------------------------------------------------------------------
        public short ReadShort()
        {
            // Low byte first: payload 0x34, 0x12 gives 0x34 + (0x12 << 8) = 0x1234 = 4660. The
            // cast to short makes 0x8000 and above negative, so 0xFF, 0xFF reads as -1.
            ++_position;
            return (short)(_buffer[_position++] +
                          (_buffer[_position++] << 8));
        }

        //--------------------------------------------------------------------------------
        public ushort ReadUShort()
        {
            ++_position;
            return (ushort)(_buffer[_position++] +
                           (_buffer[_position++] << 8));
        }

        //--------------------------------------------------------------------------------
        public int ReadInt()
        {
            // Four payload bytes, least significant first. 255 << 24 already lands outside the
            // positive int range, so FF FF FF FF sums to 255 + 65280 + 16711680 - 16777216 = -1
            // without any extra cast.
            ++_position;
            return _buffer[_position++] +
                        (_buffer[_position++] << 8) +
                        (_buffer[_position++] << 16) +
                        (_buffer[_position++] << 24);
        }

        //--------------------------------------------------------------------------------
        public uint ReadUInt()
        {
            // Same arithmetic as ReadInt. In the default unchecked context the cast turns the -1
            // from four 0xFF bytes into 4294967295.
            ++_position;
            return (uint)(_buffer[_position++] +
                         (_buffer[_position++] << 8) +
                         (_buffer[_position++] << 16) +
                         (_buffer[_position++] << 24));
        }

        //--------------------------------------------------------------------------------
        public long ReadLong()
        {
            // Every byte after the first is widened to long before shifting. An int shift count of
            // 32 or more would be masked to its low five bits, so << 32 would act as << 0.
            ++_position;
            return _buffer[_position++] +
                         ((long)_buffer[_position++] << 8) +
                         ((long)_buffer[_position++] << 16) +
                         ((long)_buffer[_position++] << 24) +
                         ((long)_buffer[_position++] << 32) +
                         ((long)_buffer[_position++] << 40) +
                         ((long)_buffer[_position++] << 48) +
                         ((long)_buffer[_position++] << 56);
        }

        //--------------------------------------------------------------------------------
        public ulong ReadULong()
        {
            // Same layout as ReadLong, widened to ulong so the top byte lands in bits 56 to 63
            // without sign.
            ++_position;
            return _buffer[_position++] +
                          ((ulong)_buffer[_position++] << 8) +
                          ((ulong)_buffer[_position++] << 16) +
                          ((ulong)_buffer[_position++] << 24) +
                          ((ulong)_buffer[_position++] << 32) +
                          ((ulong)_buffer[_position++] << 40) +
                          ((ulong)_buffer[_position++] << 48) +
                          ((ulong)_buffer[_position++] << 56);
        }

        //--------------------------------------------------------------------------------
        public float ReadFloat()
        {
            ++_position;

            // The four bytes are assembled as an int in fi.i and the result is read back through
            // fi.f, the reverse of the pairing WriteFloat uses.
            FloatInt fi = new FloatInt();
            fi.i = _buffer[_position++] +
                   (_buffer[_position++] << 8) +
                   (_buffer[_position++] << 16) +
                   (_buffer[_position++] << 24);
            return fi.f;
        }

        //--------------------------------------------------------------------------------
        public double ReadDouble()
        {
            ++_position;

            // Same approach as ReadFloat, with eight bytes going through DoubleLong's l and d
            // fields.
            DoubleLong dl = new DoubleLong();
            dl.l = _buffer[_position++] +
                  ((long)_buffer[_position++] << 8) +
                  ((long)_buffer[_position++] << 16) +
                  ((long)_buffer[_position++] << 24) +
                  ((long)_buffer[_position++] << 32) +
                  ((long)_buffer[_position++] << 40) +
                  ((long)_buffer[_position++] << 48) +
                  ((long)_buffer[_position++] << 56);

            return dl.d;
        }

        //--------------------------------------------------------------------------------
        public string ReadString()
        {
            // After the tag comes a 16-bit length counted in UTF-8 bytes, then the bytes
            // themselves with no terminator.
            ++_position;

            // The length is read as signed, so a prefix of 0x8000 or more comes out negative and
            // CheckLength throws.
            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            // Throws IndexOutOfRangeException before decoding when the string would run past the
            // end of the buffer.
            CheckLength(len, 1);
            // The start is saved and the cursor moved past the string first, so after decoding it
            // already sits on the next value.
            int pos = _position;
            _position += len;
            return _encoding.GetString(_buffer, pos, len);
        }

        //--------------------------------------------------------------------------------
        public int ReadPackInt32()
        {
            // Peeks at the tag without advancing, since the chosen reader skips it itself.
            // Example: tag SByte with payload 0x9C returns -100 after two bytes, and tag Short
            // takes three bytes.
            NetworkSerializeType type = (NetworkSerializeType)_buffer[_position];
            switch (type)
            {
            case NetworkSerializeType.SByte:
                return ReadSByte();

            case NetworkSerializeType.Short:
                return ReadShort();

            // Any other tag, Int included, is read as a four-byte int.
            default:
                return ReadInt();
            }            
        }

        //--------------------------------------------------------------------------------
        public uint ReadPackUInt32()
        {
            // Unsigned counterpart: Byte and UShort tags are widened, and any other tag is read as
            // a four-byte uint.
            NetworkSerializeType type = (NetworkSerializeType)_buffer[_position];
            switch (type)
            {
            case NetworkSerializeType.Byte:
                return ReadByte();

            case NetworkSerializeType.UShort:
                return ReadUShort();

            default:
                return ReadUInt();
            }
        }

        //--------------------------------------------------------------------------------
        public long ReadPackInt64()
        {
            NetworkSerializeType type = (NetworkSerializeType)_buffer[_position];
            switch (type)
            {
            case NetworkSerializeType.SByte:
                return ReadSByte();

            case NetworkSerializeType.Short:
                return ReadShort();

            // Int has its own case here, so only the remaining tags fall through to the eight-byte
            // read.
            case NetworkSerializeType.Int:
                return ReadInt();

            default:
                return ReadLong();
            }
        }

        //--------------------------------------------------------------------------------
        public ulong ReadPackUInt64()
        {
            NetworkSerializeType type = (NetworkSerializeType)_buffer[_position];
            switch (type)
            {
            case NetworkSerializeType.Byte:
                return ReadByte();

            case NetworkSerializeType.UShort:
                return ReadUShort();

            case NetworkSerializeType.UInt:
                return ReadUInt();

            default:
                return ReadULong();
            }
        }

        //--------------------------------------------------------------------------------
        public EventCode ReadEventCode()
        {
            // Event codes, parameter codes and parameter counts carry no tag byte and are read
            // directly at the cursor.
            return (EventCode)_buffer[_position++];
        }

        //--------------------------------------------------------------------------------
        public byte ReadParameterCode()
        {
            return _buffer[_position++];
        }

        //--------------------------------------------------------------------------------
        public int ReadParameterCount()
        {
            // Two bytes, low byte first, read as signed, so the count ranges from -32768 to 32767.
            return (short)(_buffer[_position++] + (_buffer[_position++] << 8));
        }

        //--------------------------------------------------------------------------------
        public void ReadParameterPacket(ParameterPacketBase value)
        {
            // Skips the ParameterPacket tag, then lets the packet read its own fields through this
            // same cursor. The packet must consume exactly what was written for it, or every later
            // read is misaligned.
            ++_position;
            value.Read(this);
        }

        //--------------------------------------------------------------------------------
        public T ReadParameterPacket<T>() where T : ParameterPacketBase, new()
        {
            ++_position;

            // Same as the overload above, except the packet is created through T's parameterless
            // constructor.
            T value = new T();
            value.Read(this);
            return value;
        }

        //--------------------------------------------------------------------------------
        public byte[] ReadByteArray()
        {
            // Steps over the ArrayID tag and the element-type byte. The element type is not
            // checked against byte.
            _position += 2;

            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            // Each element takes one byte, so the count must not exceed the bytes left after the
            // count.
            CheckLength(len, 1);
            byte[] value = new byte[len];
            for (int i = 0; i < len; ++i)
            {
                value[i] = _buffer[_position++];
            }
            return value;
        }

        //--------------------------------------------------------------------------------
        public int[] ReadIntArray()
        {
            _position += 2;

            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            // Four bytes per element, so a count of 3 needs at least 12 bytes left after the
            // count.
            CheckLength(len, 4);
            int[] value = new int[len];
            for (int i = 0; i < len; ++i)
            {
                // Elements are untagged and use the same low-byte-first layout as ReadInt.
                value[i] = (_buffer[_position++] +
                           (_buffer[_position++] << 8) +
                           (_buffer[_position++] << 16) +
                           (_buffer[_position++] << 24));
            }
            return value;
        }

        //--------------------------------------------------------------------------------
        public uint[] ReadUIntArray()
        {
            _position += 2;

            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            CheckLength(len, 4);
            uint[] value = new uint[len];
            for (int i = 0; i < len; ++i)
            {
                value[i] = (uint)(_buffer[_position++] +
                                 (_buffer[_position++] << 8) +
                                 (_buffer[_position++] << 16) +
                                 (_buffer[_position++] << 24));
            }
            return value;
        }

        //--------------------------------------------------------------------------------
        public long[] ReadLongArray()
        {
            _position += 2;

            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            CheckLength(len, 8);
            long[] value = new long[len];
            for (int i = 0; i < len; ++i)
            {
                // Each byte is widened to long before shifting, as in ReadLong.
                value[i] = _buffer[_position++] +
                                 ((long)_buffer[_position++] << 8) +
                                 ((long)_buffer[_position++] << 16) +
                                 ((long)_buffer[_position++] << 24) +
                                 ((long)_buffer[_position++] << 32) +
                                 ((long)_buffer[_position++] << 40) +
                                 ((long)_buffer[_position++] << 48) +
                                 ((long)_buffer[_position++] << 56);
            }
            return value;
        }

        //--------------------------------------------------------------------------------
        public float[] ReadFloatArray()
        {
            _position += 2;

            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            CheckLength(len, 4);
            float[] value = new float[len];
            // One FloatInt is reused for all elements; each pass overwrites fi.i before fi.f is
            // read.
            FloatInt fi = new FloatInt();
            for (int i = 0; i < len; ++i)
            {
                fi.i = _buffer[_position++] +
                           (_buffer[_position++] << 8) +
                           (_buffer[_position++] << 16) +
                           (_buffer[_position++] << 24);
                value[i] = fi.f;
            }
            return value;
        }

        //--------------------------------------------------------------------------------
        public string[] ReadStringArray()
        {
            _position += 2;

            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            // A string needs at least its 2-byte prefix, so this only bounds the count. Each
            // string's bytes are checked again inside the loop.
            CheckLength(len, 2);
            string[] value = new string[len];
            for (int i = 0; i < len; ++i)
            {
                // Strings inside an array have a length prefix but no String tag.
                int slen = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
                CheckLength(slen, 1);
                int pos = _position;
                _position += slen;
                value[i] = _encoding.GetString(_buffer, pos, slen);
            }
            return value;
        }

        //--------------------------------------------------------------------------------
        public T[] ReadParameterPacketArray<T>() where T : ParameterPacketBase, new()
        {
            _position += 2;

            int len = (short)(_buffer[_position++] + (_buffer[_position++] << 8));
            // This bound counts each packet as one byte; a packet's real size is only known once
            // it has been read.
            CheckLength(len, 1);
            T[] value = new T[len];
            for (int i = 0; i < len; ++i)
            {
                // Elements carry no ParameterPacket tag, unlike ReadParameterPacket, so each Read
                // starts right at the packet's own data.
                T packet = new T();
                packet.Read(this);
                value[i] = packet;
            }
            return value;
        }

        //--------------------------------------------------------------------------------
        public int GetPosition()
        {
            return _position;
        }

        //--------------------------------------------------------------------------------
        public void SkipParameter()
        {
            // Unlike the Read methods, this consumes the tag and then moves past the payload it
            // describes. A tag that is not listed leaves only the tag consumed.
            NetworkSerializeType type = (NetworkSerializeType)_buffer[_position++];
            switch (type)
            {
            case NetworkSerializeType.Byte:
            case NetworkSerializeType.Bool:
            case NetworkSerializeType.SByte:
                // Payload widths match the writer: 1, 2, 4 or 8 bytes after the tag.
                _position += 1;
                break;

            case NetworkSerializeType.Short:
            case NetworkSerializeType.UShort:
                _position += 2;
                break;

            case NetworkSerializeType.Int:
            case NetworkSerializeType.Float:
            case NetworkSerializeType.UInt:
                _position += 4;
                break;

            case NetworkSerializeType.Long:
            case NetworkSerializeType.Double:
            case NetworkSerializeType.ULong:
                _position += 8;
                break;

            case NetworkSerializeType.String:
                SkipString();
                break;

            case NetworkSerializeType.ParameterPacket:
                SkipParameterPacket();
                break;

            case NetworkSerializeType.ArrayID:
                // The ArrayID tag has already been consumed, so SkipArray starts at the
                // element-type byte.
                SkipArray();
                break;
            }
        }

        //--------------------------------------------------------------------------------
        private void SkipString()
        {
            //--------------------
            int slen = (short)(_buffer[_position + 0] + (_buffer[_position + 1] << 8));
            // SkipString starts at the length prefix, with no tag. It passes the 2 length bytes,
            // then CheckLength confirms the string bytes fit before the cursor moves past them, so
            // a bad length throws instead of leaving the cursor beyond the end.
            _position += 2;
            _position += CheckLength(slen, 1);
        }

        //--------------------------------------------------------------------------------
        private void SkipParameterPacket()
        {
            //--------------------
            EventCode code = ReadEventCode();

            //--------------------
            int countOfParameters = ReadParameterCount();
            // A packet is an untagged event code byte and a 2-byte parameter count, then for each
            // parameter a code byte and one tagged value, which SkipParameter may recurse into. A
            // negative count skips no parameters.
            for (int paramIndex = 0; paramIndex < countOfParameters; ++paramIndex)
            {
                //--------------------
                int paramCode = ReadParameterCode();

                //--------------------
                SkipParameter();
            }
        }

        //--------------------------------------------------------------------------------
        private void SkipArray()
        {
            //--------------------
            int len = (short)(_buffer[_position + 1] + (_buffer[_position + 2] << 8));
            // len is read from the two bytes after the element-type byte before the cursor moves,
            // and each case then skips those 3 header bytes. Example: element type Int with count
            // 5 moves 3 + 5 * 4 = 23 bytes.
            NetworkSerializeType type = (NetworkSerializeType)_buffer[_position];
            // An element type that is not listed leaves the cursor at the element-type byte.
            switch (type)
            {
            case NetworkSerializeType.Byte:
            case NetworkSerializeType.Bool:
            case NetworkSerializeType.SByte:
                _position += 3;
                // CheckLength throws before the cursor moves when the count times the element size
                // exceeds what is left.
                _position += CheckLength(len, 1) * 1;
                break;

            case NetworkSerializeType.Short:
            case NetworkSerializeType.UShort:
                _position += 3;
                _position += CheckLength(len, 2) * 2;
                break;

            case NetworkSerializeType.Int:
            case NetworkSerializeType.Float:
            case NetworkSerializeType.UInt:
                _position += 3;
                _position += CheckLength(len, 4) * 4;
                break;

            case NetworkSerializeType.Long:
            case NetworkSerializeType.Double:
            case NetworkSerializeType.ULong:
                _position += 3;
                _position += CheckLength(len, 8) * 8;
                break;

            case NetworkSerializeType.String:
                _position += 3;
                // The check counts only each string's 2-byte prefix; every SkipString then checks
                // its own bytes.
                CheckLength(len, 2);
                for (int i = 0; i < len; ++i)
                {
                    SkipString();
                }
                break;

            case NetworkSerializeType.ParameterPacket:
                _position += 3;
                CheckLength(len, 1);
                for (int i = 0; i < len; ++i)
                {
                    SkipParameterPacket();
                }
                break;

            case NetworkSerializeType.ArrayID:
                _position += 3;
                CheckLength(len, 1);
                for (int i = 0; i < len; ++i)
                {
                    // Nested arrays have no ArrayID tag per element, so each SkipArray starts at
                    // its own element-type byte.
                    SkipArray();
                }
                break;
            }
        }

        //--------------------------------------------------------------------------------
        private int CheckLength(int len, int elementSize)
        {
            // The product is computed in long so that a large count times 8 cannot overflow int.
            // The limit is the bytes left from the cursor, so callers check only after passing the
            // length prefix. Example: buffer of 10, cursor at 6, len 2 with size 4 needs 8 > 4
            // bytes and throws.
            if (len < 0 || (long)len * elementSize > (long)_buffer.Length - _position)
            {
                throw new IndexOutOfRangeException();
            }
            // Returning len lets the Skip methods check and advance in one expression.
            return len;
        }
    }
}
