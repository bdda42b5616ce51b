/*
 * After a short delay, stretches this UI element downward from its anchors to a height
 * proportional to its parent's height.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AutoScaler : MonoBehaviour
{
	public float lowpoint;
	public float scalemultiplicador;

	// Use this for initialization
	IEnumerator Start ()
	{
		yield return new WaitForSeconds (.30f);

		lowpoint = transform.parent.gameObject.GetComponent<RectTransform> ().rect.height;

		gameObject.GetComponent<RectTransform> ().offsetMax = new Vector2 (0, 0);
		// The top-right corner stays on the anchors; with a parent 100 high and scalemultiplicador
		// 2, the bottom edge sits 200 below.
		gameObject.GetComponent<RectTransform> ().offsetMin = new Vector2 (0, -1 * lowpoint * scalemultiplicador);
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
