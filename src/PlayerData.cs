/*
 * Keeps the player's save state in static fields that mirror PlayerPrefs. LoadData fills every
 * field from its key or writes a default, and may first wipe all prefs; until it runs, getters
 * return the field initializers. Each setter updates its field and writes its key at once, while
 * getters return only the cached field, so prefs changed elsewhere are not seen until LoadData
 * runs again. The Set/Get/HasKey/Clear helpers pass straight through to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerData : MonoBehaviour
{
	/// <summary>
	/// This string is used as a PlayerPrefs key, not as a value: when no key by this name exists,
	/// LoadData deletes all prefs and then writes it, so changing the string wipes every existing
	/// save on the next load.
	/// </summary>
	static string saveGameCodeVersion = "alpha_v4.0c";
	/// <summary>
	/// LoadData sets this when the stored appVersion differs from Application.version; nothing here
	/// resets it.
	/// </summary>
	public static bool appWasUpdated = false;
	static string appVersion = string.Empty;
	static bool completedOnBoardingEver = false;
	static float totalSecondsPlayed = 0;
	static bool hasPlayedEver = false;
	static int openedAppSum = 0;
	static int audioMode;
	static int maxLevel = 0;
	static int playerCoins = 0;
	static int playerRevives = 0;
	static int medalPieces = 0;
	static bool playerVIP = false;
	static List<string> characters = new List<string>();
	static string selectedCharacter = string.Empty;

	public static string GetAppVersion()
	{
		return appVersion;
	}
	public static void SetAppVersion(string val)
	{
		appVersion = val;
		SetString("appVersion", val);
	}

	public static bool GetCompletedOnBoardingEver()
	{
		return completedOnBoardingEver;
	}
	public static void SetCompletedOnBoardingEver(bool val)
	{
		completedOnBoardingEver = val;
		SetBool("completedOnBoardingEver", val);
	}

	public static float GetTotalSecondsPlayed()
	{
		return totalSecondsPlayed;
	}
	public static void SetTotalSecondsPlayed(float val)
	{
		totalSecondsPlayed = val;
		SetFloat("totalSecondsPlayed", val);
	}

	public static bool GetHasPlayedEver()
	{
		return hasPlayedEver;
	}
	public static void SetHasPlayedEver(bool val)
	{
		hasPlayedEver = val;
		SetBool("hasPlayedEver", val);
	}

	public static int GetOpenedAppSum()
	{
		return openedAppSum;
	}
	public static void SetOpenedAppSum(int val)
	{
		openedAppSum = val;
		SetInt("openedAppSum", val);
	}

	public static int GetAudioMode()
	{
		return audioMode;
	}
	public static void SetAudioMode(int val)
	{
		audioMode = val;
		SetInt("audioMode", val);
	}

	public static int GetMaxLevel()
	{
		return maxLevel;
	}
	public static void SetMaxLevel(int val)
	{
		maxLevel = val;
		SetInt("maxLevel", val);
	}

	public static int GetPlayerCoins()
	{
		return playerCoins;
	}
	public static void SetPlayerCoins(int val)
	{
		playerCoins = val;
		SetInt("coins", val);
	}

	public static int GetPlayerRevives()
	{
		return playerRevives;
	}
	public static void SetPlayerRevives(int val)
	{
		playerRevives = val;
		SetInt("revives", val);
	}

	public static int GetMedalPieces()
	{
		return medalPieces;
	}
	public static void SetMedalPieces(int val)
	{
		medalPieces = val;
		SetInt("medal", val);
	}

	public static bool GetPlayerVIP()
	{
		return playerVIP;
	}
	public static void SetPlayerVIP(bool val)
	{
		playerVIP = val;
		SetBool("vip", val);
	}

	public static List<string> GetAllCharacters()
	{
		return characters;
	}
	/// <summary>
	/// Appends without checking for duplicates, then rewrites the whole list as name_name_ with a
	/// trailing underscore; LoadData drops the empty piece this leaves when it splits.
	/// </summary>
	public static void AllCharactersAddName(string name)
	{
		characters.Add(name);
		string value = string.Empty;
		foreach (string el in characters)
		{
			value += el + "_";
		}
		SetString("characters", value);
	}
	public static bool AllCharactersContainsName(string name)
	{
		return characters.Contains(name);
	}

	public static string GetSelectedCharacter()
	{
		return selectedCharacter;
	}
	public static void SetSelectedCharacter(string val)
	{
		selectedCharacter = val;
		SetString("character", val);
	}

	/// <summary>
	/// Checkpoint reward is 25 × floor(1 + level·(level+1)/4): level 0 gives 25, level 3 gives 25 ×
	/// floor(4) = 100.
	/// </summary>
	public static int GainCoins(int level)
	{
		return 25 * Mathf.FloorToInt(1 + (level + 1) * level * 0.25f);
	}
	/// <summary>
	/// Continue price is 25 × floor(1 + 0.33·(level² + 2·level + 1)): level 0 gives 25 ×
	/// floor(1.33) = 25, level 3 gives 25 × floor(6.28) = 150.
	/// </summary>
	public static int PayCoins(int level)
	{
		return 25 * Mathf.FloorToInt(1 + ((level + 2) * level + 1) * 0.33f);
	}

	public static void LoadData()
    {
		// A missing key counts as the running version, so a first install does not set
		// appWasUpdated; the field is then overwritten with the running version and saved below.
		appVersion = HasKey("appVersion") ? GetString("appVersion") : Application.version;
		if (appVersion != Application.version)
		{
			appWasUpdated = true;
		}
		appVersion = Application.version;
		// This check runs before any other key is read, so after a wipe every field below falls
		// back to its default.
		if (!HasKey(saveGameCodeVersion)) {
			ClearAll();
			SetBool(saveGameCodeVersion, true);
		}
		// Counts this launch: a stored 4 becomes 5, and a first launch starts at 1.
		openedAppSum = HasKey("openedAppSum") ? GetInt("openedAppSum")+1 : 1;
		hasPlayedEver = HasKey("hasPlayedEver") ? GetBool("hasPlayedEver") : false;
		completedOnBoardingEver = HasKey("completedOnBoardingEver") ? GetBool("completedOnBoardingEver") : false;
		totalSecondsPlayed = HasKey("totalSecondsPlayed") ? GetFloat("totalSecondsPlayed") : 0;
		// These four keys are written back on every load, including the incremented launch count.
		SetInt("openedAppSum", openedAppSum);
		SetBool("hasPlayedEver", hasPlayedEver);
		SetFloat("totalSecondsPlayed", totalSecondsPlayed);
		SetString("appVersion", appVersion);
		if (HasKey("audioMode"))
		{
			audioMode = GetInt("audioMode");
		}
		else
		{
			audioMode = 0;
			SetInt("audioMode", audioMode);
		}
		if (HasKey("maxLevel"))
		{
			maxLevel = GetInt("maxLevel");
		}
		else
		{
			maxLevel = 0;
			SetInt("maxLevel", maxLevel);
		}
		if (HasKey("coins"))
		{
			playerCoins = GetInt("coins");
		}
		else
		{
			playerCoins = 100;
			SetInt("coins", playerCoins);
		}
		if (HasKey("revives"))
		{
			playerRevives = GetInt("revives");
		}
		else
		{
			playerRevives = 3;
			SetInt("revives", playerRevives);
		}
		if (HasKey("medal"))
		{
			medalPieces = GetInt("medal");
		}
		else
		{
			medalPieces = 0;
			SetInt("medal", medalPieces);
		}
		if (HasKey("vip"))
		{
			playerVIP = GetBool("vip");
		}
		else
		{
			playerVIP = false;
			SetBool("vip", playerVIP);
		}
		if (HasKey("characters"))
		{
			// Splits the underscore-joined list and discards empty pieces, so "a_b_" gives [a, b].
			characters = GetString("characters").Split('_').Where(x => !string.IsNullOrEmpty(x)).ToList();
		}
		else
		{
			characters = new List<string>();
			// A first run grants the first two prefabs of MasterFlow.instance.characters, so that
			// instance and a manifest with at least two entries must exist before LoadData runs.
			characters.Add(MasterFlow.instance.characters.prefabs[0].gameObject.name);
			characters.Add(MasterFlow.instance.characters.prefabs[1].gameObject.name);
			SetString("characters", characters[0] + "_" + characters[1]);
		}
		if (HasKey("character"))
		{
			selectedCharacter = GetString("character");
		}
		else
		{
			selectedCharacter = "amazon";
			SetString("character", selectedCharacter);
		}
	}

	public static void SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}
	public static void SetBool(string key, bool value)
	{
		// Bools are stored as ints, and GetBool counts only 1 as true, so any other stored value
		// reads as false.
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
	public static void SetFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}
	public static void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static int GetInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}
	public static bool GetBool(string key)
	{
		return PlayerPrefs.GetInt(key) == 1;
	}
	public static float GetFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}
	public static string GetString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static void Clear(string key)
	{
		PlayerPrefs.DeleteKey(key);
	}

	public static void ClearAll()
	{
		PlayerPrefs.DeleteAll();
	}
}
