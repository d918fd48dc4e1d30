/*
 * Plays a bounce sound on each collision that is not with a ragdoll, scaled by how hard the
 * boulder hits. It returns the boulder to its pool by zeroing its motion and deactivating it when
 * it touches the kill layer or when ObjectKill is called.
 */
using UnityEngine;

public class ObstacleBoulderScript : MonoBehaviour
{
    GameManager gm;

    [SerializeField] Rigidbody rb;

    [SerializeField] AudioSource source;

    [Header("Audio")]
    public AudioClip bounceClip;

    public Vector2 pitchRange = Vector2.one;
    public Vector2 volumeRange = Vector2.one;

    private void Start() {
        gm = GameManager.Instance;
    }

    public void ApplyForce() {

    }

    public void OnCollisionEnter(Collision collision) {

        string tag = collision.gameObject.tag;
        if (tag != "Ragdoll") {
            // The impact speed is mapped over a 0 to 20 range. The clamp keeps the factor between
            // 0 and 1 whatever Normalize returns for speeds outside that range.
            float volume = NormalizeValue.Normalize(collision.relativeVelocity.magnitude, 0, 20f);
            volume = Mathf.Clamp(volume, 0, 1);

            source.pitch = Random.Range(pitchRange.x, pitchRange.y);

            // The final volume is a random draw from volumeRange multiplied by the impact factor.
            source.PlayOneShot(bounceClip, Random.Range(volumeRange.x, volumeRange.y) * volume);

        }
        

        // A KillLayer hit still plays the bounce sound first, since its tag is not Ragdoll. The
        // velocities are zeroed so that no leftover motion remains on the pooled object when it is
        // reactivated.
        if (tag == "KillLayer") {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            transform.gameObject.SetActive(false);
        }
    }

    public void ObjectKill() {
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        transform.gameObject.SetActive(false);
    }


    
}
