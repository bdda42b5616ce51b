using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	[Fact]
	public void BuyingAThiefTakesItsCostStartsARobberyAndShowsTheNext ()
	{
		MenuScene menu = Saved.Menu ();
		ThiefScript thief = menu.Thieves [0];
		Assert.False (menu.Thieves [1].gameObject.activeSelf);

		Engine.Click (thief.UpgradeButton);
		Engine.Step (0.1f);

		// The menu starts with 250 coins when none are saved, so 150 left means the first thief
		// cost 100.
		Assert.Equal (150, menu.Manager.coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("ThiefUpgrades0", 0));
		Assert.Equal ("Train", Saved.Label (thief.UpgradeButton));
		Assert.False (thief.done);
		// A 60-second robbery; the range allows for a second ticking over while the test runs.
		Assert.InRange (thief.nextLife - Saved.Now, 59, 60);
		Assert.True (menu.Thieves [1].gameObject.activeInHierarchy);

		MenuScene poor = Saved.Menu (("coins", 50));
		Engine.Click (poor.Thieves [0].UpgradeButton);
		Assert.Equal (50, poor.Manager.coins);
		Assert.Equal (0, poor.Thieves [0].totalUpgrades);
		Assert.True (poor.Window.transform.FindChild ("NotEnoughGold").gameObject.activeInHierarchy);
	}

	[Fact]
	public void TrainingFollowsTheCostAndRewardFormulas ()
	{
		// Cost 100 * 4 less 15% for Multipliers[3] = 1; reward 10 * 4 plus 10% twice and 20% once.
		MenuScene menu = Saved.Menu (("coins", 1000), ("ThiefUpgrades0", 4), ("ThiefDoneTime0", Saved.Now + 60), ("DoneThiefs0", 0),
			                 ("Multipliers0", 1), ("Multipliers1", 2), ("Multipliers3", 1));
		ThiefScript thief = menu.Thieves [0];
		Assert.Equal ("340", thief.CostText.text);
		// The bonuses add rather than multiply: 40 × 1.4 = 56, where compounding them would give
		// 58.
		Assert.Equal ("Gold/Robbery: 56", thief.GoldEarnText.text);

		Engine.Click (thief.UpgradeButton);
		Engine.Step (0.1f);

		// 1000 − 340 = 660.
		Assert.Equal (660, menu.Manager.coins);
		Assert.Equal (5, PlayerPrefs.GetInt ("ThiefUpgrades0", 0));
		Assert.Equal ("Pickpocket (5)", thief.ThiefNameText.text);
		// At five levels the cost is 500 less 15%, 425, and the reward 50 × 1.4 = 70.
		Assert.Equal ("425", thief.CostText.text);
		Assert.Equal ("Gold/Robbery: 70", thief.GoldEarnText.text);
	}

	[Fact]
	public void AFinishedRobberyWaitsUntilCollectedThenStartsAgain ()
	{
		// Two thieves done: one collect pays both and starts both again.
		MenuScene menu = Saved.Menu (("ThiefUpgrades0", 2), ("DoneThiefs0", 0), ("ThiefDoneTime0", Saved.Now - 5), ("coins", 7),
			                     ("ThiefUpgrades1", 1), ("DoneThiefs1", 0), ("ThiefDoneTime1", Saved.Now - 5));
		ThiefScript thief = menu.Thieves [0];
		Assert.True (thief.done);
		Assert.Equal ("Done", thief.Seconds.text);
		Assert.Equal (80, GoldCollector.coinsToCollect);
		// Two seconds of waiting leave the amount unchanged: a done robbery pays only when
		// collected.
		Engine.Steps (20, 0.1f);
		Assert.Equal (80, GoldCollector.coinsToCollect);

		Engine.Click (menu.CollectButton);
		Engine.Step (0.1f);

		// 7 saved coins plus the 80 collected give 87; the lifetime total counts only the 80.
		Assert.Equal (87, menu.Manager.coins);
		Assert.Equal (80, PlayerPrefs.GetInt ("totalEverCoins", 0));
		Assert.Equal (0, GoldCollector.coinsToCollect);
		Assert.False (thief.done);
		Assert.InRange (thief.nextLife - Saved.Now, 59, 60);
		Assert.False (menu.Thieves [1].done);
		// The second thief's robbery lasts 300 s where the first's lasts 60 s.
		Assert.InRange (menu.Thieves [1].nextLife - Saved.Now, 299, 300);
	}

	[Fact]
	public void CollectingWithNothingWaitingRestartsNoThief ()
	{
		MenuScene menu = Saved.Menu (("ThiefUpgrades0", 1), ("DoneThiefs0", 0), ("ThiefDoneTime0", Saved.Now + 60));
		Engine.Click (menu.CollectButton);
		Assert.False (ThiefScript.iscollecting);
		// The click leaves the default 250 coins untouched.
		Assert.Equal (250, menu.Manager.coins);
	}

	[Fact]
	public void BuyingAnUpgradeTakesTheDiscountedCostUpToMaxLevel ()
	{
		// Cost[0] is 40; Multipliers[5] = 2 takes 26% off: 29.
		MenuScene menu = Saved.Menu (("coins", 1000), ("Multipliers5", 2));
		Assert.Equal ("29", menu.Upgrades [0].CostText.text);
		Engine.Click (menu.Upgrades [0].UpButton);
		// 1000 − 29 = 971.
		Assert.Equal (971, menu.Manager.coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("Upgrades0", 0));
		Assert.True (menu.Upgrades [1].gameObject.activeInHierarchy);

		// Cost[2] is 300: 222 buys the last level.
		menu = Saved.Menu (("coins", 1000), ("Multipliers5", 2), ("Upgrades0", 2));
		Engine.Click (menu.Upgrades [0].UpButton);
		// The second click, made at max level, takes nothing: 1000 − 222 = 778.
		Engine.Click (menu.Upgrades [0].UpButton);
		Assert.Equal (778, menu.Manager.coins);
		Assert.Equal ("Max", menu.Upgrades [0].ButtonText.text);
		Assert.False (menu.Upgrades [0].UpButton.interactable);
		Assert.Equal ("Level : 3", menu.Upgrades [0].LevelText.text);

		menu = Saved.Menu (("coins", 10));
		Engine.Click (menu.Upgrades [0].UpButton);
		Assert.Equal (10, menu.Manager.coins);
		// With too few coins nothing is taken and the window is shown instead.
		Assert.True (menu.Window.activeSelf);
	}

	[Fact]
	public void UpgradeRowsShowInTurnAndThePanelFitsThem ()
	{
		// 700 high for 7 rows: each row hidden leaves 100 below.
		MenuScene menu = Saved.Menu (("coins", 1000));
		RectTransform panel = menu.UpgradePanel.GetComponent<RectTransform> ();
		Assert.Equal (1, menu.Upgrades.Count (u => u.gameObject.activeSelf));
		// One row shown leaves six hidden: 6 × 100 = 600.
		Assert.Equal (600, panel.offsetMin.y);

		Engine.Click (menu.Upgrades [0].UpButton);
		Assert.Equal (500, panel.offsetMin.y);

		// Two bought rows show three rows, so four are hidden: 400.
		menu = Saved.Menu (("Upgrades0", 1), ("Upgrades1", 1));
		Assert.Equal (new[] { true, true, true, false, false, false, false }, menu.Upgrades.Select (u => u.gameObject.activeSelf));
		Assert.Equal (400, menu.UpgradePanel.GetComponent<RectTransform> ().offsetMin.y);
	}

	/// <summary>
	/// Only the cloned leaderboard rows count; the board's other children are skipped.
	/// </summary>
	static Transform[] Rows (MenuScene menu) => menu.Board.transform.Cast<Transform> ().Where (t => t.gameObject.name == "Template(Clone)").ToArray ();

	static string Cell (Transform row, string name) => row.FindChild (name).GetComponent<Text> ().text;

	[Fact]
	public void TheLeaderboardSortsScalesByLeagueAndMarksThePlayer ()
	{
		// Gold league: base scores times 52; the player's 5000 takes the highest one's place.
		MenuScene menu = Saved.Menu (("LeagueInt", 2), ("totalEverCoins", 5000));
		Transform[] rows = Rows (menu);
		// The base scores are 500, 300, 80, 40 and 20 (26000 / 52 = 500), with the player's 5000
		// sorted in at third place.
		Assert.Equal (new[] { "26000", "15600", "5000", "4160", "2080", "1040" }, rows.Select (r => Cell (r, "GoldAmount")));
		Assert.Equal ("You", Cell (rows [2], "NameText"));
		Assert.Equal ("3", Cell (rows [2], "Position"));
		Assert.Equal (Color.green, rows [2].GetComponent<Image> ().color);
		// The player's row is green and the top row yellow.
		Assert.Equal (Color.yellow, rows [0].GetComponent<Image> ().color);
		Assert.Equal ("Gold", menu.Board.BronzeText.text);
		Assert.False (PlayerList.First);

		menu = Saved.Menu (("totalEverCoins", 2000));
		Assert.Equal ("You", Cell (Rows (menu) [0], "NameText"));
		Assert.True (PlayerList.First);
		// Ranking first saves a deadline 1800 s, thirty minutes, ahead.
		Assert.InRange (PlayerPrefs.GetInt ("leaderTime", 0) - Saved.Now, 1799, 1800);
		// Either pattern passes, because a real second may tick over while the menu builds.
		Assert.Matches ("^(30m 00s|29m 5.s)$", menu.Board.TimerText.text);

		menu = Saved.Menu (("First", 1), ("leaderTime", Saved.Now - 10));
		// The deadline passed ten seconds before the build, so after three seconds the league
		// rises to Silver and the first-place flag clears.
		Engine.Steps (30, 0.1f);
		Assert.Equal (1, menu.Manager.LeagueInt);
		Assert.Equal (1, PlayerPrefs.GetInt ("LeagueInt", 0));
		Assert.Equal ("Silver", menu.Board.BronzeText.text);
		Assert.False (PlayerList.First);
	}

	[Fact]
	public void SoundSettingsSwitchAndHoldAtTheNextLaunch ()
	{
		MenuScene menu = Saved.Menu ();
		Engine.Click (menu.Settings.MusicButton);
		Assert.Same (Scenes.Off, menu.Settings.MusicButton.image.sprite);
		Assert.True (menu.Music.mute);
		// AudioBools0 holds the music setting, 1 for muted.
		Assert.Equal (1, PlayerPrefs.GetInt ("AudioBools0", 0));

		Engine.Click (menu.Settings.SoundsButton);
		// The sounds setting mutes the AudioSource on the thieves' parent.
		Assert.True (menu.Thieves [0].transform.parent.GetComponent<AudioSource> ().mute);
		Engine.Click (menu.Settings.MusicButton);
		Assert.Same (Scenes.On, menu.Settings.MusicButton.image.sprite);
		Assert.False (menu.Music.mute);

		menu = Saved.Menu (("AudioBools1", 1));
		Assert.Same (Scenes.Off, menu.Settings.SoundsButton.image.sprite);
		// A saved AudioBools1 = 1 mutes sounds at launch while the music stays on.
		Assert.True (menu.Upgrades [0].transform.parent.GetComponent<AudioSource> ().mute);
		Assert.False (menu.Music.mute);
	}

	[Fact]
	public void StageLocksOpenAtTheirExp ()
	{
		MenuScene menu = Saved.Menu (("exp", 100));
		Assert.Same (Scenes.Open, menu.Stage.GetComponent<Image> ().sprite);
		Assert.True (menu.Stage.GetComponent<Button> ().interactable);
		Assert.False (menu.Stage.ReqExpText.activeSelf);
		Assert.False (menu.Level.LockImage.activeSelf);

		menu = Saved.Menu (("exp", 49));
		Assert.False (menu.Stage.GetComponent<Button> ().interactable);
		Assert.True (menu.Stage.ReqExpText.activeSelf);
		Assert.True (menu.Level.LockImage.activeSelf);
	}

	[Fact]
	public void TheTutorialShowsALineATapAfterItsCountdown ()
	{
		MenuScene menu = Saved.Menu ();
		TutorialGuy tutorial = menu.Tutorial;
		Assert.True (tutorial.Child.activeSelf);
		Assert.Equal ("Welcome, boss.", tutorial.DialogText.text);
		Assert.Equal ("3", tutorial.TimeText.text);
		// A tap during the countdown does not advance the dialog.
		Tap ();
		Assert.Equal ("Welcome, boss.", tutorial.DialogText.text);

		// 2.5 s later the countdown has ended.
		Engine.Steps (25, 0.1f);
		Assert.Equal ("Tap to continue", tutorial.TimeText.text);
		Tap ();
		Assert.Equal ("Buy a thief to start robbing.", tutorial.DialogText.text);
		Engine.Steps (35, 0.1f);
		Tap ();
		Assert.False (tutorial.Child.activeSelf);
		// Finishing the tutorial is saved so that it is not shown again.
		Assert.Equal (1, PlayerPrefs.GetInt ("InGameTutorial", 0));
	}

	static void Tap ()
	{
		// A press at the screen origin for one frame, then released.
		Input.Press (new Vector3 ());
		Engine.Step (0.1f);
		Input.held = false;
	}

	[Fact]
	public void LivesComeBackOneAnIntervalFromTheSavedState ()
	{
		int due = Saved.Now - 5;
		MenuScene menu = Saved.Menu (("lives", 2), ("nextLife", due));
		Engine.Steps (20, 0.1f);
		Assert.Equal (3, menu.Lives.lives);
		// One life returns, and the next one falls due 1800 s after the old due time, not after
		// now.
		Assert.Equal (due + 1800, PlayerPrefs.GetInt ("nextLife", 0));
		// A single countdown label is drawn while lives are below five.
		Assert.StartsWith ("To Next: 29:", GUI.drawn.Single ());

		menu = Saved.Menu ();
		Assert.Equal (5, menu.Lives.lives);
		// With the default five lives no countdown is drawn.
		Assert.Empty (GUI.drawn);
	}

	[Fact]
	public void AutoScalerSizesItsPanelToTheParent ()
	{
		MenuScene menu = Saved.Menu ();
		// The shop panel is sized to its parent through offsetMin.
		Assert.Equal (-800, menu.Shop.GetComponent<RectTransform> ().offsetMin.y);
	}
}
