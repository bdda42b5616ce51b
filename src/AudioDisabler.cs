using UnityEngine;

/// <summary>
/// On the main camera. Applies MenuManager.AudioBools, true meaning off: [0] mutes the music on
/// this object, [1] the other sounds.
/// </summary>
public class AudioDisabler : MonoBehaviour
{
	public GameObject MenuManagerObject;
	public AudioSource[] Sounds;

	void Start ()
	{
		CheckAgain ();
	}

	public void CheckAgain ()
	{
		bool[] AudioBools = MenuManagerObject.GetComponent<MenuManager> ().AudioBools;
		GetComponent<AudioSource> ().mute = AudioBools [0];
		foreach (AudioSource sound in Sounds) {
			sound.mute = AudioBools [1];
		}
	}
}
