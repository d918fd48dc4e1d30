using UnityEngine;

public class UnlockAscend : MonoBehaviour
{
    GameManager gm;
    public AudioClip unlockSound;
    public float volume;
    public float pitch;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Sets the ascend flag and plays the unlock sound; calling again replays the sound.
    /// </summary>
    public void UnlockAscencion()
    {
        gm.playerManager.ascendUnlocked = true;
        gm.audioManager.PlayLocal(unlockSound, volume, pitch);
    }
}
