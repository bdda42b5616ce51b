/*
 * Keeps a life counter capped at maxLives that refills one life per RegenInterval seconds of
 * wall-clock time. It survives restarts through the PlayerPrefs keys lives and nextLife. Start
 * polls Regenerate every second, SubtractLife spends a life and starts the clock, and OnGUI shows
 * the countdown while lives are below the cap.
 */
using System;
using UnityEngine;

public class Timer : MonoBehaviour
{    
    public int maxLives;        
    public int lives;          
    public int nextLife;        
    /// <summary>
    /// Seconds per life; 1800 is half an hour.
    /// </summary>
    public int RegenInterval = 1800;

    /*
     * UnixTimestamp()
     * 
     * Returns the current time in Unix Epoch format.
     * 
     * The Unix Epoch format is seconds since January 1, 1970.
     * 
     * http://www.unixtimestamp.com
     */
    int UnixTimestamp()
    {
        return (int)Math.Truncate(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
    }

    /*
     * SecondsRemaining()
     * 
     * Returns the number of seconds remaining until the next life appears.
     */
    int SecondsRemaining()
    {
        return Mathf.Max(0, nextLife - UnixTimestamp());
    }

    void Start()
    {
        lives = PlayerPrefs.GetInt("lives", maxLives);
        // A missing key reads as 0, so below the cap the first tick grants a life at once.
        nextLife = PlayerPrefs.GetInt("nextLife", 0);
        InvokeRepeating("Regenerate", 1f, 1f);
    }

    void Regenerate()
    {
        int now = UnixTimestamp();
        // Each tick adds at most one life, so several missed intervals are made up one second
        // apart.
        if (lives < maxLives && now >= nextLife)
        {
            AddLife();
            nextLife += RegenInterval;
            PlayerPrefs.SetInt("nextLife", nextLife);
        }
    }

    void AddLife()
    {
        if (lives < maxLives)
        {
            lives++;
            PlayerPrefs.SetInt("lives", lives);
        }
    }

    bool SubtractLife()
    {
        if (lives <= 0)
        {
            return false;
        }
        // The clock starts only when a life is taken from a full count; below the cap the running
        // countdown is kept.
        if (lives == maxLives)
        {
            nextLife = UnixTimestamp() + RegenInterval;
        }
        PlayerPrefs.SetInt("nextLife", nextLife);
        lives--;
        PlayerPrefs.SetInt("lives", lives);
        return true;
    }

    void OnGUI()
    {
        if (lives < maxLives)
        {
            int seconds = SecondsRemaining();
            // seconds / 60 is integer division, so 125 seconds shows as 02:05.
            string minutes = Mathf.Floor(seconds / 60).ToString("00");
            string remainderSeconds = (seconds % 60).ToString("00");
            GUI.Label(new Rect(100, 40, 400, 40), "To Next: " + minutes + ":" + remainderSeconds);
        }
    }
}
