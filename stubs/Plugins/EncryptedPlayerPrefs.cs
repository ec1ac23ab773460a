// Stand-in for the EncryptedPlayerPrefs script: PlayerPrefs strings guarded by a checksum made with the secret keys, so a value changed outside the game reads as missing.
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Each value is stored as is under its key, with an MD5 of the key, the value and the secret
/// keys under key + "_check". A value whose check does not match reads as the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
	public static string[] keys = new string[0];

	const string CHECK_SUFFIX = "_check";

	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + CHECK_SUFFIX, Checksum(key, value));
	}

	public static string GetString(string key, string defaultValue)
	{
		if (!HasKey(key)) return defaultValue;
		string value = PlayerPrefs.GetString(key);
		if (PlayerPrefs.GetString(key + CHECK_SUFFIX) != Checksum(key, value)) return defaultValue;
		return value;
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.DeleteKey(key + CHECK_SUFFIX);
	}

	static string Checksum(string key, string value)
	{
		StringBuilder text = new StringBuilder();
		text.Append(key).Append('\n').Append(value);
		for (int i = 0; i < keys.Length; i++)
		{
			text.Append('\n').Append(keys[i]);
		}

		byte[] hash;
		using (MD5 md5 = MD5.Create())
		{
			hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text.ToString()));
		}
		StringBuilder hex = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			hex.Append(hash[i].ToString("x2"));
		}
		return hex.ToString();
	}
}
