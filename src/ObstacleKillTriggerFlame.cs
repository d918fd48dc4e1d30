using UnityEngine;

/// <summary>
/// Same as the plain kill trigger, but passes a flame type to the ragdoll kill and has no gliding
/// exception.
/// </summary>
public class ObstacleKillTriggerFlame : MonoBehaviour
{
    private GameManager gm;

    public AudioClip deathSound;

    public float volume = 0.8f;
    public float pitch = 0.5f;

    public FlameType flameType;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    //Kill the player upon collision with this trigger
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            gm.playerManager.KillPlayerRagdoll(flameType);

            gm.audioManager.PlayLocal(deathSound, volume, pitch);
        }
    }
}
