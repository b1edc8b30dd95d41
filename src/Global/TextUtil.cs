/*
 * Reads and writes UTF-8 text files, either plain or encrypted with the scheme in the class
 * comment. Saving encrypts with EncryptText and then writes the file; loading reads the file and
 * then calls DecryptText. Both directions use CreateAes to turn the key string into AES settings.
 * Decryption reports problems through an error code and an empty string rather than by throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// テキストファイルの読み書きと暗号化
/// 暗号化の形式：UTF-8の文字列を AES-128-CBC（PKCS7パディング）で暗号化し、Base64 の文字列にする。
/// 鍵とIVはどちらも、鍵文字列のUTF-8バイト列を16バイトに切り詰めたもの（足りない分は0で埋める）。
/// 暗号化ファイルはこのBase64文字列をそのまま書いたもの。
/// </summary>
public static class TextUtil
{
	/// <summary>エラーなし</summary>
	public const int ERROR_NONE = 0;
	/// <summary>ファイルが無い</summary>
	public const int ERROR_NO_FILE = 1;
	/// <summary>復号できない</summary>
	public const int ERROR_DECRYPT = 2;

	private const int KEY_SIZE = 16;

	/// <summary>
	/// テキストファイルを読む
	/// </summary>
	public static string LoadTextFile(string a_path) {
		// Throws if the file is missing, unlike LoadTextFile_Cryptography, which checks first.
		return File.ReadAllText(a_path, Encoding.UTF8);
	}

	/// <summary>
	/// テキストファイルを書く
	/// </summary>
	public static void SaveTextFile(string a_path, string a_text, FileMode a_mode) {
		// The mode decides where writing starts. Create and Truncate replace old content, and
		// Append adds to the end. Open writes over the start of an existing file and leaves any
		// longer old tail in place.
		using(FileStream stream = new FileStream(a_path, a_mode, FileAccess.Write)) {
			// UTF8Encoding(false) writes no byte order mark.
			byte[] bytes = new UTF8Encoding(false).GetBytes(a_text);
			stream.Write(bytes, 0, bytes.Length);
		}
	}

	/// <summary>
	/// 暗号化ファイルを読んで復号する（エラー時は空文字）
	/// </summary>
	public static string LoadTextFile_Cryptography(string a_path, string a_key, out int a_error) {
		if(!File.Exists(a_path)) {
			a_error = ERROR_NO_FILE;
			return string.Empty;
		}
		// A file that exists but cannot be decoded yields ERROR_DECRYPT from DecryptText.
		return DecryptText(File.ReadAllText(a_path, Encoding.UTF8), a_key, out a_error);
	}

	/// <summary>
	/// 暗号化してファイルに書く
	/// </summary>
	public static void SaveTextFile_Cryptography(string a_path, string a_text, string a_key) {
		File.WriteAllText(a_path, EncryptText(a_text, a_key), new UTF8Encoding(false));
	}

	/// <summary>
	/// 文字列を暗号化する（Base64）
	/// </summary>
	public static string EncryptText(string a_text, string a_key) {
		using(Aes aes = CreateAes(a_key))
		using(ICryptoTransform encryptor = aes.CreateEncryptor()) {
			byte[] bytes = Encoding.UTF8.GetBytes(a_text);
			// PKCS7 pads to the next 16-byte block before Base64, so 5 bytes of text give 16 bytes
			// and 16 bytes give 32.
			return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
		}
	}

	/// <summary>
	/// Base64の暗号文を復号する（エラー時は空文字）
	/// </summary>
	public static string DecryptText(string a_text, string a_key, out int a_error) {
		try {
			using(Aes aes = CreateAes(a_key))
			using(ICryptoTransform decryptor = aes.CreateDecryptor()) {
				// Trim drops surrounding whitespace, such as a trailing newline in the file, which
				// would otherwise break the Base64 decode.
				byte[] bytes = Convert.FromBase64String(a_text.Trim());
				a_error = ERROR_NONE;
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
			}
		} catch(Exception) {
			// Malformed Base64 and failed padding checks both end here, so callers see
			// ERROR_DECRYPT and an empty string.
			a_error = ERROR_DECRYPT;
			return string.Empty;
		}
	}

	private static Aes CreateAes(string a_key) {
		// A key of 20 UTF-8 bytes keeps its first 16. A 10-byte key leaves the last 6 bytes at
		// zero.
		byte[] key = new byte[KEY_SIZE];
		byte[] src = Encoding.UTF8.GetBytes(a_key);
		Array.Copy(src, key, Math.Min(src.Length, KEY_SIZE));
		Aes aes = Aes.Create();
		aes.Mode = CipherMode.CBC;
		aes.Padding = PaddingMode.PKCS7;
		aes.Key = key;
		aes.IV = key;
		return aes;
	}
}
