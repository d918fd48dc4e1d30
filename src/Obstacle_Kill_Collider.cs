/*
 * A solid collider that logs every collision and, when the player hits it, causes a ragdoll death
 * with a locally played sound.
 */
using UnityEngine;

public class Obstacle_Kill_Collider : MonoBehaviour
{
    private GameManager gm;

    public AudioClip deathSound;

    public float volume = 0.8f;
    public float pitch = 0.5f;

    void Start()
    {
        gm = GameManager.Instance;
    }

    private void OnCollisionEnter(Collision collision) {

        Debug.Log("Collided With: " + collision.gameObject.name);

        if (collision.gameObject.tag == "Player") {
            gm.playerManager.KillPlayerRagdoll();

            gm.audioManager.PlayLocal(deathSound, volume, pitch);
        }
    }
}
