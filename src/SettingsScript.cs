/*
 * Shows and toggles two audio flags kept in MenuManager.AudioBools: index 0 drives the music
 * button and index 1 the sounds button. Start copies each flag into its button's sprite. Each
 * click flips its flag, redraws the sprite, saves through MenuScript.SaveData and then asks the
 * main camera's AudioDisabler to CheckAgain.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScript : MonoBehaviour {

    public Button MusicButton;
    public Button SoundsButton;

    public Sprite Active;
    public Sprite Inactive;

    public GameObject MenuManagerObject;

    /// <summary>
    /// Set in Start, so the click handlers rely on Start having run first.
    /// </summary>
    MenuManager MenuScript;

    void Start()
    {
        MenuScript = MenuManagerObject.GetComponent<MenuManager>();
        // A false flag shows the Active sprite and a true flag shows Inactive.
        if (!MenuScript.AudioBools[0]) {
            MusicButton.image.sprite = Active;
        }
        else
        {
            MusicButton.image.sprite = Inactive;
        }
        if (!MenuScript.AudioBools[1])
        {
            SoundsButton.image.sprite = Active;
        }
        else
        {
            SoundsButton.image.sprite = Inactive;
        }
    }

    public void MusicClick()
    {
        if (!MenuScript.AudioBools[0])
        {
            // The flag is flipped in MenuManager's own array, so every other reader of AudioBools
            // sees the new value at once.
            MenuScript.AudioBools[0] = true;
        }
        else
        {
            MenuScript.AudioBools[0] = false;
        }

        if (!MenuScript.AudioBools[0])
        {
            MusicButton.image.sprite = Active;
        }
        else
        {
            MusicButton.image.sprite = Inactive;
        }

        MenuScript.SaveData();
        Camera.main.GetComponent<AudioDisabler>().CheckAgain();
    }

    public void SoundsClick()
    {
        if (!MenuScript.AudioBools[1])
        {
            MenuScript.AudioBools[1] = true;
        }
        else
        {
            MenuScript.AudioBools[1] = false;
        }

        if (!MenuScript.AudioBools[1])
        {
            SoundsButton.image.sprite = Active;
        }
        else
        {
            SoundsButton.image.sprite = Inactive;
        }

        MenuScript.SaveData();
        Camera.main.GetComponent<AudioDisabler>().CheckAgain();
    }
}
