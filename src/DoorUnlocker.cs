/*
 * A door joining two rooms, numbered rooms.x and rooms.y. Standing in its trigger charges an
 * unlock whose speed comes from an upgrade level. When the charge is full, the door animates, its
 * wall collider is disabled, the pathfinding map is reset and the player crosses. Once unlocked,
 * entering the trigger or clicking the door switches GMScript.actualScene to the other room. While
 * the camera then moves, the player's destination is set 5 units past the door, into the new room.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorUnlocker : MonoBehaviour
{
	public bool unlocked;
	private bool unlocking;
	private float unlockProgress = 0;
	public bool 	HorizontalWallDoor;
	public float[] unlockSpeed;
	public int unlockLevel;
	public GameObject ChargingBar;
	public GameObject Wall;
	public Transform player;
	/// <summary>
	/// The two room numbers this door joins, compared against the float GMScript.actualScene.
	/// </summary>
	public Vector2 rooms;
	public bool isatdoor;

	public GameObject MenuManagerObject;
	private MenuManager MenuScript;

	public bool doortoleft;

	// Use this for initialization
	void Start ()
	{
		MenuScript = MenuManagerObject.GetComponent<MenuManager> ();


	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonDown (0) && isatdoor) {
			RaycastHit hit;
			var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			// A click counts only when the ray hits this door's own collider while the player is
			// at the door and it is unlocked.
			if (Physics.Raycast (ray, out hit) && hit.collider != null) {				
				if (hit.collider.gameObject == gameObject && isatdoor && unlocked) {
					Walk ();
				}
			}
		}		
		if (unlocking && !unlocked) {
			// Unlike CameraDesactivator, unlockLevel here is an upgrade slot; its value in
			// MenuManager.Upgrades is what indexes unlockSpeed.
			unlockProgress += unlockSpeed [MenuScript.Upgrades [unlockLevel]];
			ChargingBar.GetComponent<Image> ().fillAmount = 1 - unlockProgress;
			if (unlockProgress >= 1) {
				gameObject.GetComponent<AudioSource> ().Stop ();
				unlockProgress = 1;
				ChargingBar.GetComponent<Image> ().fillAmount = 1;
				ChargingBar.GetComponent<Image> ().color = Color.green;
				gameObject.GetComponent<Animation> ().Play ();
				Wall.GetComponent<Collider> ().enabled = false;
				Pathfinder.ResetMap ();
				Walk ();
				unlocked = true;
			}
		}
		// translateCam is true just after Walk switches rooms, so the player is sent 5 units
		// beyond the door into the room now shown. For example, a horizontal-wall door with
		// doortoleft false and actualScene equal to rooms.x targets z minus 5. doortoleft swaps
		// which side each room lies on.
		if (CameraPositionScript.translateCam && isatdoor) {
			if (HorizontalWallDoor) {
				if (!doortoleft) {
					if (GMScript.actualScene == rooms.x) {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x, 0, transform.position.z - 5f);
						Debug.Log ("move");
					} else {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x, 0, transform.position.z + 5f);
						Debug.Log ("move2");
					}
				} else {
					if (GMScript.actualScene == rooms.x) {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x, 0, transform.position.z + 5f);
						Debug.Log ("move");
					} else {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x, 0, transform.position.z - 5f);
						Debug.Log ("move2");
					}
				}
			} else {
				if (doortoleft) {
					if (GMScript.actualScene == rooms.x) {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x + 5f, 0, transform.position.z);
					} else {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x - 5f, 0, transform.position.z);
					}
				} else {
					if (GMScript.actualScene == rooms.x) {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x - 5f, 0, transform.position.z);
					} else {
						MoveOnMouseClick.destinationPosition = new Vector3 (transform.position.x + 5f, 0, transform.position.z);
					}
				}
			}
		}
	}

	private void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag ("Player")) {
			if (!unlocked) {
				unlocking = true;
				gameObject.GetComponent<AudioSource> ().Play ();
			} else if (unlocked) {
				Walk ();
			}
		}
	}

	private void OnTriggerStay (Collider other)
	{
		if (other.CompareTag ("Player")) {
			// Any other collider staying in the trigger clears isatdoor, so the flag follows
			// whichever collider was reported last.
			isatdoor = true;
		} else {
			isatdoor = false;
		}
	}

	void Walk ()
	{
		gameObject.GetComponent<AudioSource> ().Stop ();
		// Nothing happens while the camera is still moving, so a second trigger or click during
		// the transition cannot flip the room back.
		if (!CameraPositionScript.translateCam) {
			if (GMScript.actualScene == rooms.x) {
				// Toggles between the two rooms; a value matching neither room goes to rooms.x.
				GMScript.actualScene = rooms.y;
			} else {
				GMScript.actualScene = rooms.x;
			}
			
			
			CameraPositionScript.translateCam = true;
		}
	}

	private void OnTriggerExit (Collider other)
	{
		if (other.CompareTag ("Player")) {
			if (!unlocked) {
				unlocking = false;
			}
			isatdoor = false;
			gameObject.GetComponent<AudioSource> ().Stop ();
		}
	}
}
