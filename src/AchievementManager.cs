/*
 * Keeps progress flags and a try counter, saves them under ES3 keys, and turns them into Steam
 * achievements. Other code or CheckDeaths (run each frame) sets the flags; SaveData writes them.
 * LoadData reads them back and replays CheckForAchievements, so a flag set while Steam was
 * unavailable is sent on the next load. DeleteSave wipes the file and reloads, which resets every
 * field to its load default.
 */
using UnityEngine;
using Steamworks;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Counts tries, not deaths: LoadData defaults it to 1, so one death makes it 2, and
    /// CheckDeaths relies on this offset.
    /// </summary>
    public int triesTotal;
    public bool gameCompletePractice;
    public bool gameCompleteNormal;
    public bool gameCompleteHard;
    public bool gameCompleteNoDeath;
    public bool speakNeko;
    public bool speakAnahel;
    public bool speakHagfish;
    public bool usedCustomMIDI;
    public bool knightsRest;
    public bool died1;
    public bool died100;
    public bool died1000;
    [Header("Checkpoints")]
    public bool checkpoint1;
    public bool checkpoint2;
    public bool checkpoint3;
    public bool checkpoint4;
    public bool checkpoint5;
    public bool checkpoint6;
    public bool checkpoint7;
    public bool checkpoint8;
    public bool checkpoint9;

    /// <summary>
    /// Asks Steam whether the achievement is already set, and sets and stores it only if not.
    /// Without Steam nothing is recorded, but the caller's flag stays true, so a later LoadData
    /// retries the unlock.
    /// </summary>
    public void UnlockAchievement(string achievementID)
    {
        if (SteamManager.Initialized)
        {
            bool isAchieved;
            SteamUserStats.GetAchievement(achievementID, out isAchieved);
            Debug.Log("Achievement " + achievementID + " unlocked: " + isAchieved);

            if (!isAchieved)
            {
                SteamUserStats.SetAchievement(achievementID);
                SteamUserStats.StoreStats();
                Debug.Log("Unlocked Achievement: " + achievementID);
            }
        }
        else
        {
            Debug.Log("No Steam Manager Found, Loser...");
        }
    }

    /// <summary>
    /// Some keys differ from field names (speakNeko is stored as "secret1"). LoadData must read the
    /// same keys, and renaming a key leaves existing saves falling back to defaults.
    /// </summary>
    public void SaveData()
    {
        Debug.Log("Saving Data.");
        ES3.Save("triesTotal", triesTotal);
        ES3.Save("gameCompletePractice", gameCompletePractice);
        ES3.Save("gameCompleteNormal", gameCompleteNormal);
        ES3.Save("gameCompleteHard", gameCompleteHard);
        ES3.Save("gameCompleteNoDeath", gameCompleteNoDeath);
        ES3.Save("secret1", speakNeko);
        ES3.Save("secret2", speakAnahel);
        ES3.Save("secret3", speakHagfish);
        ES3.Save("UsedCustomMIDI", usedCustomMIDI);
        ES3.Save("KnightsRest", knightsRest);
        ES3.Save("died1", died1);
        ES3.Save("died100", died100);
        ES3.Save("died1000", died1000);
        ES3.Save("Check1", checkpoint1);
        ES3.Save("Check2", checkpoint2);
        ES3.Save("Check3", checkpoint3);
        ES3.Save("Check4", checkpoint4);
        ES3.Save("Check5", checkpoint5);
        ES3.Save("Check6", checkpoint6);
        ES3.Save("Check7", checkpoint7);
        ES3.Save("Check8", checkpoint8);
        ES3.Save("Check9", checkpoint9);
    }

    /// <summary>
    /// Each ES3.Load returns its second argument when the key is absent, so a fresh or deleted save
    /// gives triesTotal 1 and every flag false.
    /// </summary>
    public void LoadData()
    {
        Debug.Log("Loading Data.");
        triesTotal = ES3.Load("triesTotal", 1);
        gameCompletePractice = ES3.Load("gameCompletePractice", false);
        gameCompleteNormal = ES3.Load("gameCompleteNormal", false);
        gameCompleteHard = ES3.Load("gameCompleteHard", false);
        gameCompleteNoDeath = ES3.Load("gameCompleteNoDeath", false);
        speakNeko = ES3.Load("secret1", false);
        speakAnahel = ES3.Load("secret2", false);
        speakHagfish = ES3.Load("secret3", false);
        knightsRest = ES3.Load("KnightsRest", false);
        usedCustomMIDI = ES3.Load("UsedCustomMIDI", false);
        died1 = ES3.Load("died1", false);
        died100 = ES3.Load("died100", false);
        died1000 = ES3.Load("died1000", false);
        checkpoint1 = ES3.Load("Check1", false);
        checkpoint2 = ES3.Load("Check2", false);
        checkpoint3 = ES3.Load("Check3", false);
        checkpoint4 = ES3.Load("Check4", false);
        checkpoint5 = ES3.Load("Check5", false);
        checkpoint6 = ES3.Load("Check6", false);
        checkpoint7 = ES3.Load("Check7", false);
        checkpoint8 = ES3.Load("Check8", false);
        checkpoint9 = ES3.Load("Check9", false);

        CheckForAchievements();
    }

    public void DeleteSave()
    {
        Debug.Log("Deleting Data.");
        // The save file is removed, so the following LoadData finds no keys and resets every
        // field; achievements already set on Steam stay set.
        ES3.DeleteFile();
        LoadData();
    }

    private void Update()
    {
        CheckDeaths();
    }

    private void CheckDeaths()
    {
        // Thresholds sit one above the death count because triesTotal starts at 1: 2 tries means 1
        // death, 101 means 100, and 1001 means 1000. Each flag is set before unlocking, so each
        // check fires once even though it runs every frame.
        if (triesTotal >= 2 && !died1)
        {
            died1 = true;
            UnlockAchievement("death_1");
        }

        if (triesTotal >= 101 && !died100)
        {
            died100 = true;
            UnlockAchievement("death_100");
        }

        if (triesTotal >= 1001 && !died1000)
        {
            died1000 = true;
            UnlockAchievement("death_1000");
        }
    }

    /// <summary>
    /// Only sends unlocks for flags that are already true; it never clears a flag or revokes an
    /// achievement.
    /// </summary>
    private void CheckForAchievements()
    {
        if (gameCompleteNormal)
        {
            UnlockAchievement("GameCompleteNormal");
        }
        if (gameCompleteHard)
        {
            UnlockAchievement("GameCompleteHard");
        }
        if (gameCompleteNoDeath)
        {
            UnlockAchievement("GameCompleteNoDeath");
        }
        if (speakNeko)
        {
            UnlockAchievement("SpeakNeko");
        }
        if (speakAnahel)
        {
            UnlockAchievement("SpeakAnahel");
        }
        if (speakHagfish)
        {
            UnlockAchievement("SpeakHagfish");
        }
        if (knightsRest)
        {
            UnlockAchievement("KnightsRest");
        }
        if (usedCustomMIDI)
        {
            UnlockAchievement("UsedCustomMIDI");
        }
        if (died1)
        {
            UnlockAchievement("death_1");
        }
        if (died100)
        {
            UnlockAchievement("death_100");
        }
        if (died1000)
        {
            UnlockAchievement("death_1000");
        }
    }
}
