/*
 * A trigger volume that ragdoll-kills the player on entry and plays a death sound locally. With
 * ignoreGliding set, a gliding player can pass through.
 */
using UnityEngine;

public class ObstacleKillTrigger : MonoBehaviour
{
    private GameManager gm;

    public AudioClip deathSound;

    public float volume = 0.8f;
    public float pitch = 0.5f;

    public bool ignoreGliding;

    void Start()
    {
        gm = GameManager.Instance;
    }

    //Kill the player upon collision with this trigger
    private void OnTriggerEnter(Collider other)
    {
        // This check runs before the tag check. While the player glides with ignoreGliding set,
        // every entering collider is ignored, not only the player's.
        if (ignoreGliding && gm.playerManager._isGliding) {
            return;
        }


        if (other.tag == "Player")
        {
            gm.playerManager.KillPlayerRagdoll();

            gm.audioManager.PlayLocal(deathSound,volume,pitch);
        }
    }
}
