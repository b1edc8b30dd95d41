// Stands in for the game's server: writes master tables in the cipher format the client reads, and reads the crash reports it sends
// (AES-128-CBC, PKCS7, key = IV = the key string's first 16 UTF-8 bytes, zero-padded; Base64 text).
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameServer
{
	static class Cipher
	{
		/// <summary>The key the client reads the master tables with.</summary>
		public const string MASTER_KEY = "YOUR_16CHAR_KEY_";
		/// <summary>The key the client reads the scenarios' info and scripts with (AdvInfoData, AdvManager).</summary>
		public const string ADV_KEY = "YOUR_ADV_DATA_PASSWORD";
		/// <summary>The key the client reads the match's demo data with (league_dat/*.dat).</summary>
		public const string LEAGUE_KEY = "YOUR_DECRYPT_KEY";

		public static string Encrypt(string a_text, string a_key)
		{
			using (Aes aes = Create(a_key))
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				byte[] bytes = Encoding.UTF8.GetBytes(a_text);
				return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
			}
		}

		public static string Decrypt(string a_text, string a_key)
		{
			using (Aes aes = Create(a_key))
			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			{
				byte[] bytes = Convert.FromBase64String(a_text);
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
			}
		}

		static Aes Create(string a_key)
		{
			byte[] key = new byte[16];
			byte[] src = Encoding.UTF8.GetBytes(a_key);
			Array.Copy(src, key, Math.Min(src.Length, key.Length));
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = key;
			aes.IV = key;
			return aes;
		}
	}
}
