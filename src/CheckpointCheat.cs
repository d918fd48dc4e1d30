/*
 * Debug cheat, active only when cheatOn is set, that moves the player's checkpoint through the
 * assigned array on each press of the 0 key. Start hands the same array to the player manager.
 * Each press also stores the index on the game manager and plays a sound.
 */
using UnityEngine;

public class CheckpointCheat : MonoBehaviour
{
    public bool cheatOn;
    public CheckPointScript[] checkpoints;
    public int index=0;
    GameManager gm;

    public AudioClip clip;
    public float volume = 0.1f;
    public float pitch = 1f;

    void Start()
    {
        gm = GameManager.Instance;
        gm.playerManager.checkpointList = checkpoints;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("0") && cheatOn)
        {
            // With three checkpoints, presses set checkpoints 0, 1 and 2 and leave index at 1, 2
            // and 3. The fourth press finds 3 not below Length, resets index to 0 and sets
            // checkpoint 0. currentArea receives the index after this step.
            if (index < checkpoints.Length)
            {
                gm.playerManager.SetNewCheckpoint(checkpoints[index]);
                index++;
            }
            else
            {
                index = 0;
                gm.playerManager.SetNewCheckpoint(checkpoints[index]);
            }
            gm.currentArea = index;

            Debug.Log("Checkpoint " + index + " set. You Cheater.");
            
            
            gm.audioManager.PlayLocal(clip, volume, pitch, true);
        }
    }
}
