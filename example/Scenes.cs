/*
 * Builds the menu and a level as objects in the engine's lists and returns MenuScene or
 * LevelScene, whose fields are the handles a driver uses to click, walk and read the screen. Each
 * Build first calls Engine.Load, which empties those lists, so a scene's objects last only until
 * the next Build. The helpers make named objects, labels, buttons with listeners and boxes with
 * colliders. Every script field is filled before the first Engine step, which is when the scripts
 * get Awake and Start. Each scene gets its own MenuManager from AddMenuManager, so what one scene
 * saves reaches the next only through PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The menu as its scene holds it: the objects the run and the tests reach.</summary>
public class MenuScene
{
	public MenuManager Manager;
	public GameObject Window;
	/// <summary>
	/// Sized to the rows BuildMenu fills: three thieves and seven upgrades.
	/// </summary>
	public ThiefScript[] Thieves = new ThiefScript[3];
	public Button CollectButton;
	public UpgradeScript[] Upgrades = new UpgradeScript[7];
	public UpgradesScaler UpgradePanel;
	public PlayerList Board;
	public SettingsScript Settings;
	public AudioSource Music;
	public UnlockStageScript Stage, Level;
	public TutorialGuy Tutorial;
	public Timer Lives;
	public AutoScaler Shop;
}

/// <summary>A level as its scene holds it.</summary>
public class LevelScene
{
	public GMScript GM;
	public Text AlarmText;
	public GameObject AlarmEffect;
	public CameraPositionScript MainCamera;
	public Transform Player;
	public DoorUnlocker Door;
	/// <summary>
	/// Both are CameraDesactivator: CameraSwitch stands in room 1 with CamerasOrLasers true, and
	/// LaserSwitch stands in room 0 with it false.
	/// </summary>
	public CameraDesactivator CameraSwitch, LaserSwitch;
	public GameObject Message;
	public ExitDoor Exit;
}

/// <summary>
/// Builds the scenes in code, as the editor would hold them: objects, names, tags, components, the
/// fields the scene sets, hidden objects, and what each button calls.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These are made once and shared by every build; their names are what Show prints after
	/// "sprite" when an Image holds one.
	/// </summary>
	public static readonly Sprite On = new Sprite { name = "On" }, Off = new Sprite { name = "Off" }, Open = new Sprite { name = "Open" };

	static GameObject Make (string name, Transform parent, bool shown = true)
	{
		GameObject made = new GameObject (name);
		made.transform.SetParent (parent);
		// A hidden object stays in the engine's list, but neither it nor its children get Awake or
		// Update or appear in FindObjectsOfType until it is set active.
		made.SetActive (shown);
		return made;
	}

	static Text Label (string name, Transform parent, string text = "")
	{
		Text label = Make (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Engine.Click calls the listeners added here only while the button is interactable and
	/// active. The label is a child named "Text"; GetComponentInChildren&lt;Text&gt; finds it
	/// because the button's own object holds no Text.
	/// </summary>
	static Button MakeButton (string name, Transform parent, string text, params System.Action[] calls)
	{
		GameObject made = Make (name, parent);
		made.AddComponent<Image> ();
		Button button = made.AddComponent<Button> ();
		Label ("Text", made.transform, text);
		foreach (System.Action call in calls) {
			button.onClick.AddListener (call);
		}
		return button;
	}

	static Collider Box (GameObject on, Vector3 at, Vector3 size, bool trigger)
	{
		// The object is moved to at before the collider is added, so the box sits where the object
		// stands. The engine sends trigger messages only for pairs in which at least one box is a
		// trigger.
		on.transform.position = at;
		Collider box = on.AddComponent<Collider> ();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static MenuManager AddMenuManager ()
	{
		MenuManager manager = Make ("MenuManager", null).AddComponent<MenuManager> ();
		// The default of 250 gold covers the first thief's cost of 100 but not the second's 600.
		manager.coins = 250;
		// These lengths decide how many indexed keys MenuManager loads and saves. There are seven
		// upgrades and three thieves, as BuildMenu makes, and two audio flags, which AudioDisabler
		// reads as [0] and [1].
		manager.Upgrades = new int[7];
		manager.ThiefUpgrades = new int[3];
		// A thief not yet bought counts as done, so that buying it starts a fresh robbery.
		manager.DoneThiefs = new bool[] { true, true, true };
		manager.ThiefDoneTime = new int[3];
		manager.Multipliers = new int[6];
		manager.AudioBools = new bool[2];
		return manager;
	}

	public static MenuScene BuildMenu ()
	{
		// This call must come before any object is made, since Load clears the list that every new
		// GameObject joins.
		Engine.Load ("Menu");
		MenuScene menu = new MenuScene ();
		menu.Manager = AddMenuManager ();
		GameObject manager = menu.Manager.gameObject;

		GameObject camera = Make ("Main Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		// AudioDisabler mutes the camera's own AudioSource with AudioBools[0], so this source is
		// the music. Sounds is set further down, once both of the other sources exist, and takes
		// AudioBools[1].
		menu.Music = camera.AddComponent<AudioSource> ();
		AudioDisabler audio = camera.AddComponent<AudioDisabler> ();
		audio.MenuManagerObject = manager;

		// The window starts hidden. Its only window, index 0, is the not-enough-gold label, so
		// CallWindow(0) shows the window with that label.
		menu.Window = Make ("MessageWindow", null, false);
		MessageWindowScript windows = menu.Window.AddComponent<MessageWindowScript> ();
		windows.Windows = new GameObject[] { Label ("NotEnoughGold", menu.Window.transform, "Not enough gold").gameObject };

		GameObject thieves = Make ("Thieves", null);
		AudioSource thiefSound = thieves.AddComponent<AudioSource> ();
		string[] names = { "Pickpocket", "Burglar", "Mastermind" };
		for (int i = 0; i < 3; i++) {
			GameObject row = Make ("Ladron (" + (i + 1) + ")", thieves.transform);
			ThiefScript thief = menu.Thieves [i] = row.AddComponent<ThiefScript> ();
			thief.thiefIndex = i;
			thief.ThiefName = names [i];
			// Each value is picked by index: for i = 1 the Burglar steals for 300, earns 60 and
			// costs 600.
			thief.StealTime = new int[] { 60, 300, 900 } [i];
			thief.InitialReward = new int[] { 10, 60, 250 } [i];
			thief.RewardModifier = 1;
			thief.UpgradeCost = new int[] { 100, 600, 2500 } [i];
			thief.UpgradeModifier = 1;
			thief.MenuManagerObject = manager;
			thief.MessageWindow = menu.Window;
			thief.ThiefNameText = Label ("Name", row.transform);
			thief.ThiefSecondsTime = Label ("StealTime", row.transform);
			thief.progressbar = Make ("Bar", row.transform).AddComponent<Image> ();
			thief.Seconds = Label ("Seconds", row.transform);
			thief.GoldEarnText = Label ("GoldEarn", row.transform);
			thief.CostText = Label ("Cost", row.transform);
			// The delegate is bound to this row's thief, so each row's button upgrades only its
			// own ThiefScript.
			thief.UpgradeButton = MakeButton ("UpgradeButton", row.transform, "Buy", thief.UpgradeClick);
		}
		GoldCollector collector = Make ("Collector", thieves.transform).AddComponent<GoldCollector> ();
		collector.MenuManagerObject = manager;
		menu.CollectButton = MakeButton ("CollectButton", thieves.transform, "Collect", collector.CollectClick);

		GameObject upgradeArea = Make ("UpgradeArea", null);
		upgradeArea.AddComponent<RectTransform> ().rect = new Rect (0, 0, 300, 700);
		GameObject upgrades = Make ("Upgrades", upgradeArea.transform);
		upgrades.AddComponent<AudioSource> ();
		upgrades.AddComponent<RectTransform> ();
		menu.UpgradePanel = upgrades.AddComponent<UpgradesScaler> ();
		// Set to 7 to match the rows the loop below makes.
		menu.UpgradePanel.totalitems = 7;
		string[] kinds = { "Reward +", "Speed +", "Lockpick ", "Stealth +", "Cameras ", "Discount ", "Lasers " };
		for (int i = 0; i < 7; i++) {
			GameObject row = Make ("Mejora (" + i + ")", upgrades.transform);
			UpgradeScript upgrade = menu.Upgrades [i] = row.AddComponent<UpgradeScript> ();
			upgrade.Index = i;
			upgrade.MaxLevel = 3;
			// There are four values and four costs, one for each level from 0 to MaxLevel 3. Costs
			// scale with the row: row 0 costs 40, 120, 300 and 600, and row 2 costs 120, 360, 900
			// and 1800.
			upgrade.Value = new float[] { 0, 1, 2, 3 };
			upgrade.Cost = new int[] { 40 * (i + 1), 120 * (i + 1), 300 * (i + 1), 600 * (i + 1) };
			upgrade.valueType = kinds [i];
			upgrade.MenuManagerObject = manager;
			upgrade.MessageWindow = menu.Window;
			upgrade.LevelText = Label ("Level", row.transform);
			upgrade.ValueText = Label ("Value", row.transform);
			upgrade.CostText = Label ("Cost", row.transform);
			// Each button gets two listeners: its row's UpgradeClick and the panel's ResetSize.
			upgrade.UpButton = MakeButton ("UpButton", row.transform, "Upgrade", upgrade.UpgradeClick, menu.UpgradePanel.ResetSize);
			upgrade.ButtonText = upgrade.UpButton.GetComponentInChildren<Text> ();
		}

		// Under this hidden parent, Template and its three labels stay inactive. The frame loop
		// and FindObjectsOfType skip them while PlayerList holds Template.
		GameObject prefabs = Make ("Prefabs", null, false);
		GameObject template = Make ("Template", prefabs.transform);
		template.AddComponent<Image> ();
		Label ("NameText", template.transform);
		Label ("Position", template.transform);
		Label ("GoldAmount", template.transform);
		GameObject board = Make ("Leaderboard", null);
		menu.Board = board.AddComponent<PlayerList> ();
		menu.Board.Template = template;
		// Parallel arrays: each name pairs with the score at the same index.
		menu.Board.PlayerName = new string[] { "Ana", "Bruno", "Carla", "Diego", "Elena", "Fede" };
		menu.Board.Score = new int[] { 500, 300, 1200, 80, 40, 20 };
		menu.Board.TitleImage = Make ("Title", board.transform).AddComponent<Image> ();
		menu.Board.Title2Image = Make ("Title2", board.transform).AddComponent<Image> ();
		menu.Board.TotalGImage = Make ("TotalG", board.transform).AddComponent<Image> ();
		menu.Board.BronzeText = Label ("League", board.transform, "Bronze");
		menu.Board.TotalGtext = Label ("TotalGold", board.transform);
		menu.Board.TimerText = Label ("LeagueTimer", board.transform);
		menu.Board.MenuManagerObject = manager;

		GameObject settings = Make ("Settings", null);
		menu.Settings = settings.AddComponent<SettingsScript> ();
		menu.Settings.MusicButton = MakeButton ("MusicButton", settings.transform, "Music", menu.Settings.MusicClick);
		menu.Settings.SoundsButton = MakeButton ("SoundsButton", settings.transform, "Sounds", menu.Settings.SoundsClick);
		menu.Settings.Active = On;
		menu.Settings.Inactive = Off;
		menu.Settings.MenuManagerObject = manager;
		audio.Sounds = new AudioSource[] { thiefSound, upgrades.GetComponent<AudioSource> () };

		// Lock sets the button's interactable to !stage. So Stage 2 needs 100 exp and its button
		// starts off, while Level 2 needs 50 and its button starts interactable.
		menu.Stage = Lock ("Stage 2", true, 100, manager);
		menu.Level = Lock ("Level 2", false, 50, manager);

		GameObject tutorial = Make ("Tutorial", null);
		menu.Tutorial = tutorial.AddComponent<TutorialGuy> ();
		menu.Tutorial.MenuManagerObject = manager;
		// The dialog starts hidden. Only phases 0 and 1 have lines, since P2Texts and P3Texts are
		// empty.
		menu.Tutorial.Child = Make ("Dialog", tutorial.transform, false);
		menu.Tutorial.DialogText = Label ("DialogText", menu.Tutorial.Child.transform);
		menu.Tutorial.TimeText = Label ("TimeText", menu.Tutorial.Child.transform);
		menu.Tutorial.P0Texts = new string[] { "Welcome, boss.", "Buy a thief to start robbing." };
		menu.Tutorial.P1Texts = new string[] { "Stand at a door to unlock it.", "Then run for the exit." };
		menu.Tutorial.P2Texts = new string[0];
		menu.Tutorial.P3Texts = new string[0];

		menu.Lives = Make ("Lives", null).AddComponent<Timer> ();
		menu.Lives.maxLives = 5;

		GameObject shopArea = Make ("ShopArea", null);
		shopArea.AddComponent<RectTransform> ().rect = new Rect (0, 0, 300, 400);
		GameObject shop = Make ("Shop", shopArea.transform);
		shop.AddComponent<RectTransform> ();
		menu.Shop = shop.AddComponent<AutoScaler> ();
		menu.Shop.scalemultiplicador = 2;
		return menu;
	}

	static UnlockStageScript Lock (string name, bool stage, int exp, GameObject manager)
	{
		GameObject made = Make (name, null);
		made.AddComponent<Image> ();
		made.AddComponent<Button> ().interactable = !stage;
		UnlockStageScript locked = made.AddComponent<UnlockStageScript> ();
		locked.MenuManagerObject = manager;
		locked.stageorlevel = stage;
		locked.unlockExp = exp;
		locked.Unlocked = Open;
		locked.ReqExpText = Label ("ReqExp", made.transform).gameObject;
		locked.LockImage = Make ("Lock", made.transform);
		locked.LockImage.AddComponent<Image> ();
		return locked;
	}

	/// <summary>
	/// Two rooms side by side, a wall at x = 10.5 with a door in it; room 0 is shown from (0, 10, 0),
	/// room 1 from (20, 10, 0).
	/// </summary>
	public static LevelScene BuildLevel ()
	{
		// This clears the menu's objects. Static fields of the scripts, such as
		// GoldCollector.coinsToCollect, keep their values across the load.
		Engine.Load ("Level 1");
		LevelScene level = new LevelScene ();
		GameObject prefabs = Make ("Prefabs", null, false);
		LevelData data = Make ("GameData", prefabs.transform).AddComponent<LevelData> ();
		data.maxGold = 250;
		data.maxExp = 40;
		// GameData sits under a hidden parent. The clone is an active root object named
		// "GameData(Clone)", so its LevelData is the one that gets Awake.
		Object.Instantiate (data.gameObject);
		// This is a second MenuManager with the same defaults; its Awake reads back whatever the
		// menu saved.
		GameObject manager = AddMenuManager ().gameObject;

		GameObject gm = Make ("GameManager", null);
		level.GM = gm.AddComponent<GMScript> ();
		level.GM.alarmTime = 30;
		level.GM.GoldText = Label ("GoldText", null);
		level.AlarmText = level.GM.AlarmTimer = Label ("AlarmText", null);
		level.AlarmText.gameObject.AddComponent<Animation> ();
		level.AlarmText.gameObject.AddComponent<AudioSource> ();
		level.AlarmEffect = level.GM.AlarmEffect = Make ("AlarmEffect", null, false);

		GameObject camera = Make ("Main Camera", null);
		camera.tag = "MainCamera";
		// The camera starts at Positions[0], the view of room 0, where the player stands.
		camera.transform.position = new Vector3 (0, 10, 0);
		camera.AddComponent<Camera> ();
		level.MainCamera = camera.AddComponent<CameraPositionScript> ();
		level.MainCamera.Positions = new Vector3[] { new Vector3 (0, 10, 0), new Vector3 (20, 10, 0) };

		GameObject player = Make ("Player", null);
		player.tag = "Player";
		// The player box starts at x -5.5, z 0.5, in room 0. On the grid set up below, that is
		// cell 4 + 10 × 40 = 404.
		Box (player, new Vector3 (-5.5f, 0, 0.5f), new Vector3 (1, 2, 1), false);
		player.AddComponent<MoveOnMouseClick> ();
		level.Player = player.transform;

		Box (Make ("Floor", null), new Vector3 (10, -2, 0), new Vector3 (40, 1, 20), false);
		Collider doorWall = Box (Make ("DoorWall", null), new Vector3 (10.5f, 0, 0), new Vector3 (1, 2, 2), false);
		Pathfinder map = Make ("Pathfinder", null).AddComponent<Pathfinder> ();
		// With 40 by 20 cells of size 1, the grid covers x from -10 to 30 and z from -10 to 10,
		// the same span as the floor.
		map.origin = new Vector3 (-10, 0, -10);
		map.width = 40;
		map.depth = 20;
		// The two wall halves and the door wall share x = 10.5 and together reach from z = -10 to
		// 10. So every cell in grid column 20 is blocked, and FindPath finds no way between the
		// rooms while doorWall is enabled and active.
		map.Walls = new Collider[] {
			Box (Make ("Wall", null), new Vector3 (10.5f, 0, 5.5f), new Vector3 (1, 2, 9), false),
			Box (Make ("Wall", null), new Vector3 (10.5f, 0, -5.5f), new Vector3 (1, 2, 9), false),
			doorWall
		};

		GameObject door = Make ("Door", null);
		// The trigger is 5 wide against the wall's 1, so a player standing beside the wall in
		// either room overlaps it.
		Box (door, new Vector3 (10.5f, 0, 0), new Vector3 (5, 3, 2), true);
		door.AddComponent<AudioSource> ();
		door.AddComponent<Animation> ();
		level.Door = door.AddComponent<DoorUnlocker> ();
		level.Door.unlockSpeed = new float[] { 0.05f, 0.1f, 0.2f, 0.5f };
		level.Door.unlockLevel = 2;
		level.Door.ChargingBar = Make ("DoorBar", door.transform);
		level.Door.ChargingBar.AddComponent<Image> ();
		// This is the same collider as the third map wall. Once it is disabled or its object
		// hidden, a call to Pathfinder.ResetMap unblocks its cells.
		level.Door.Wall = doorWall.gameObject;
		level.Door.player = player.transform;
		level.Door.rooms = new Vector2 (0, 1);
		level.Door.MenuManagerObject = manager;

		level.Message = Make ("Message", null, false);
		// The message object carries both the script and the Text it writes to, so MessageCallBack
		// shows and hides the text together with the object.
		level.Message.AddComponent<MessageScript> ().MessageText = level.Message.AddComponent<Text> ();
		level.CameraSwitch = Switch ("CameraSwitch", new Vector3 (20.5f, 0, 5.5f), true, manager, level.Message);
		// The laser switch stands in room 0, just above the player's start; the camera switch
		// stands in room 1.
		level.LaserSwitch = Switch ("LaserSwitch", new Vector3 (-5.5f, 0, 5.5f), false, manager, level.Message);

		GameObject exit = Make ("Exit", null);
		Box (exit, new Vector3 (27.5f, 0, 0.5f), new Vector3 (2, 2, 2), true);
		level.Exit = exit.AddComponent<ExitDoor> ();
		// Label leaves these shown, so each is hidden right after it is made.
		level.Exit.SucceedGameGui = Label ("Success", null, "Robbery complete!").gameObject;
		level.Exit.SucceedGameGui.SetActive (false);
		level.Exit.EmptyExitGui = Label ("EmptyExit", null, "You left with nothing").gameObject;
		level.Exit.EmptyExitGui.SetActive (false);
		return level;
	}

	/// <summary>
	/// Each switch is a 2 by 2 trigger with a charging bar child named after it, such as
	/// "CameraSwitchBar". Every entry of its unlockSpeed table except the last is faster than the
	/// door's.
	/// </summary>
	static CameraDesactivator Switch (string name, Vector3 at, bool cameras, GameObject manager, GameObject message)
	{
		GameObject made = Make (name, null);
		Box (made, at, new Vector3 (2, 2, 2), true);
		made.AddComponent<AudioSource> ();
		CameraDesactivator button = made.AddComponent<CameraDesactivator> ();
		button.CamerasOrLasers = cameras;
		button.unlockSpeed = new float[] { 0.1f, 0.2f, 0.3f, 0.5f };
		button.ChargingBar = Make (name + "Bar", made.transform);
		button.ChargingBar.AddComponent<Image> ();
		button.Message = message;
		button.MenuManagerObject = manager;
		return button;
	}
}
