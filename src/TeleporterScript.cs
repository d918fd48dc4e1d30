/*
 * Moves the player to destination on contact and plays two sounds, the second at half pitch. When
 * checkpointTele is set, it also stores checkpointIndex as the new checkpoint and kills the player
 * as a ragdoll with the given flame type. When the object is selected in the editor, it draws a
 * yellow cube at the destination and a line to it.
 */
using UnityEngine;

public class TeleporterScript : MonoBehaviour
{
    public Transform destination;

    GameManager gm;

    public float volume = 1;
    public float pitch = 1;

    public bool checkpointTele;
    public int checkpointIndex;
    public FlameType flame;

    public AudioClip clip;
    public AudioClip clip2;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            gm.playerManager.TeleportPlayer(destination);

            gm.audioManager.PlayLocal(clip, volume, pitch);

            gm.audioManager.PlayLocal(clip2, volume, pitch * 0.5f);

            if(checkpointTele)
            {
                gm.playerManager.SetNewCheckpoint(checkpointIndex);
                gm.playerManager.KillPlayerRagdoll(flame);
            }
        }
    }

    private void OnDrawGizmosSelected()
    {
        if (destination)
        {
            Gizmos.color = Color.yellow;

            Gizmos.DrawCube(destination.position, Vector3.one);

            Gizmos.DrawLine(transform.position, destination.position);
        }
    }
}
