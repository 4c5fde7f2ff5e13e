using System;
using System.IO;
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
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (key));
				byte[] ivHash = SHA256.HashData (Encoding.UTF8.GetBytes (iv));
				byte[] ivBytes = new byte[16];
				Array.Copy (ivHash, ivBytes, 16);
				aes.IV = ivBytes;

				using (var decryptor = aes.CreateDecryptor ())
				using (var input = new MemoryStream (data))
				using (var crypto = new CryptoStream (input, decryptor, CryptoStreamMode.Read))
				using (var output = new MemoryStream ()) {
					crypto.CopyTo (output);
					return output.ToArray ();
				}
			}
		}
	}
}
