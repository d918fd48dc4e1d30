/*
 * Passes achievement names given as strings on to the achievement manager, and also forwards save
 * deletion.
 */
using UnityEngine;

public class PlaymakerAchievementTrigger : MonoBehaviour
{
    GameManager gm;

    void Start()
    {
        gm = GameManager.Instance;
    }

    public void UnlockAchievement(string name) {
        // These two names also set a flag on the manager before every name, including these two,
        // is passed to UnlockAchievement.
        if (name == "KnightsRest") {
            gm.achievementManager.knightsRest = true;
        }

        if (name == "UsedCustomMIDI") {
            gm.achievementManager.usedCustomMIDI = true;
        }
        gm.achievementManager.UnlockAchievement(name);
    }

    public void DeleteData() {
        gm.achievementManager.DeleteSave();
    }
}
