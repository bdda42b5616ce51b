using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the player. A click on anything in the level sets destinationPosition (so do the doors), and
/// each frame the player walks toward it along Pathfinder's path.
/// </summary>
public class MoveOnMouseClick : MonoBehaviour
{
	public static Vector3 destinationPosition;
	public float speed = 5;

	void Start ()
	{
		destinationPosition = transform.position;
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown (0)) {
			RaycastHit hit;
			if (Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit)) {
				destinationPosition = new Vector3 (hit.point.x, transform.position.y, hit.point.z);
			}
		}
		if (transform.position == destinationPosition) {
			return;
		}
		List<Vector3> path = Pathfinder.FindPath (transform.position, destinationPosition);
		if (path == null) {
			return;
		}
		// Through the centre of the next cell; in the last cell, straight to the destination.
		Vector3 target = path.Count > 1 ? path [1] : destinationPosition;
		target.y = transform.position.y;
		transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
	}
}
