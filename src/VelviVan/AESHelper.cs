/*
 * Encrypts strings with AES in ECB mode under a key fixed in the class, returning Base64, and
 * decrypts such Base64 back to text.
 */
using System;
using System.Security.Cryptography;
using System.Text;
namespace VelviVan
{
	public class AESHelper
	{
		private static string key ="YOUR_16_BYTE_KEY";
		public static string Encrypt(string toEncrypt)
		{
			// The key's UTF-8 bytes are used directly as the AES key, so they must total 16, 24 or
			// 32. With the default PKCS7 padding, output is rounded up to whole 16-byte blocks: 5
			// bytes give 16, and 16 give 32.
			byte[] keyArray = Encoding.UTF8.GetBytes(key);
			byte[] toEncryptArray = Encoding.UTF8.GetBytes(toEncrypt);
			RijndaelManaged rDel = new RijndaelManaged();//AES
			rDel.BlockSize = 128;
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB;
			ICryptoTransform cTransform = rDel.CreateEncryptor();
			byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
			return Convert.ToBase64String(resultArray, 0, resultArray.Length);
		}

		public static string Decrypt(string toDecrypt)
		{
			// Input must be Base64 of data encrypted with the same key and mode; the decrypted
			// bytes are read back as UTF-8.
			byte[] keyArray = Encoding.UTF8.GetBytes(key.Substring(0,16));
			byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
			RijndaelManaged rDel = new RijndaelManaged();
			rDel.Key = keyArray;
			rDel.Mode = CipherMode.ECB;
			ICryptoTransform cTransform = rDel.CreateDecryptor();
			byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
			return Encoding.UTF8.GetString(resultArray);
		}
	}
}
