using UnityEngine;

/// <summary>
/// Holds the gold of finished robberies until the player collects it. Collecting also lets a done
/// thief start its next robbery.
/// </summary>
public class GoldCollector : MonoBehaviour
{
	public static int coinsToCollect;

	public GameObject MenuManagerObject;

	public void CollectClick ()
	{
		// Nothing waiting: no thief is done, so no robbery is restarted either.
		if (coinsToCollect <= 0) {
			return;
		}
		MenuManager MenuScript = MenuManagerObject.GetComponent<MenuManager> ();
		MenuScript.coins += coinsToCollect;
		MenuScript.totalEverCoins += coinsToCollect;
		coinsToCollect = 0;
		MenuScript.SaveData ();
		ThiefScript.iscollecting = true;
	}
}
