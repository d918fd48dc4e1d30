/*
 * Kills the player, with a sound, once colliders on the death layers have stayed inside this
 * trigger for more than four physics steps. OnTriggerEnter resets a single shared counter, and
 * each OnTriggerStay call for a matching collider increments it.
 */
using UnityEngine;

public class GlideKillScript : MonoBehaviour
{
    GameManager gm;
    public AudioClip clip;
    public float volume;
    public float pitch;
    public LayerMask deathLayer;
    private int frameCount;
    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }
    private void OnTriggerStay(Collider other)
    {
        bool inLayerMask = false;
        // The layer test shifts 1 by the layer number and masks it. For example, layer 8 gives
        // 256, which is non-zero only if bit 8 is set in deathLayer.
        if (((1 << other.gameObject.layer) & deathLayer) != 0)
        {
            inLayerMask = true;
        }
        if (inLayerMask)
        {
            frameCount += 1;
            // The counter is shared by all matching colliders. Once it passes 4, the kill call
            // repeats on every further stay step until a new entry resets it.
            if (frameCount > 4)
            {
                Debug.Log("For the love of christ " + other.gameObject.name);
                gm.playerManager.KillPlayerSound(clip, volume, pitch);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        bool inLayerMask = false;
        if (((1 << other.gameObject.layer) & deathLayer) != 0)
        {
            inLayerMask = true;
        }
        if (inLayerMask)
        {
            frameCount = 0;
        }
    }

}
