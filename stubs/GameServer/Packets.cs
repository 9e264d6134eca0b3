// Stand-in for the game's server: reads the tagged little-endian request bytes the client's NetworkWriter makes and
// writes event bytes in the form the client's NetworkReader reads (code byte, 2-byte parameter count, code/value pairs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
	/// <summary>A request or parameter packet: its code and its parameters by code.</summary>
	public class Packet
	{
		public byte Code;
		public Dictionary<int, object> Parameters = new Dictionary<int, object>();

		public T Get<T>(int code, T fallback)
		{
			object v;
			return Parameters.TryGetValue(code, out v) && v is T t ? t : fallback;
		}

		public int GetInt(int code)
		{
			object v;
			return Parameters.TryGetValue(code, out v) && v != null ? Convert.ToInt32(v) : 0;
		}

		public static Packet Read(byte[] b)
		{
			int p = 0;
			return ReadPacket(b, ref p);
		}

		private static Packet ReadPacket(byte[] b, ref int p)
		{
			var packet = new Packet { Code = b[p++] };
			int count = (short)(b[p] | (b[p + 1] << 8));
			p += 2;
			for (int i = 0; i < count; ++i)
			{
				int code = b[p++];
				packet.Parameters[code] = ReadValue(b[p++], b, ref p);
			}
			return packet;
		}

		private static object ReadValue(byte type, byte[] b, ref int p)
		{
			switch (type)
			{
			case 1: return b[p++];
			case 10: return (sbyte)b[p++];
			case 7: return b[p++] != 0;
			case 2: p += 2; return BitConverter.ToInt16(b, p - 2);
			case 11: p += 2; return BitConverter.ToUInt16(b, p - 2);
			case 3: p += 4; return BitConverter.ToInt32(b, p - 4);
			case 12: p += 4; return BitConverter.ToUInt32(b, p - 4);
			case 5: p += 4; return BitConverter.ToSingle(b, p - 4);
			case 4: p += 8; return BitConverter.ToInt64(b, p - 8);
			case 13: p += 8; return BitConverter.ToUInt64(b, p - 8);
			case 6: p += 8; return BitConverter.ToDouble(b, p - 8);
			case 8:
				{
					int len = (short)(b[p] | (b[p + 1] << 8));
					p += 2 + len;
					return Encoding.UTF8.GetString(b, p - len, len);
				}
			case 80: return ReadPacket(b, ref p);
			case 9:
				{
					byte elementType = b[p];
					int len = (short)(b[p + 1] | (b[p + 2] << 8));
					p += 3;
					var items = new object[len];
					for (int i = 0; i < len; ++i)
					{
						items[i] = elementType == 80 ? ReadPacket(b, ref p) : elementType == 9 ? ReadValue(9, b, ref p) : ReadValue(elementType, b, ref p);
					}
					return items;
				}
			default: throw new InvalidDataException("unknown value type " + type);
			}
		}
	}

	/// <summary>Builds one event's bytes (or a parameter packet's, nested in an event).</summary>
	public class EventBuilder
	{
		private readonly MemoryStream _body = new MemoryStream();
		private readonly byte _code;
		private int _count;

		public EventBuilder(byte code)
		{
			_code = code;
		}

		public EventBuilder Add(byte code, object value)
		{
			_body.WriteByte(code);
			WriteValue(value);
			++_count;
			return this;
		}

		public byte[] ToArray()
		{
			var ms = new MemoryStream();
			ms.WriteByte(_code);
			ms.WriteByte((byte)_count);
			ms.WriteByte((byte)(_count >> 8));
			_body.WriteTo(ms);
			return ms.ToArray();
		}

		private void WriteValue(object value)
		{
			switch (value)
			{
			case bool v: _body.WriteByte(7); _body.WriteByte(v ? (byte)1 : (byte)0); break;
			case byte v: _body.WriteByte(1); _body.WriteByte(v); break;
			case short v: _body.WriteByte(2); _body.Write(BitConverter.GetBytes(v)); break;
			case byte[] v:
				ArrayHeader(1, v.Length);
				_body.Write(v);
				break;
			case int v when v >= sbyte.MinValue && v <= sbyte.MaxValue: _body.WriteByte(10); _body.WriteByte((byte)(sbyte)v); break;
			case int v when v >= short.MinValue && v <= short.MaxValue: _body.WriteByte(2); _body.Write(BitConverter.GetBytes((short)v)); break;
			case int v: _body.WriteByte(3); _body.Write(BitConverter.GetBytes(v)); break;
			case int[] v:
				ArrayHeader(3, v.Length);
				foreach (int x in v)
				{
					_body.Write(BitConverter.GetBytes(x));
				}
				break;
			case long[] v:
				ArrayHeader(4, v.Length);
				foreach (long x in v)
				{
					_body.Write(BitConverter.GetBytes(x));
				}
				break;
			case long v: _body.WriteByte(4); _body.Write(BitConverter.GetBytes(v)); break;
			case float v: _body.WriteByte(5); _body.Write(BitConverter.GetBytes(v)); break;
			case EventBuilder v: _body.WriteByte(80); _body.Write(v.ToArray()); break;
			case Packet v: _body.WriteByte(80); WritePacket(v); break;
			case EventBuilder[] v:
				ArrayHeader(80, v.Length);
				foreach (EventBuilder packet in v)
				{
					_body.Write(packet.ToArray());
				}
				break;
			case string[] v:
				ArrayHeader(8, v.Length);
				foreach (string x in v)
				{
					byte[] b = Encoding.UTF8.GetBytes(x);
					_body.Write(BitConverter.GetBytes((short)b.Length));
					_body.Write(b);
				}
				break;
			case string v:
				{
					byte[] s = Encoding.UTF8.GetBytes(v);
					_body.WriteByte(8);
					_body.WriteByte((byte)s.Length);
					_body.WriteByte((byte)(s.Length >> 8));
					_body.Write(s);
					break;
				}
			default: throw new ArgumentException("value type not written: " + value);
			}
		}

		// An array: its type (9), its elements' type and their count (16 bits)
		private void ArrayHeader(byte elementType, int length)
		{
			_body.WriteByte(9);
			_body.WriteByte(elementType);
			_body.WriteByte((byte)length);
			_body.WriteByte((byte)(length >> 8));
		}

		// A request's packet sent back as it came: its values keep their types (an int stays 4 bytes, as the client's ReadInt reads it)
		private void WritePacket(Packet p)
		{
			_body.WriteByte(p.Code);
			_body.WriteByte((byte)p.Parameters.Count);
			_body.WriteByte((byte)(p.Parameters.Count >> 8));
			foreach (KeyValuePair<int, object> kv in p.Parameters)
			{
				_body.WriteByte((byte)kv.Key);
				WriteAsCame(kv.Value, true);
			}
		}

		private void WriteAsCame(object value, bool tagged)
		{
			switch (value)
			{
			case int v: if (tagged) _body.WriteByte(3); _body.Write(BitConverter.GetBytes(v)); break;
			case byte v: if (tagged) _body.WriteByte(1); _body.WriteByte(v); break;
			case long v: if (tagged) _body.WriteByte(4); _body.Write(BitConverter.GetBytes(v)); break;
			case Packet v: if (tagged) _body.WriteByte(80); WritePacket(v); break;
			case object[] v:
				ArrayHeader(v.Length == 0 ? (byte)3 : v[0] is Packet ? (byte)80 : v[0] is long ? (byte)4 : v[0] is byte ? (byte)1 : (byte)3, v.Length);
				foreach (object x in v)
				{
					WriteAsCame(x, false);
				}
				break;
			default: WriteValue(value); break;
			}
		}
	}
}
