/*
 * Drives one row of a shop of leveled upgrades. Its level comes from MenuManager.Upgrades[Index],
 * Value[level] is shown after the valueType prefix, and Cost[level] is the price. UpgradeClick
 * spends MenuScript.coins, raises the stored level, saves, locks the button at MaxLevel and
 * reveals the next row by name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScript : MonoBehaviour
{
    public int Index;

    /// <summary>
    /// Read at index level up to MaxLevel, so it needs MaxLevel + 1 entries.
    /// </summary>
    public float[] Value;

    /// <summary>
    /// Update reads Cost[level] every frame even at MaxLevel, so it needs MaxLevel + 1 entries too.
    /// </summary>
    public int[] Cost;

    public GameObject MenuManagerObject;

    MenuManager MenuScript;

    public int level;

    public int MaxLevel;

    public string valueType;

    public GameObject MessageWindow;

    public Text LevelText;
    public Text ValueText;
    public Text CostText;
    public Text ButtonText;
    public Button UpButton;

    void Start()
    {
        MenuScript = MenuManagerObject.GetComponent<MenuManager>();
        level = MenuScript.Upgrades[Index];
        LevelText.text = "Level : "+level;
        ValueText.text = valueType+ Value[level];
        if (level < MaxLevel)
        {
            // Price less 13% per Multipliers[5], truncated: Cost 200 with Multipliers[5] 2 gives
            // 200 - 52 = 148.
            CostText.text = "" + (int)(Cost[level] - 0.13f*Cost[level]*MenuScript.Multipliers[5]);
            // A row after the first stays hidden until the row before it has a level.
            if (Index > 0)
            {
                if (MenuScript.Upgrades[Index - 1] == 0)
                {
                    gameObject.SetActive(false);
                }
            }
        }
        if(level==MaxLevel) {
            ButtonText.text = "Max";
            UpButton.interactable = false;
            LevelText.text = "Level : " + MaxLevel;
        }
    }

    void Update()
    {
        CostText.text = "" + (int)(Cost[level] - 0.13f * Cost[level] * MenuScript.Multipliers[5]);
    }

    public void UpgradeClick() {
        if (MenuScript.coins >= (int)(Cost[level] - 0.13f*Cost[level]*MenuScript.Multipliers[5]))
        {
            transform.parent.GetComponent<AudioSource>().Play();
            MenuScript.coins -= (int)(Cost[level] - 0.13f * Cost[level] * MenuScript.Multipliers[5]);
            MenuScript.Upgrades[Index] += 1;
            level = MenuScript.Upgrades[Index];
            MenuScript.SaveData();
            LevelText.text = "Level : " + level;
            ValueText.text = valueType + Value[level];

            CostText.text = "" + (int)(Cost[level] - 0.13f * Cost[level] * MenuScript.Multipliers[5]);
            // The button locks at MaxLevel, as in Start.
            if (level == MaxLevel)
            {
                ButtonText.text = "Max";
                UpButton.interactable = false;
            }

            // With Index 2 this shows the row named Mejora (3); rows with Index 6 or more reveal
            // none.
            if (Index < 6)
            {
                if (transform.parent.FindChild("Mejora (" + (Index + 1) + ")").gameObject != null)
                {
                    transform.parent.FindChild("Mejora (" + (Index + 1) + ")").gameObject.SetActive(true);
                }
            }
            MenuScript.SaveData();
        }
        else {
            MessageWindow.GetComponent<MessageWindowScript>().CallWindow(0);
        }
    }
}
