/*
 * Shows the player manager's checkpoint index in a text label, polling it each frame and rewriting
 * the text only when it differs from last frame's value.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CheckpointUI : MonoBehaviour
{
    GameManager gm;
    public TextMeshProUGUI numberText;

    int lastCheckpoint;
    int currentCheckpoint;
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        currentCheckpoint = gm.playerManager.checkpointIndex;

        // lastCheckpoint starts at 0, so an index of 0 at startup does not write the label.
        if (currentCheckpoint != lastCheckpoint)
        {
            numberText.text = currentCheckpoint.ToString();
        }

        lastCheckpoint = currentCheckpoint;

    }
}
