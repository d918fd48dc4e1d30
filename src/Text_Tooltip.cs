/*
 * Shows a tooltip while an object tagged Player is inside this trigger and plays the optional clip
 * on both entry and exit. On entry it also unlocks the named achievement when the name is not
 * empty.
 */
using UnityEngine;

public class Text_Tooltip : MonoBehaviour
{
    [TextArea(5, 40)]
    public string tooltipText;

    GameManager gm;
    public AudioClip clip;
    public float volume;
    public float pitch;
    public string achievementName;

    private void Start()
    {
        gm = GameManager.Instance;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            gm.uiManager.OpenToolTip(tooltipText);
            if (clip)
            {
                gm.audioManager.PlayLocal(clip, volume, pitch);
            }
            if (achievementName != "")
            {
                gm.achievementManager.UnlockAchievement(achievementName);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            gm.uiManager.CloseToolTip();
            if (clip)
            {
                gm.audioManager.PlayLocal(clip, volume, pitch);
            }
        }
    }
}
