/*
 * Opens and closes a UI tooltip on request, with an optional sound played at pitch when opening
 * and at offPitch when closing. Non-empty hard or practice texts replace the default text when the
 * game is in that difficulty.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;

public class Text_Tooltip_NoTrigger : MonoBehaviour
{
    [TextArea(5, 40)]
    public string tooltipText;

    GameManager gm;

    public AudioClip clip;

    public float volume;
    public float pitch;
    public float offPitch;

    [Header("Difficulty")]
    [TextArea(5, 40)]
    public string tooltipTextHard;

    [TextArea(5, 40)]
    public string tooltipTextPractice;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    public void ToolTipOn()
    {
        string s = tooltipText;

        // An empty variant field leaves the default text in place for that difficulty.
        if (tooltipTextHard != "" && gm.difficulty == GameManager.Difficulty.Hard)
            s = tooltipTextHard;

        if (tooltipTextPractice != "" && gm.difficulty == GameManager.Difficulty.Practice)
            s = tooltipTextPractice;

        gm.uiManager.OpenToolTip(s);

        if (clip)
            gm.audioManager.PlayLocal(clip, volume, pitch);
    }

    public void ToolTipOff()
    {
        gm.uiManager.CloseToolTip();

        if (clip)
            gm.audioManager.PlayLocal(clip, volume, offPitch);
    }

}
