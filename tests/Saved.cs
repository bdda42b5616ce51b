using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts each scene from a saved game, as the game would find it on disk.</summary>
static class Saved
{
	public static int Now => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds ();

	static void Fresh ((string key, int value)[] saved)
	{
		PlayerPrefs.DeleteAll ();
		foreach (var (key, value) in saved)
			PlayerPrefs.SetInt (key, value);
		GoldCollector.coinsToCollect = 0;
		ThiefScript.iscollecting = false;
		Input.held = false;
	}

	public static MenuScene Menu (params (string, int)[] saved)
	{
		Fresh (saved);
		MenuScene menu = Scenes.BuildMenu ();
		Engine.Steps (10, 0.1f);
		return menu;
	}

	public static LevelScene Level (params (string, int)[] saved)
	{
		Fresh (saved);
		LevelScene level = Scenes.BuildLevel ();
		Engine.Step (0.1f);
		return level;
	}

	public static string Label (Button button) => button.GetComponentInChildren<Text> ().text;
}
