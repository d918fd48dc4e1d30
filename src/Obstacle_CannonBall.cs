/*
 * A projectile that explodes on any collision or when ObjectKill is called. It places a pooled
 * explosion at its position, plays a positioned sound, and deactivates itself back into its pool.
 */
using UnityEngine;

public class Obstacle_CannonBall : MonoBehaviour
{
    public GameObject explosionPrefab;
    public AudioClip explosionClip;
    public float volume;
    public float pitch;
    GameManager gm;

    void Start()
    {
        gm = GameManager.Instance;
    }

    private void OnCollisionEnter(Collision collision)
    {
        Explode();
        gameObject.SetActive(false);
    }

    public void Explode() {
        GameObject explosion = gm.explosionPool.GetFreeObject();
        // If the explosion pool is empty, only the visual is skipped; the sound still plays.
        if (explosion) {
            explosion.transform.position = transform.position;
            explosion.SetActive(true);
        }

        gm.audioManager.PlayPositioned(explosionClip, transform.position, volume, pitch);
    }

    public void ObjectKill() {
        Explode();
        gameObject.SetActive(false);
    }
}
