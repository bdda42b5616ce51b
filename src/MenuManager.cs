/*
 * Keeps the menu's progress in PlayerPrefs, one int key per scalar field and one per array
 * element. Awake and SaveData use the same key names, so a field added to one must also be added
 * to the other. Arrays are filled in place: their lengths, set before Awake runs, decide how many
 * indexed keys exist. A null array throws when Awake or SaveData reaches it.
 */
using UnityEngine;

/// <summary>
/// The menu's saved state. Awake loads every field from PlayerPrefs, the scene's values being the
/// defaults, and SaveData writes them all back.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public int coins;
	public int exp;
	public int totalEverCoins;
	public int LeagueInt;
	public bool First;
	public int leaderTime;
	public int InGameTutorial;
	public int[] Upgrades;
	public int[] ThiefUpgrades;
	public bool[] DoneThiefs;
	public int[] ThiefDoneTime;
	public int[] Multipliers;
	public bool[] AudioBools;

	void Awake ()
	{
		coins = PlayerPrefs.GetInt ("coins", coins);
		exp = PlayerPrefs.GetInt ("exp", exp);
		totalEverCoins = PlayerPrefs.GetInt ("totalEverCoins", totalEverCoins);
		LeagueInt = PlayerPrefs.GetInt ("LeagueInt", LeagueInt);
		// Booleans are stored as 1 or 0, and any other stored number reads as false.
		First = PlayerPrefs.GetInt ("First", First ? 1 : 0) == 1;
		leaderTime = PlayerPrefs.GetInt ("leaderTime", leaderTime);
		InGameTutorial = PlayerPrefs.GetInt ("InGameTutorial", InGameTutorial);
		Load ("Upgrades", Upgrades);
		Load ("ThiefUpgrades", ThiefUpgrades);
		Load ("DoneThiefs", DoneThiefs);
		Load ("ThiefDoneTime", ThiefDoneTime);
		Load ("Multipliers", Multipliers);
		Load ("AudioBools", AudioBools);
	}

	public void SaveData ()
	{
		PlayerPrefs.SetInt ("coins", coins);
		PlayerPrefs.SetInt ("exp", exp);
		PlayerPrefs.SetInt ("totalEverCoins", totalEverCoins);
		PlayerPrefs.SetInt ("LeagueInt", LeagueInt);
		PlayerPrefs.SetInt ("First", First ? 1 : 0);
		PlayerPrefs.SetInt ("leaderTime", leaderTime);
		PlayerPrefs.SetInt ("InGameTutorial", InGameTutorial);
		Save ("Upgrades", Upgrades);
		Save ("ThiefUpgrades", ThiefUpgrades);
		Save ("DoneThiefs", DoneThiefs);
		Save ("ThiefDoneTime", ThiefDoneTime);
		Save ("Multipliers", Multipliers);
		Save ("AudioBools", AudioBools);
	}

	// Each entry under its own key, "Upgrades0", "Upgrades1" and so on.
	void Load (string key, int[] values)
	{
		// A missing key falls back to the element's current value, so a fresh save keeps the
		// scene's numbers. For example, a zero in Upgrades stays zero until "Upgrades0" is
		// written.
		for (int i = 0; i < values.Length; i++)
			values [i] = PlayerPrefs.GetInt (key + i, values [i]);
	}

	void Load (string key, bool[] values)
	{
		for (int i = 0; i < values.Length; i++)
			values [i] = PlayerPrefs.GetInt (key + i, values [i] ? 1 : 0) == 1;
	}

	void Save (string key, int[] values)
	{
		for (int i = 0; i < values.Length; i++)
			PlayerPrefs.SetInt (key + i, values [i]);
	}

	void Save (string key, bool[] values)
	{
		for (int i = 0; i < values.Length; i++)
			PlayerPrefs.SetInt (key + i, values [i] ? 1 : 0);
	}
}
