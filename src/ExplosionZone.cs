/*
 * Pushes any rigidbody that collides with this object away from the first contact point, using an
 * explosion force of the set strength and radius.
 */
using UnityEngine;

public class ExplosionZone : MonoBehaviour
{
    [Header("Explode")]
    public float radius = 10;
    public float force = 10;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        Rigidbody rb = collision.rigidbody;
        if (rb)
        {
            rb.AddExplosionForce(force, collision.GetContact(0).point, radius);
        }
    }
}
