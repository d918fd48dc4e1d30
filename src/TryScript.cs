/*
 * Shows the current try count on screen and plays a sound, and also plays a separate intro sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TryScript : MonoBehaviour
{
    GameManager gm;
    public TextMeshProUGUI countText;
    
    public float volume = 0.5f;
    public float pitch = 1f;

    [Header("Audio")]
    public AudioClip countClip;

    public float volumeIntro = 0.5f;
    public float pitchIntro = 1f;

    public AudioClip introClip;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    public void IncrementTry()
    {
        // Only shows gm.tries; the count must already have been raised elsewhere before this is
        // called.
        countText.SetText(gm.tries.ToString());
        gm.audioManager.PlayLocal(countClip, volume, pitch);
    }

    public void PlayIntroSound()
    {
        gm.audioManager.PlayLocal(introClip, volumeIntro, pitchIntro);
    }

}
