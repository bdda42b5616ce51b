/*
 * Steps through the tutorial dialogue lines for the stage stored in MenuManager.InGameTutorial,
 * one line per tap after a three-second countdown. Start shows the first line only when the stage
 * is 0, and Update shows the later lines while tutorialon is set. The tap after the last line
 * hides Child, advances and saves the stage, and stops input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class TutorialGuy : MonoBehaviour
{
    public GameObject MenuManagerObject;
    MenuManager MenuScript;

    public GameObject Child;
    public Text DialogText;
    public Text TimeText;

    public bool waitBeforeTap;
    public bool tutorialon;

    /// <summary>
    /// Index of the next line in the current stage's array.
    /// </summary>
    public int step;

    public string [] P0Texts;
    public string[] P1Texts;
    public string[] P2Texts;
    public string[] P3Texts;

    void Awake()
    {
        // Looked up in Awake so it is ready before any Start runs.
        MenuScript = MenuManagerObject.GetComponent<MenuManager>();
    }


    void Start()
    {
        if(MenuScript.InGameTutorial == 0)
        { 
            StartCoroutine(ChangeText());
        }
    }
    void Update()
    {
        // GetMouseButton stays true while the button is held, so holding it advances one line
        // every three seconds; waitBeforeTap blocks new coroutines during the countdown.
        if (Input.GetMouseButton(0) && !waitBeforeTap&&tutorialon)
        {
            StartCoroutine(ChangeText());
        }
    }

    public IEnumerator ChangeText()
    {
        waitBeforeTap = true;
        tutorialon = true;
        if (MenuScript.InGameTutorial == 0)
        {
            if (step == 0)
            {
                Child.SetActive(true);
            }
            if (step == P0Texts.Length)
            {
                Child.SetActive(false);
                MenuScript.InGameTutorial += 1;
                MenuScript.SaveData();
                tutorialon = false;
            }
            if (step < P0Texts.Length)
            {
                DialogText.text = "" + P0Texts[step];
                step += 1;
                TimeText.text = "3";
                // Each wait lasts one second, counting 3, 2, 1 before a tap is accepted again.
                yield return new WaitForSeconds(1F);
                TimeText.text = "2";
                yield return new WaitForSeconds(1F);
                TimeText.text = "1";
                yield return new WaitForSeconds(1F);
                TimeText.text = "Tap to continue";
                waitBeforeTap = false;
            }
                
        }

        else if (MenuScript.InGameTutorial == 1)
        {
            if (step == 0)
            {
                Child.SetActive(true);
            }
            if (step == P1Texts.Length)
            {
                Child.SetActive(false);
                MenuScript.InGameTutorial += 1;
                MenuScript.SaveData();
                tutorialon = false;
            }
            if (step < P1Texts.Length)
            {
                DialogText.text = "" + P1Texts[step];
                step += 1;
                TimeText.text = "3";
                yield return new WaitForSeconds(1F);
                TimeText.text = "2";
                yield return new WaitForSeconds(1F);
                TimeText.text = "1";
                yield return new WaitForSeconds(1F);
                TimeText.text = "Tap to continue";

                waitBeforeTap = false;
            }

        }
        else if(MenuScript.InGameTutorial == 2)
        {
            
        }
        else if (MenuScript.InGameTutorial == 3)
        {

        }
        
    }

    
}
