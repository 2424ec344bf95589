using UnityEngine;

/// <summary>
/// Saved settings and the player's money over PlayerPrefs; a bool is kept as 0 or 1.
/// </summary>
public class PrefsHelper {
	private const string PREFS_MONEY = "player_money";

	public static bool GetBool(string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	public static void SetBool(string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public static int GetInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}

	public static int GetMoney() {
		return GetInt(PREFS_MONEY, 0);
	}

	public static void AddMoney(int amount) {
		SetInt(PREFS_MONEY, GetMoney() + amount);
	}

	public static void DeductMoney(int amount) {
		AddMoney(-amount);
	}
}
