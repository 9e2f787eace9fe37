// The save file's encryption: AES with a key derived from the given key string, a random IV before the data, Base64 text.
using System;
using System.Security.Cryptography;
using System.Text;

public static class Encrypter
{
	public static string EncryptToString(string data, string key)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(data), aes.IV);
			byte[] result = new byte[aes.IV.Length + cipher.Length];
			aes.IV.CopyTo(result, 0);
			cipher.CopyTo(result, aes.IV.Length);
			return Convert.ToBase64String(result);
		}
	}

	public static string DecryptFromString(string data, string key)
	{
		byte[] bytes = Convert.FromBase64String(data);
		using (Aes aes = Aes.Create())
		{
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
			return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16), bytes.AsSpan(0, 16)));
		}
	}
}
