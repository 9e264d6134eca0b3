/*
 * Computes 32-bit FNV hashes of byte arrays or strings, and 128-bit MD5 digests held in a value
 * type with field-wise equality. FNVHash keeps no state, and each MD5 call builds and clears its
 * own provider, so calls share nothing.
 */
using System.Text;
using System.Security.Cryptography;

namespace Briletro
{
	/// <summary>
	/// Both overloads multiply by the prime before XORing in each byte, which is the FNV-1 order;
	/// swapping the two steps would give FNV-1a and change every result.
	/// </summary>
	public static class FNVHash
	{
		const uint FNV_32_INIT  = 2166136261u;
		const uint FNV_32_PRIME = 16777619u;

		public static uint Hash32(byte[] data)
		{
			uint hash = FNV_32_INIT;

			for(int i = 0; i < data.Length; i++)
			{
				hash *= FNV_32_PRIME;
				hash ^= data[i];
			}

			return hash;
		}

		public static uint Hash32(string str)
		{
			uint hash = FNV_32_INIT;
			
			// Each UTF-16 char is fed as two bytes, low then high, so the result equals
			// Hash32(byte[]) over the string's UTF-16 little-endian bytes; for example "A" folds
			// in 0x41 and then 0x00.
			for(int i = 0; i < str.Length; i++)
			{
				uint codeElement;
				
				codeElement = str[i];
				hash *= FNV_32_PRIME;
				hash ^= codeElement & 0x000000ff;
				
				hash *= FNV_32_PRIME;
				hash ^= codeElement >> 8;
			}
			
			return hash;
		}
	}

	public struct MD5Hash
	{
		public uint hash0;
		public uint hash1;
		public uint hash2;
		public uint hash3;

		public MD5Hash(uint hash0, uint hash1, uint hash2, uint hash3)
		{
			this.hash0 = hash0;
			this.hash1 = hash1;
			this.hash2 = hash2;
			this.hash3 = hash3;
		}

		public static readonly MD5Hash Empty = new MD5Hash(0xd98c1dd4, 0x04b2008f, 0x980980e9, 0x7e42f8ec);

		/// <summary>
		/// Only the all-zero value counts as invalid, so a default-constructed struct is invalid.
		/// </summary>
		public bool IsValid()
		{
			return (hash0 != 0 || hash1 != 0 || hash2 != 0 || hash3 != 0);
		}

		public static string GetHexHashString(byte[] data)
		{
			MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
			
			byte[] hash = provider.ComputeHash(data);
			provider.Clear();
			
			// Formats the 16-byte digest as 32 uppercase hex characters, two per byte.
			StringBuilder sb = new StringBuilder();
			
			for(int i = 0; i < hash.Length; i++)
			{
				sb.Append(hash[i].ToString("X2"));
			}
			
			return sb.ToString();
		}

		public static MD5Hash GetHexHash(byte[] data)
		{
			MD5CryptoServiceProvider provider = new MD5CryptoServiceProvider();
			
			byte[] hash = provider.ComputeHash(data);
			provider.Clear();

			uint hash0 = ByteArrayInputStream.ReadUInt(hash, 0);
			uint hash1 = ByteArrayInputStream.ReadUInt(hash, 4);
			uint hash2 = ByteArrayInputStream.ReadUInt(hash, 8);
			uint hash3 = ByteArrayInputStream.ReadUInt(hash, 12);

			return new MD5Hash(hash0, hash1, hash2, hash3);
		}

		public override bool Equals(object obj)
		{
			return (obj is MD5Hash && this == (MD5Hash)obj);
		}

		public override int GetHashCode()
		{
			return hash0.GetHashCode() ^ hash1.GetHashCode() ^ hash2.GetHashCode() ^ hash3.GetHashCode();
		}

		public static bool operator ==(MD5Hash lhs, MD5Hash rhs)
		{
			return(
				(lhs.hash0 == rhs.hash0) &&
				(lhs.hash1 == rhs.hash1) &&
				(lhs.hash2 == rhs.hash2) &&
				(lhs.hash3 == rhs.hash3));
		}
		
		public static bool operator !=(MD5Hash lhs, MD5Hash rhs)
		{
			return !(lhs == rhs);
		}
	}
}
