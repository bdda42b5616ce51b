using UnityEngine;

/// <summary>
/// The menu's message windows. Window 0 is "not enough gold".
/// </summary>
public class MessageWindowScript : MonoBehaviour
{
	public GameObject[] Windows;

	public void CallWindow (int n)
	{
		gameObject.SetActive (true);
		for (int i = 0; i < Windows.Length; i++) {
			Windows [i].SetActive (i == n);
		}
	}
}
