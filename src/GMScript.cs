/*
 * Holds level-wide state in static fields that other scripts read and write, and resets it in
 * Awake. Update runs the alarm countdown and the gold display. Once alarmActive is set, alarmTime
 * counts down in seconds. When it reaches zero, the alarm switches on once, the timer text changes
 * and the alarm effect is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMScript : MonoBehaviour
{
	public int GoldInScene;
	public static float maxGoldInScene = 0;
	public static float maxExpInScene = 0;
	public int itemsInScene;
	public static int totalItems;
	public static int GC;
	public static float gold;
	public static float exp;
	public static float actualScene;
	public static bool alarmActive;
	public static bool AlarmOn;
	public static bool CamerasOn = true;
	public static bool LasersOn = true;
	public float alarmTime;
	public Text AlarmTimer;
	public Text GoldText;
	public GameObject AlarmEffect;
	private GameObject LevelData;

	void Awake ()
	{
		// Awake needs an object named "GameData(Clone)" carrying LevelData; if Find returns null,
		// the GetComponent calls below throw.
		LevelData = GameObject.Find ("GameData(Clone)");

		totalItems = itemsInScene;
		actualScene = 0;
		CamerasOn = true;
		LasersOn = true;
		AlarmOn = false;
		alarmActive = false;
		JailedScript.jailed = false;
		gold = 0;
		exp = 0;
		GC = 0;
		maxGoldInScene = LevelData.GetComponent<LevelData>().maxGold;
		maxExpInScene = LevelData.GetComponent<LevelData>().maxExp;
	}

	void Start ()
	{
		JailedScript.jailed = false;
		Pathfinder.ResetMap ();
		GoogleAnalytics.Client.SendEventHit ("Bank Robbery - Levels", "" + Application.loadedLevelName, "Level Started", 1, false);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Negative gold is clamped to zero each frame before it is shown.
		if (gold < 0) {
			gold = 0;
		}
		if (alarmActive) {
			
			
			
			if (alarmTime > 0) {
				
				alarmTime -= Time.deltaTime;
				AlarmTimer.text = " " + Mathf.RoundToInt (alarmTime);
				// The timer's sound and animation restart whenever the animation has finished, so
				// they repeat through the countdown.
				if (!AlarmTimer.gameObject.GetComponent<Animation> ().isPlaying) {
					AlarmTimer.gameObject.GetComponent<AudioSource> ().Play ();
					AlarmTimer.gameObject.GetComponent<Animation> ().Play ();
				}
			} else {
				// The AlarmOn guard makes this block run only once, and zeroing alarmTime removes
				// the last frame's overshoot.
				if (!AlarmOn) {
					AlarmOn = true;
					alarmTime = 0;
					AlarmTimer.text = "Alarm ON!";
					AlarmTimer.gameObject.GetComponent<Animation> ().Stop ();
					AlarmTimer.gameObject.GetComponent<AudioSource> ().Stop ();
					AlarmTimer.transform.localScale = new Vector3 (1, 1, 1);
					if (!AlarmEffect.activeInHierarchy) {
						AlarmEffect.SetActive (true);
					}
				}
			}
		}
		// For example, gold 12.6 with a maximum of 50 shows "13/50g".
		GoldText.text = "" + (Mathf.Round (gold)) + "/" + (Mathf.Round (maxGoldInScene)) + "g";
	}
}
