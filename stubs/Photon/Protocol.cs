// Stand-in for the network client library's serializer (ExitGames.Client.Photon.Protocol): typed values in big-endian byte order.
//
// Layout of a serialized value: one type byte, then the payload (all numbers big-endian).
//   '*' null (no payload)          'o' bool (1 byte, 0/1)     'b' byte      'k' short (2)
//   'i' int (4)                    'l' long (8)               'f' float (4, IEEE 754)    'd' double (8)
//   's' string: int byte count, UTF-8 bytes                    'x' byte[]: int count, bytes
//   'n' int[]: int count, ints     'a' string[]: int count, each as int byte count + UTF-8 bytes
//   'z' object[]: int count, each a serialized value
//   'h' Hashtable: int count, each key then value, both serialized values
//   'D' Dictionary<byte, object> (a parameter table): int count, each a key byte then a serialized value
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ExitGames.Client.Photon
{
	public static class Protocol
	{
		public static byte[] Serialize(object obj)
		{
			var ms = new MemoryStream();
			Write(ms, obj);
			return ms.ToArray();
		}

		public static object Deserialize(byte[] serializedData)
		{
			int offset = 0;
			return Read(serializedData, ref offset);
		}

		public static void Serialize(short value, byte[] target, ref int targetOffset)
		{
			target[targetOffset++] = (byte)(value >> 8);
			target[targetOffset++] = (byte)value;
		}

		public static void Serialize(int value, byte[] target, ref int targetOffset)
		{
			for (int s = 24; s >= 0; s -= 8)
			{
				target[targetOffset++] = (byte)(value >> s);
			}
		}

		public static void Serialize(float value, byte[] target, ref int targetOffset)
		{
			Serialize(BitConverter.SingleToInt32Bits(value), target, ref targetOffset);
		}

		public static void Deserialize(out short value, byte[] source, ref int offset)
		{
			value = (short)((source[offset] << 8) | source[offset + 1]);
			offset += 2;
		}

		public static void Deserialize(out int value, byte[] source, ref int offset)
		{
			value = (source[offset] << 24) | (source[offset + 1] << 16) | (source[offset + 2] << 8) | source[offset + 3];
			offset += 4;
		}

		public static void Deserialize(out float value, byte[] source, ref int offset)
		{
			int bits;
			Deserialize(out bits, source, ref offset);
			value = BitConverter.Int32BitsToSingle(bits);
		}

		internal static void Write(Stream s, object obj)
		{
			switch (obj)
			{
			case null: s.WriteByte((byte)'*'); break;
			case bool v: s.WriteByte((byte)'o'); s.WriteByte(v ? (byte)1 : (byte)0); break;
			case byte v: s.WriteByte((byte)'b'); s.WriteByte(v); break;
			case short v: s.WriteByte((byte)'k'); WriteBig(s, (ushort)v, 2); break;
			case int v: s.WriteByte((byte)'i'); WriteBig(s, (uint)v, 4); break;
			case long v: s.WriteByte((byte)'l'); WriteBig(s, (ulong)v, 8); break;
			case float v: s.WriteByte((byte)'f'); WriteBig(s, (uint)BitConverter.SingleToInt32Bits(v), 4); break;
			case double v: s.WriteByte((byte)'d'); WriteBig(s, (ulong)BitConverter.DoubleToInt64Bits(v), 8); break;
			// Every length and count in this stub is a 4-byte int, whereas Photon's own format
			// writes a string's byte length as a 2-byte short, which caps its strings at 32767
			// bytes, so bytes from this stub only read back through this stub.
			case string v: s.WriteByte((byte)'s'); WriteBytes(s, Encoding.UTF8.GetBytes(v)); break;
			case byte[] v: s.WriteByte((byte)'x'); WriteBytes(s, v); break;
			case int[] v:
				s.WriteByte((byte)'n'); WriteBig(s, (uint)v.Length, 4);
				foreach (int i in v) WriteBig(s, (uint)i, 4);
				break;
			case string[] v:
				s.WriteByte((byte)'a'); WriteBig(s, (uint)v.Length, 4);
				foreach (string t in v) WriteBytes(s, Encoding.UTF8.GetBytes(t ?? ""));
				break;
			case object[] v:
				s.WriteByte((byte)'z'); WriteBig(s, (uint)v.Length, 4);
				foreach (object o in v) Write(s, o);
				break;
			case Dictionary<byte, object> v:
				s.WriteByte((byte)'D'); WriteBig(s, (uint)v.Count, 4);
				foreach (var kv in v) { s.WriteByte(kv.Key); Write(s, kv.Value); }
				break;
			case Hashtable v:
				s.WriteByte((byte)'h'); WriteBig(s, (uint)v.Count, 4);
				foreach (var kv in v) { Write(s, kv.Key); Write(s, kv.Value); }
				break;
			default:
				throw new InvalidDataException("cannot serialize " + obj.GetType());
			}
		}

		internal static object Read(byte[] b, ref int p)
		{
			char type = (char)b[p++];
			switch (type)
			{
			case '*': return null;
			case 'o': return b[p++] != 0;
			case 'b': return b[p++];
			case 'k': return (short)ReadBig(b, ref p, 2);
			case 'i': return (int)ReadBig(b, ref p, 4);
			case 'l': return (long)ReadBig(b, ref p, 8);
			case 'f': return BitConverter.Int32BitsToSingle((int)ReadBig(b, ref p, 4));
			case 'd': return BitConverter.Int64BitsToDouble((long)ReadBig(b, ref p, 8));
			case 's': return Encoding.UTF8.GetString(ReadBytes(b, ref p));
			case 'x': return ReadBytes(b, ref p);
			case 'n':
			{
				var v = new int[(int)ReadBig(b, ref p, 4)];
				for (int i = 0; i < v.Length; i++) v[i] = (int)ReadBig(b, ref p, 4);
				return v;
			}
			case 'a':
			{
				var v = new string[(int)ReadBig(b, ref p, 4)];
				for (int i = 0; i < v.Length; i++) v[i] = Encoding.UTF8.GetString(ReadBytes(b, ref p));
				return v;
			}
			case 'z':
			{
				var v = new object[(int)ReadBig(b, ref p, 4)];
				for (int i = 0; i < v.Length; i++) v[i] = Read(b, ref p);
				return v;
			}
			case 'D':
			{
				int n = (int)ReadBig(b, ref p, 4);
				var v = new Dictionary<byte, object>(n);
				for (int i = 0; i < n; i++) { byte k = b[p++]; v[k] = Read(b, ref p); }
				return v;
			}
			case 'h':
			{
				int n = (int)ReadBig(b, ref p, 4);
				var v = new Hashtable();
				for (int i = 0; i < n; i++) { object k = Read(b, ref p); v[k] = Read(b, ref p); }
				return v;
			}
			default:
				throw new InvalidDataException("unknown type byte " + (int)type);
			}
		}

		private static void WriteBig(Stream s, ulong v, int n)
		{
			for (int i = n - 1; i >= 0; i--) s.WriteByte((byte)(v >> (8 * i)));
		}

		private static ulong ReadBig(byte[] b, ref int p, int n)
		{
			ulong v = 0;
			for (int i = 0; i < n; i++) v = (v << 8) | b[p++];
			return v;
		}

		private static void WriteBytes(Stream s, byte[] v)
		{
			WriteBig(s, (uint)v.Length, 4);
			s.Write(v, 0, v.Length);
		}

		private static byte[] ReadBytes(byte[] b, ref int p)
		{
			int n = (int)ReadBig(b, ref p, 4);
			var v = new byte[n];
			Buffer.BlockCopy(b, p, v, 0, n);
			p += n;
			return v;
		}
	}
}
