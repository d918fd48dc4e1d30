/*
 * Holds timing settings for a pusher and exposes PlaySound, which plays its clip at the pusher's
 * position through the GameManager's audio manager.
 */
using UnityEngine;

public class Obstacle_Pusher : MonoBehaviour
{
    public float intervalTime = 1f;
    public float plungeTime = 0.1f;
    public float returnTime = 1f;
    public bool auto = true;

    [Header("Audio")]
    public AudioClip clip;
    public float volume = 0.5f;
    public float pitch = 1f;

    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    public void PlaySound() {
        gm.audioManager.PlayPositioned(clip,transform.position,volume,pitch);
    }
}
