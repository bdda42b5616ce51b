/*
 * While the player stands in the trigger, a charge fills each frame at a speed chosen by an
 * upgrade level. When it is full, the component turns off cameras or lasers through GMScript's
 * static flags and shows a message. Leaving the trigger pauses the charge but keeps its progress,
 * and after completion nothing restarts it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraDesactivator : MonoBehaviour
{

	public bool CamerasOrLasers;
	public bool unlocked;
	private bool unlocking;
	private float unlockProgress = 0;
	public float[] unlockSpeed;
	public int unlockLevel; 
	public GameObject ChargingBar;
	public GameObject Message;

	public GameObject MenuManagerObject;
	private MenuManager MenuScript;

	// Use this for initialization
	void Start ()
	{
		MenuScript = MenuManagerObject.GetComponent<MenuManager> ();

		// True reads upgrade slot 4 and false reads slot 6; the stored level indexes unlockSpeed
		// directly, so it must be below that array's length.
		if (CamerasOrLasers) {
			unlockLevel = MenuScript.Upgrades [4];
		} else {
			unlockLevel = MenuScript.Upgrades [6];
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (unlocking && !unlocked) {
			// Progress grows per frame, not per second: a speed of 0.01 fills after 100 frames.
			unlockProgress += unlockSpeed [unlockLevel];			
			// The bar drains as progress rises, then is reset to full and turned green on
			// completion.
			ChargingBar.GetComponent<Image> ().fillAmount = 1 - unlockProgress;
			if (unlockProgress >= 1) {
				gameObject.GetComponent<AudioSource> ().Stop ();
				unlockProgress = 1;
				ChargingBar.GetComponent<Image> ().fillAmount = 1;
				ChargingBar.GetComponent<Image> ().color = Color.green;
				unlocked = true;
				if (CamerasOrLasers) {
					GMScript.CamerasOn = false;
					StartCoroutine (Message.GetComponent<MessageScript> ().MessageCallBack ("Cameras Disabled"));
				} else {
					GMScript.LasersOn = false;
					StartCoroutine (Message.GetComponent<MessageScript> ().MessageCallBack ("Lasers Disabled"));
				}
			}
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		if (!unlocked && other.CompareTag ("Player")) {
			unlocking = true;
			gameObject.GetComponent<AudioSource> ().Play ();
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.CompareTag ("Player")) {
			if (!unlocked) {
				unlocking = false;
			}
			gameObject.GetComponent<AudioSource> ().Stop ();
		}
	}
}
