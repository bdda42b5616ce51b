/*
 * Builds a leaderboard from preset names and scores, scaled by the player's league, with the
 * player's all-time coin total inserted and marked as "You". A deadline stored in MenuManager
 * (leaderTime, with First) runs while the player is first on the board. When the deadline passes,
 * the league rises by one and the data is saved. Start checks the deadline once, and Regenerate,
 * invoked every second, checks it again while the panel is open.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class PlayerList : MonoBehaviour
{


	public Image TitleImage;
	public Image Title2Image;
	public Image TotalGImage;
	public Text BronzeText;
	public GameObject Template;
	public string[] PlayerName;
	public int[] Score;
	public Text TotalGtext;
	public Text TimerText;

	public GameObject MenuManagerObject;
	private MenuManager MenuScript;



	public static bool First;
	public  float SecondsLeft;
	public int nextLife;
	public int leaderTime = 1800;
	

	// Use this for initialization
	void Start ()
	{
		MenuScript = MenuManagerObject.GetComponent<MenuManager> ();

		First = MenuScript.First;
		nextLife = MenuScript.leaderTime;
		
		if (UnixTimestamp () >= nextLife && First) {
			MenuScript.LeagueInt += 1;
			MenuScript.First = false;
			First = false;

			MenuScript.SaveData ();
		} 

		TotalGtext.text = "" + MenuScript.totalEverCoins;
		InvokeRepeating ("Regenerate", 0.0f, 1.0f);
		Array.Sort (Score);
		Array.Reverse (Score);

		// League 0 keeps the base scores; leagues 1, 2 and 3 multiply each one by 15, 52 and 102
		// and recolor the titles. For example, a base of 1000 in league 2 becomes 52000.
		for (int n = 0; n < Score.Length; n++) {
			if (MenuScript.LeagueInt == 1) {
				//silver league
				Score [n] = Score [n] * 15;
				BronzeText.text = "Silver";
				TitleImage.color = Color.white;
				Title2Image.color = Color.white;
				TotalGImage.color = Color.white;
			}
			if (MenuScript.LeagueInt == 2) {
				//gold league
				Score [n] = Score [n] * 52;
				BronzeText.text = "Gold";
				TitleImage.color = Color.yellow;
				Title2Image.color = Color.yellow;
				TotalGImage.color = Color.yellow;
			}
			if (MenuScript.LeagueInt == 3) {
				//diamond league
				Score [n] = Score [n] * 102;
				BronzeText.text = "Diamond";
				TitleImage.color = Color.cyan;
				Title2Image.color = Color.cyan;
				TotalGImage.color = Color.cyan;
			}

		}
		// After the descending sort, index 0 holds the highest preset score; it is replaced by the
		// player's total and the array is sorted again to rank the player.
		Score [0] = MenuScript.totalEverCoins;

		Array.Sort (Score);
		Array.Reverse (Score);

		for (int i = 0; i < Score.Length; i++) {
			GameObject NewPlayer = Instantiate (Template) as GameObject;
			NewPlayer.transform.SetParent (gameObject.transform);
			// PlayerName is indexed in the same order as the sorted Score, so names keep their
			// rows while scores move, and PlayerName must be at least as long as Score.
			NewPlayer.transform.FindChild ("NameText").GetComponent<Text> ().text = "" + PlayerName [i];
			NewPlayer.transform.FindChild ("Position").GetComponent<Text> ().text = "" + (i + 1);
			NewPlayer.transform.FindChild ("GoldAmount").GetComponent<Text> ().text = "" + Score [i];

			if (MenuScript.LeagueInt == 1) {
				NewPlayer.GetComponent<Image> ().color = Color.white;
			}
			if (MenuScript.LeagueInt == 2) {
				NewPlayer.GetComponent<Image> ().color = Color.yellow;
			}
			// The row is chosen by matching its displayed amount to the player's total, so a
			// preset score with the same value is marked too.
			if ((NewPlayer.transform.FindChild ("GoldAmount").GetComponent<Text> ().text) == ("" + MenuScript.totalEverCoins)) { 
				NewPlayer.transform.FindChild ("NameText").GetComponent<Text> ().text = "You";
				NewPlayer.GetComponent<Image> ().color = Color.green;



			}		
		}

		// Topping the board starts the countdown, or keeps one already running.
		if (Score [0] == MenuScript.totalEverCoins) {
			SubtractLife ();
		}
	}
	void Update(){
		if(First)
		{
			SecondsLeft = SecondsRemaining ();

			// For example, 125 seconds left shows "02m 05s".
			float minutes = Mathf.Floor(SecondsLeft / 60);
			float seconds = Mathf.Floor(SecondsLeft % 60);
			TimerText.text = "" + minutes.ToString("00") + "m " + seconds.ToString("00") + "s";
		}
		// Holding X clears the saved deadline and resets the league to 0.
		if (Input.GetKey ("x")) {
			MenuScript.leaderTime = 0;
			MenuScript.LeagueInt = 0;
			MenuScript.SaveData ();
		}
	}
	int UnixTimestamp()
	{
		TimeSpan span = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1, 0, 0, 0));
		return (int)Math.Truncate(span.TotalSeconds);
	}
	int SecondsRemaining(){
		
		// Never negative, so the timer stops at 00m 00s.
		return Mathf.Max(0, nextLife - UnixTimestamp());
		
	}
	void Regenerate(){
		int timestamp = UnixTimestamp();
		// On expiry, First is cleared, so this fires only once per countdown.
		if (First && timestamp >= nextLife) {
			nextLife = nextLife + leaderTime;
			MenuScript.LeagueInt += 1;
			MenuScript.First = false;
			First = false;
			MenuScript.SaveData ();

		}
	
	}
	public void SubtractLife(){
		
		if (!First) {
			// A new deadline, leaderTime seconds from now, is set only when no countdown is
			// running; otherwise the existing nextLife is saved again.
			nextLife = UnixTimestamp () + leaderTime;
			
		}
		MenuScript.leaderTime = nextLife;
		First = true;
		MenuScript.First = First;
		MenuScript.SaveData ();
	}
}
