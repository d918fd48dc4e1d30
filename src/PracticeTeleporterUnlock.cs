/*
 * Shows or hides the practice teleporters and their number markers from the achievement manager's
 * checkpoint1 to checkpoint9 flags. Flag n controls index n-1 of both arrays. The check runs on
 * each global "Respawn" event and whenever the public method is called.
 */
using UnityEngine;

public class PracticeTeleporterUnlock : MonoBehaviour
{
    private GameManager gm;

    public GameObject[] teleporters;
    public GameObject[] numbers;

    /// <summary>
    /// Nothing here runs the check at startup, so the teleporters keep their scene state until
    /// Respawn fires or the method is called.
    /// </summary>
    private void OnEnable() {
        EventManager.StartListening("Respawn", CheckUnlockedTeleporters);
    }

    private void OnDisable() {
        EventManager.StopListening("Respawn", CheckUnlockedTeleporters);
    }


    /// <summary>
    /// Awake runs before OnEnable on the same object, so gm is set before any Respawn callback can
    /// arrive.
    /// </summary>
    private void Awake() {
        gm = GameManager.Instance;

        
    }

    

    public void CheckUnlockedTeleporters() {
        //Check for Unlocked Teleporters via Achievements
        if (gm.achievementManager.checkpoint1) {
            teleporters[0].SetActive(true);
            numbers[0].SetActive(true);
        }
        else {
            teleporters[0].SetActive(false);
            numbers[0].SetActive(false);
        }
        if (gm.achievementManager.checkpoint2) {
            teleporters[1].SetActive(true);
            numbers[1].SetActive(true);
        }
        else {
            teleporters[1].SetActive(false);
            numbers[1].SetActive(false);
        }
        if (gm.achievementManager.checkpoint3) {
            teleporters[2].SetActive(true);
            numbers[2].SetActive(true);
        }
        else {
            teleporters[2].SetActive(false);
            numbers[2].SetActive(false);
        }
        if (gm.achievementManager.checkpoint4) {
            teleporters[3].SetActive(true);
            numbers[3].SetActive(true);
        }
        else {
            teleporters[3].SetActive(false);
            numbers[3].SetActive(false);
        }
        if (gm.achievementManager.checkpoint5) {
            teleporters[4].SetActive(true);
            numbers[4].SetActive(true);
        }
        else {
            teleporters[4].SetActive(false);
            numbers[4].SetActive(false);
        }
        if (gm.achievementManager.checkpoint6) {
            teleporters[5].SetActive(true);
            numbers[5].SetActive(true);
        }
        else {
            teleporters[5].SetActive(false);
            numbers[5].SetActive(false);
        }
        if (gm.achievementManager.checkpoint7) {
            teleporters[6].SetActive(true);
            numbers[6].SetActive(true); 
        }
        else {
            teleporters[6].SetActive(false);
            numbers[6].SetActive(false);
        }
        if (gm.achievementManager.checkpoint8) {
            teleporters[7].SetActive(true);
            numbers[7].SetActive(true);
        }
        else {
            teleporters[7].SetActive(false);
            numbers[7].SetActive(false);
        }
        // Checkpoint 9 is the last flag checked, so array entries after index 8 are never changed.
        if (gm.achievementManager.checkpoint9) {
            teleporters[8].SetActive(true);
            numbers[8].SetActive(true);
        }
        else {
            teleporters[8].SetActive(false);
            numbers[8].SetActive(false);
        }
    }
}
