using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
	// A click on the floor at world x, z, seen from the main camera above it.
	static void ClickAt (LevelScene level, float x, float z, int frames)
	{
		// The stub camera casts straight down from its own position plus the screen point, so
		// subtracting the camera's x and z lands the ray on world (x, z); with the camera at (20,
		// 10, 0), a click at x = -5.5 becomes screen x = -25.5.
		Vector3 camera = level.MainCamera.transform.position;
		Input.Press (new Vector3 (x - camera.x, z - camera.z, 0));
		Engine.Step (0.1f);
		// Releasing after the first frame leaves one click, not a held button, for the frames that
		// follow.
		Input.held = false;
		Engine.Steps (frames, 0.1f);
	}

	static void Place (LevelScene level, Vector3 at)
	{
		// Both the position and the static destination are set to the same point, so the player is
		// left with no distance still to walk.
		level.Player.position = at;
		MoveOnMouseClick.destinationPosition = at;
	}

	[Fact]
	public void ALevelStartsAfreshWithItsCapsAndRunsTheAlarm ()
	{
		GMScript.gold = 5;
		GMScript.actualScene = 1;
		GMScript.CamerasOn = false;
		GMScript.alarmActive = true;
		JailedScript.jailed = true;
		LevelScene level = Saved.Level ();
		Assert.Equal (0, GMScript.gold);
		Assert.Equal (0, GMScript.actualScene);
		Assert.True (GMScript.CamerasOn);
		Assert.False (GMScript.alarmActive);
		Assert.False (JailedScript.jailed);
		Assert.Equal (40, GMScript.maxExpInScene);
		// The level build has reset the values set above, so gold shows 0 of the 250 cap.
		Assert.Equal ("0/250g", level.GM.GoldText.text);

		GMScript.gold = 12.6f;
		Engine.Step (0.1f);
		// 12.6 is shown rounded to the nearest whole gold, 13.
		Assert.Equal ("13/250g", level.GM.GoldText.text);

		level.GM.alarmTime = 1;
		GMScript.alarmActive = true;
		Engine.Step (0.1f);
		Assert.Equal (" 1", level.AlarmText.text);
		Assert.True (level.AlarmText.GetComponent<Animation> ().isPlaying);
		Assert.False (level.AlarmEffect.activeSelf);
		// Ten more frames are one second, enough for alarmTime 1 to run out.
		Engine.Steps (10, 0.1f);
		Assert.Equal ("Alarm ON!", level.AlarmText.text);
		Assert.True (GMScript.AlarmOn);
		Assert.True (level.AlarmEffect.activeSelf);
		Assert.False (level.AlarmText.GetComponent<Animation> ().isPlaying);
	}

	[Fact]
	public void StandingAtADoorOpensItAndTakesThePlayerThrough ()
	{
		LevelScene level = Saved.Level ();
		Image bar = level.Door.ChargingBar.GetComponent<Image> ();
		// While the door is shut the next room is out of reach.
		ClickAt (level, 15.5f, 0.5f, 10);
		Assert.Equal (new Vector3 (-5.5f, 0, 0.5f), level.Player.position);
		// Thirty frames are three seconds: enough to walk there and fill the bar past half but not
		// to finish it.
		ClickAt (level, 8.5f, 0.5f, 30);
		Assert.InRange (bar.fillAmount, 0.5f, 0.99f);

		// Leaving early pauses the unlocking.
		ClickAt (level, -5.5f, 0.5f, 5);
		float paused = bar.fillAmount;
		Engine.Steps (10, 0.1f);
		Assert.Equal (paused, bar.fillAmount);
		Assert.False (level.Door.unlocked);

		ClickAt (level, 8.5f, 0.5f, 80);
		Assert.True (level.Door.unlocked);
		Assert.False (level.Door.Wall.GetComponent<Collider> ().enabled);
		Assert.Equal (Color.green, bar.color);
		Assert.Equal (1, GMScript.actualScene);
		// The next room's camera sits 20 units further along x.
		Assert.Equal (new Vector3 (20, 10, 0), level.MainCamera.transform.position);
		Assert.Equal (new Vector3 (15.5f, 0, 0), level.Player.position);

		// An open door is crossed back on entry.
		ClickAt (level, -5.5f, 0.5f, 40);
		Assert.Equal (0, GMScript.actualScene);
		Assert.Equal (new Vector3 (0, 10, 0), level.MainCamera.transform.position);
		Assert.Equal (new Vector3 (5.5f, 0, 0), level.Player.position);
	}

	[Fact]
	public void StandingOnASwitchTurnsTheLasersOrCamerasOff ()
	{
		LevelScene level = Saved.Level (("Upgrades4", 3));
		ClickAt (level, -5.5f, 5.5f, 24);
		Assert.False (GMScript.LasersOn);
		Assert.True (GMScript.CamerasOn);
		Assert.True (level.Message.activeSelf);
		Assert.Equal ("Lasers Disabled", level.Message.GetComponent<Text> ().text);

		// Upgrade slot 4 at level 3 fills the camera switch in two frames.
		Place (level, level.CameraSwitch.transform.position);
		Engine.Steps (2, 0.1f);
		Assert.False (GMScript.CamerasOn);
		Assert.Equal ("Cameras Disabled", level.Message.GetComponent<Text> ().text);
	}

	[Fact]
	public void TheExitShowsTheScreenForWhatWasStolen ()
	{
		LevelScene level = Saved.Level ();
		Place (level, level.Exit.transform.position);
		Engine.Step (0.1f);
		Assert.True (level.Exit.EmptyExitGui.activeSelf);
		Assert.False (level.Exit.SucceedGameGui.activeSelf);

		level = Saved.Level ();
		GMScript.gold = 10;
		Place (level, level.Exit.transform.position);
		Engine.Step (0.1f);
		Assert.True (level.Exit.SucceedGameGui.activeSelf);
		Assert.False (level.Exit.EmptyExitGui.activeSelf);
	}
}
