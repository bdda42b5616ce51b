using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds the menu and a level from the real scripts, runs frames of a
/// tenth of a second, feeds input as a player would and prints what changed on screen after each step.
/// </summary>
public static class Program
{
	static Dictionary<string, string> shown = new Dictionary<string, string> ();

	public static void Main ()
	{
		Console.WriteLine ("Saved game: " + System.IO.Path.GetFullPath (PlayerPrefs.path));
		MenuScene menu = Scenes.BuildMenu ();
		Frames (10);
		Show ("Menu opened");
		Click (menu.Thieves [0].UpgradeButton, "Bought the first thief");
		Click (menu.Thieves [0].UpgradeButton, "Trained it");
		Click (menu.Thieves [0].UpgradeButton, "Tried to train it with too little gold");
		Click (menu.Upgrades [0].UpButton, "Bought an upgrade");
		Click (menu.Settings.MusicButton, "Switched the music off");
		Console.WriteLine ("  music muted: " + menu.Music.mute);
		for (int tap = 0; menu.Tutorial.tutorialon && tap < 5; tap++) {
			Frames (35);
			Input.Press (new Vector3 ());
			Frames (1);
			Input.held = false;
			Show ("Tapped the tutorial");
		}

		LevelScene level = Scenes.BuildLevel ();
		shown.Clear ();
		Frames (1);
		Show ("Level started");
		Walk (level, 8.5f, 0.5f, 30, "Walked to the door");
		Frames (10);
		Show ("Stood at the door" + Where (level));
		Frames (15);
		Show ("Stood until it opened and crossed" + Where (level));
		Walk (level, 20.5f, 5.5f, 45, "Walked onto the camera switch");
		Walk (level, 27.5f, 0.5f, 30, "Walked to the exit");
	}

	static string Where (LevelScene level)
	{
		return " (room " + GMScript.actualScene + ", camera at " + level.MainCamera.transform.position + ", player at " + level.Player.position + ")";
	}

	static void Frames (int count)
	{
		Engine.Steps (count, 0.1f);
	}

	static void Click (Button button, string step)
	{
		Engine.Click (button);
		Frames (1);
		Show (step);
	}

	// A click on the level at world x, z: the camera looks down, one screen unit a world unit.
	static void Walk (LevelScene level, float x, float z, int frames, string step)
	{
		Vector3 camera = level.MainCamera.transform.position;
		Input.Press (new Vector3 (x - camera.x, z - camera.z, 0));
		Frames (frames);
		Input.held = false;
		Show (step + Where (level));
	}

	// Every shown object by its path: its text, its bar's fill and colour, or just that it shows.
	static void Show (string step)
	{
		Console.WriteLine ("== " + step);
		Dictionary<string, string> now = new Dictionary<string, string> ();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform> ()) {
			Text text = t.GetComponent<Text> ();
			Image image = t.GetComponent<Image> ();
			Button button = t.GetComponent<Button> ();
			string what = text != null ? "\"" + text.text + "\"" : "";
			if (image != null && image.fillAmount < 1)
				what += " fill " + image.fillAmount.ToString ("0.00");
			if (image != null && image.color != Color.white)
				what += " " + image.color;
			if (image != null && image.sprite != null)
				what += " sprite " + image.sprite.name;
			if (button != null && !button.interactable)
				what += " (off)";
			now [Path (t)] = what == "" ? "shown" : what.Trim ();
		}
		foreach (KeyValuePair<string, string> item in now.Where (i => !shown.TryGetValue (i.Key, out string was) || was != i.Value))
			Console.WriteLine ("  " + item.Key + ": " + item.Value);
		foreach (string gone in shown.Keys.Where (k => !now.ContainsKey (k)))
			Console.WriteLine ("  " + gone + ": hidden");
		foreach (string label in GUI.drawn)
			Console.WriteLine ("  GUI: " + label);
		shown = now;
	}

	static string Path (Transform t)
	{
		if (t.parent == null)
			return t.gameObject.name;
		int index = t.parent.Cast<Transform> ().ToList ().IndexOf (t);
		return Path (t.parent) + "/" + t.gameObject.name + (t.gameObject.name.EndsWith ("(Clone)") ? "#" + index : "");
	}
}
