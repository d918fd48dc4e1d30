/*
 * When the player enters the trigger, switches the background music and ambience through the sound
 * manager. Each clip is handled only if assigned. A negative volume falls back to the manager's
 * default, and a transition speed of exactly -1 calls the overload that takes no speed.
 */
using UnityEngine;

public class SFX_AmbienceTrigger : MonoBehaviour
{
    GameManager gm;
    public AudioClip bgmClip;
    /// <summary>
    /// -1 selects the manager's default transition; any other value, including other negatives, is
    /// passed through as given.
    /// </summary>
    public float musicTransitionSpeed = -1f;
    public AudioClip ambienceClip;
    public float ambienceTransitionSpeed = -1f;
    public bool gustOn = false;

    [Header("Volume")]
    public float musicVolume = -1f;
    public float ambienceVolume = -1f;

    void Start()
    {
        gm = GameManager.Instance;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (bgmClip)
            {
                if (musicVolume >= 0)
                {
                    gm.sfxManager.musicVolume = musicVolume;
                }
                else { gm.sfxManager.musicVolume = gm.sfxManager.defaultMusicVol; }

                if (musicTransitionSpeed == -1)
                {
                    gm.sfxManager.MusicTransitionClip(bgmClip);
                }
                else
                {
                    gm.sfxManager.MusicTransitionClip(bgmClip, musicTransitionSpeed);
                }
            }

            if (ambienceClip)
            {
                if (ambienceVolume >= 0)
                {
                    gm.sfxManager.ambienceVolume = ambienceVolume;
                }
                else { gm.sfxManager.ambienceVolume = gm.sfxManager.defaultAmbienceVol; }

                if (ambienceTransitionSpeed == -1)
                {
                    
                    // gustOn is forwarded by both ambience overloads.
                    gm.sfxManager.AmbienceTransitionClip(ambienceClip, gustOn);
                }
                else
                {
                    gm.sfxManager.AmbienceTransitionClip(ambienceClip, ambienceTransitionSpeed, gustOn);
                }
            }
         
        }
    }
}
