/*
 * Locks a stage or level button until MenuManager.exp reaches unlockExp and shows the required
 * amount meanwhile. The check runs only in Start, so newly gained exp has no effect until Start
 * runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockStageScript : MonoBehaviour {

    public GameObject MenuManagerObject;

    MenuManager MenuScript;

    public GameObject ReqExpText;
    public int unlockExp;

    public GameObject LockImage;
    public bool stageorlevel;

    public Sprite Unlocked;

	// Use this for initialization
	void Start () {
	    MenuScript = MenuManagerObject.GetComponent<MenuManager>();
        ReqExpText.gameObject.GetComponent<Text>().text = "" + unlockExp;

        // True swaps this button's sprite and makes it clickable; false only hides LockImage.
        if (stageorlevel) { 
            if (MenuScript.exp >= unlockExp)
            {
                gameObject.GetComponent<Image>().sprite = Unlocked;
                ReqExpText.SetActive(false);
                gameObject.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            if (MenuScript.exp >= unlockExp)
            {
                LockImage.SetActive(false);
                ReqExpText.SetActive(false);
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
