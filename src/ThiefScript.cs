/*
 * Runs one robbery slot whose countdown keeps going while the app is closed, because it compares
 * Unix-second timestamps rather than frame time. Start loads done, nextLife and totalUpgrades for
 * thiefIndex from MenuManager's arrays and polls Regenerate every second. Regenerate or
 * ProgressDone marks the thief done once nextLife has passed. Update then adds finalReward once to
 * GoldCollector.coinsToCollect and draws the bar. SubtractLife restarts the timer after collection
 * or a first purchase. UpgradeClick spends MenuScript.coins to buy or train the thief, writes the
 * count back and saves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ThiefScript : MonoBehaviour
{
    public int thiefIndex;

    public string ThiefName;

    /// <summary>
    /// Length of one robbery in seconds; it is both the countdown length and the step that
    /// Regenerate adds to nextLife.
    /// </summary>
    public int StealTime;

    public int InitialReward;

    /// <summary>
    /// Divisor in the reward, so the base reward is InitialReward * totalUpgrades / RewardModifier.
    /// </summary>
    public float RewardModifier;

    public int UpgradeCost;

    /// <summary>
    /// Divisor in the price, used the same way as RewardModifier.
    /// </summary>
    public float UpgradeModifier;

    /// <summary>
    /// Seconds left on the countdown, refreshed from nextLife by Update each frame while the thief
    /// is not done.
    /// </summary>
    public float timeRemaining;

    public int totalUpgrades;


    public int coins;

    /// <summary>
    /// True from the end of a robbery until SubtractLife restarts it; mirrored in
    /// MenuScript.DoneThiefs.
    /// </summary>
    public bool done;

    /// <summary>
    /// Unix time in seconds at which the current robbery ends; mirrored in
    /// MenuScript.ThiefDoneTime.
    /// </summary>
    public int nextLife;

    public int finalReward;

    public GameObject MenuManagerObject;

    MenuManager MenuScript;

    public GameObject MessageWindow;

    public Text ThiefNameText;
    public Text ThiefSecondsTime;
    public Image progressbar;
    public Text Seconds;
    public Button UpgradeButton;
    public Text GoldEarnText;
    public Text CostText;

    /// <summary>
    /// Set once finalReward has been queued for the current done period, so Update adds it only
    /// once; SubtractLife clears it.
    /// </summary>
    bool added;
    public static bool iscollecting;

    void Start()
    {
        MenuScript = MenuManagerObject.GetComponent<MenuManager>();
        done = MenuScript.DoneThiefs[thiefIndex];
        nextLife = MenuScript.ThiefDoneTime[thiefIndex];
        InvokeRepeating("Regenerate", 1f, 1f);

        totalUpgrades = MenuScript.ThiefUpgrades[thiefIndex];
        // StealTime / 60 is integer division, so Floor has nothing left to round: 150 gives 2 and
        // 30, shown as 02m 30s.
        float minutes = Mathf.Floor(StealTime / 60);
        float seconds = Mathf.Floor(StealTime % 60);
        ThiefSecondsTime.text = "Time : "+ minutes.ToString("00") + "m " + seconds.ToString("00") + "s";

        // With no upgrades the thief is unbought: the button says Buy and the countdown reads
        // 00:00.
        if (totalUpgrades == 0)
        {
            UpgradeButton.GetComponentInChildren<Text>().text = "Buy";
            timeRemaining = StealTime;
            // With totalUpgrades 0 the discount term is zero, so the Buy price is UpgradeCost /
            // UpgradeModifier truncated; 100 and 2 give 50.
            CostText.text = "" + (int)(UpgradeCost * (1 / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier))));

            // With totalUpgrades 0 the base, and so finalReward, is 0.
            finalReward = (int)(InitialReward * (totalUpgrades / RewardModifier) + 0.1f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[1] + 0.2f * (InitialReward * (totalUpgrades / RewardModifier))*MenuScript.Multipliers[0]);
            GoldEarnText.text = "Gold/Robbery: " + finalReward;
            ThiefNameText.text = ThiefName + " (" + totalUpgrades + ")";
            progressbar.fillAmount = 0;
            Seconds.text = " 00:00";
        }
        else
        {
            timeRemaining = MenuScript.ThiefDoneTime[thiefIndex];
            CostText.text = "" + (int)(UpgradeCost * (totalUpgrades / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier))));

            finalReward = (int)(InitialReward * (totalUpgrades / RewardModifier) + 0.1f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[1] + 0.2f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[0]);
            GoldEarnText.text = "Gold/Robbery: " + finalReward;
            ThiefNameText.text = ThiefName + " (" + totalUpgrades + ")";
            progressbar.fillAmount = 0;
            UpgradeButton.GetComponentInChildren<Text>().text = "Train";
        }

        // A thief after the first stays hidden until the one before it has been bought;
        // UpgradeClick shows it by name on purchase.
        if (thiefIndex > 0) { 
            if (MenuScript.ThiefUpgrades[thiefIndex - 1] == 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
    void Update()
    {
        if (totalUpgrades != 0)
        {
            // Base b = InitialReward * totalUpgrades / RewardModifier, then b +
            // 0.1*b*Multipliers[1] + 0.2*b*Multipliers[0], truncated. InitialReward 10, 2
            // upgrades, RewardModifier 1, Multipliers[1] 1 and Multipliers[0] 0 give 20 + 2 = 22.
            finalReward = (int)(InitialReward * (totalUpgrades / RewardModifier) + 0.1f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[1] + 0.2f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[0]);
            GoldEarnText.text = "Gold/Robbery: " + finalReward;

            // Price c = UpgradeCost * totalUpgrades / UpgradeModifier, less a truncated 15% of c
            // per Multipliers[3]. UpgradeCost 100, 3 upgrades, UpgradeModifier 2 and
            // Multipliers[3] 2 give 150 - 45 = 105.
            CostText.text = "" + (int)(UpgradeCost * (totalUpgrades / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier))));
        }

        // iscollecting is static and shared by all thieves. The first done thief to see it
        // restarts every thief whose gold was collected, then clears the flag.
        if (iscollecting && done)
        {
            Debug.Log("substract");
            // FindObjectsOfType returns only active objects, so hidden thieves are left as they
            // are.
            foreach (ThiefScript thief in FindObjectsOfType<ThiefScript>())
                if (thief.done && thief.added)
                    thief.SubtractLife();
            iscollecting = false;
        }
        // The amount is fixed when the thief becomes done; training while still done does not
        // change what was already queued.
        if (!added && done)
        {
            finalReward = (int)(InitialReward * (totalUpgrades / RewardModifier) + 0.1f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[1] + 0.2f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[0]);
            GoldCollector.coinsToCollect += finalReward;
            added = true;
        }

        if (totalUpgrades > 0)
        {
            if (!done)
            {
                progressbar.color = Color.white;
                // The fill uses last frame's timeRemaining, before it is refreshed below: 30 s
                // left of 120 fills 0.75.
                progressbar.fillAmount = 1 - timeRemaining / StealTime;
                timeRemaining = SecondsRemaining();
                if (timeRemaining > 0)
                {
                    float minutes = Mathf.Floor(timeRemaining / 60);
                    float seconds = Mathf.Floor(timeRemaining % 60);
                    Seconds.text = " " + minutes.ToString("00") + ":" + seconds.ToString("00");
                }
                else
                {
                    // Reaching zero here can mark the thief done before Regenerate's next tick;
                    // Regenerate then skips it, so nextLife is not advanced.
                    ProgressDone();
                }
            }
            else
            {
                progressbar.color = Color.green;
                progressbar.fillAmount = 1;
                Seconds.text = "Done";
            }
        }
    }

    void ProgressDone()
    {
        AddLife();

    }

    public void UpgradeClick()
    {
        if (totalUpgrades != 0)
        {
            // This is the same price formula as in Update, using the count from before the
            // increment.
            if (MenuScript.coins >= (int)(UpgradeCost * (totalUpgrades / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier)))))
            {
                MenuScript.coins -= (int)(UpgradeCost * (totalUpgrades / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier))));
                totalUpgrades += 1;
                ThiefNameText.text = ThiefName + " (" + totalUpgrades + ")";
                transform.parent.GetComponent<AudioSource>().Play();
                CostText.text = "" + (int)(UpgradeCost * (totalUpgrades / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier))));

                finalReward = (int)(InitialReward * (totalUpgrades / RewardModifier) + 0.1f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[1] + 0.2f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[0]);
                GoldEarnText.text = "Gold/Robbery: " + finalReward;
                // The count is written back before SaveData so the save includes it.
                MenuScript.ThiefUpgrades[thiefIndex] = totalUpgrades;
                MenuScript.SaveData();
            }
            else
            {
                MessageWindow.GetComponent<MessageWindowScript>().CallWindow(0);
            }
        }
        else
        {
            if (MenuScript.coins >= (int)(UpgradeCost * (1 / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier)))))
            {
                progressbar.fillAmount = 0;
                MenuScript.coins -= (int)(UpgradeCost * (1 / UpgradeModifier) - (int)(0.15f * MenuScript.Multipliers[3] * (UpgradeCost * (totalUpgrades / UpgradeModifier))));
                totalUpgrades = 1;
                transform.parent.GetComponent<AudioSource>().Play();
                UpgradeButton.GetComponentInChildren<Text>().text = "Train";
                ThiefNameText.text = ThiefName + " (" + 1 + ")";
                CostText.text = "" + (int)(UpgradeCost * (1 / UpgradeModifier) - (int)(0.15f*MenuScript.Multipliers[3]*(UpgradeCost*(totalUpgrades/UpgradeModifier))));

                finalReward = (int)(InitialReward * (totalUpgrades / RewardModifier) + 0.1f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[1] + 0.2f * (InitialReward * (totalUpgrades / RewardModifier)) * MenuScript.Multipliers[0]);
                GoldEarnText.text = "Gold/Robbery: " + finalReward;
                MenuScript.ThiefUpgrades[thiefIndex] = totalUpgrades;
                MenuScript.SaveData();
                // Starts the first robbery. SubtractLife clears done and stores nextLife and done
                // in MenuScript, but it sets nextLife to now + StealTime only when the thief was
                // done.
                SubtractLife();
                // The next thief is found by name. With thiefIndex 0 this looks up "Ladron (2)";
                // the last thief has none.
                Transform nextThief = transform.parent.FindChild("Ladron ("+(thiefIndex+2)+")");
                if (nextThief != null)
                    nextThief.gameObject.SetActive(true);
                

            }
            else
            {
                MessageWindow.GetComponent<MessageWindowScript>().CallWindow(0);
            }
        }
    }

    int UnixTimestamp()
    {
        // Whole seconds since the Unix epoch, truncated and cast to int.
        return (int)Math.Truncate(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
    }

    int SecondsRemaining()
    {
        // Clamped at 0 so that a past nextLife reads as no time left rather than a negative count.
        return Mathf.Max(0, nextLife - UnixTimestamp());
    }


    void Regenerate()
    {
        int now = UnixTimestamp();
        if (!done && now >= nextLife)
        {
            AddLife();
            // Added to the old deadline, not to now. Since done then blocks further steps, a long
            // absence advances nextLife by one StealTime only, and SubtractLife later restarts it
            // from the current time.
            nextLife += StealTime;
            MenuScript.ThiefDoneTime[thiefIndex] = nextLife;
        }
    }
    void AddLife()
    {
        // Guarded so both ProgressDone and Regenerate can call it without repeating the write.
        if (!done)
        {
            done = true;
            MenuScript.DoneThiefs[thiefIndex] = true;
        }
    }

    public void SubtractLife()
    {
        // Only a finished robbery restarts from now; otherwise the existing nextLife is kept and
        // just persisted.
        if (done)
        {
            nextLife = UnixTimestamp() + StealTime;
            added = false;
        }
        MenuScript.ThiefDoneTime[thiefIndex] = nextLife;
        done = false;
        MenuScript.DoneThiefs[thiefIndex] = false;
    }
}
