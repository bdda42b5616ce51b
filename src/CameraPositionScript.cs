/*
 * Each frame, slides the camera toward the stored position for GMScript.actualScene and publishes,
 * through the static translateCam, whether it is still moving.
 */
using UnityEngine;

public class CameraPositionScript : MonoBehaviour
{
	public int actualScene;
	public static bool translateCam;
	public Vector3[] Positions;

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
		actualScene = (int)GMScript.actualScene;
		if (transform.position != Positions [actualScene]) {
			translateCam = true;
		} else {
			translateCam = false;
		}
		if (translateCam) {
			// Moves at most 5 units per frame.
			transform.position = Vector3.MoveTowards (transform.position, Positions [actualScene], 5f);
		}
	}
}
