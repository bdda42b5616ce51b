/*
 * When the player enters, shows the success panel if any gold was collected, otherwise the
 * empty-exit panel.
 */
using UnityEngine;

public class ExitDoor : MonoBehaviour
{
	public GameObject SucceedGameGui;
	public GameObject EmptyExitGui;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	private void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) {
			if (GMScript.gold == 0) {
				EmptyExitGui.SetActive (true);
			} else {
				SucceedGameGui.SetActive (true);
			}
		}
	}
}
