using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message shown in the level for showTime seconds, then hidden.
/// </summary>
public class MessageScript : MonoBehaviour
{
	public Text MessageText;
	public float showTime = 2;

	public IEnumerator MessageCallBack (string message)
	{
		MessageText.text = message;
		gameObject.SetActive (true);
		yield return new WaitForSeconds (showTime);
		gameObject.SetActive (false);
	}
}
