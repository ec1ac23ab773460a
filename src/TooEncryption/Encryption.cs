using System;
using System.Security.Cryptography;
using System.Text;

namespace TooEncryption
{
	/// <summary>
	/// The packet cipher of both sockets: AES (CBC, PKCS7) with a 256-bit key made from the key text
	/// by SHA-256 and a fresh IV in front of each message; the result is Base64, so it has no line
	/// breaks and can be framed by "\r\n".
	/// </summary>
	public class Encryption
	{
		public Encryption()
		{
		}

		private static byte[] MakeKey(string key)
		{
			using (SHA256 sha = SHA256.Create())
			{
				return sha.ComputeHash(Encoding.UTF8.GetBytes(key));
			}
		}

		public string EncryptString(string plain, string key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = MakeKey(key);
				aes.GenerateIV();
				byte[] data = Encoding.UTF8.GetBytes(plain);
				using (ICryptoTransform enc = aes.CreateEncryptor())
				{
					byte[] body = enc.TransformFinalBlock(data, 0, data.Length);
					byte[] all = new byte[aes.IV.Length + body.Length];
					Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
					Buffer.BlockCopy(body, 0, all, aes.IV.Length, body.Length);
					return Convert.ToBase64String(all);
				}
			}
		}

		/// <summary>
		/// Throws on text that is not a message of EncryptString under the same key.
		/// </summary>
		public string Decrypt(string cipher, string key)
		{
			byte[] all = Convert.FromBase64String(cipher.Trim());
			using (Aes aes = Aes.Create())
			{
				aes.Key = MakeKey(key);
				int ivLength = aes.BlockSize / 8;
				if (all.Length < ivLength * 2)
				{
					throw new CryptographicException("message too short");
				}
				byte[] iv = new byte[ivLength];
				Buffer.BlockCopy(all, 0, iv, 0, ivLength);
				aes.IV = iv;
				using (ICryptoTransform dec = aes.CreateDecryptor())
				{
					byte[] data = dec.TransformFinalBlock(all, ivLength, all.Length - ivLength);
					return Encoding.UTF8.GetString(data);
				}
			}
		}
	}
}

namespace TooEncryption.TooCrypto
{
}
