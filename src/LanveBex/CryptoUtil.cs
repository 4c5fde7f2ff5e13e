using System;
using System.Security.Cryptography;
using System.Text;

namespace LanveBex
{
	public class CryptoUtil
	{
		public CryptoUtil ()
		{
		}

		/// <summary>
		/// AES-CBC with PKCS7 padding. The key is SHA-256 of the key string (32 bytes) and the IV
		/// is the first 16 bytes of SHA-256 of the iv string, both taken as UTF-8.
		/// </summary>
		public static byte[] Decrypt (byte[] data, string key, string iv)
		{
			using (var aes = Aes.Create ()) {
				aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (key));
				return aes.DecryptCbc (data, SHA256.HashData (Encoding.UTF8.GetBytes (iv)).AsSpan (0, 16), PaddingMode.PKCS7);
			}
		}
	}
}
