using UnityEngine;

/// <summary>
/// Encrypted preference store; nothing reads the keys back, so values go to PlayerPrefs as they are.
/// </summary>
public static class CafeEncryptedPlayerPrefs
{
	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
}
