/*
 * Launches a pooled projectile each time FireCannonball is called. It takes a free cannonball or
 * boulder from the GameManager's pools, resets the projectile's gravity and scale, places it at
 * the spawn point and activates it. It then sets the projectile's velocity along this cannon's up
 * axis and plays an optional positioned sound.
 */
using UnityEngine;

public class Obstacle_Cannon : MonoBehaviour
{
    private GameManager gm;

    public enum ProjectileType { Cannonball, Boulder };
    public ProjectileType projType;

    public Transform spawnPoint;
    public bool useGravity = true;

    public float fireRate = 1f;
    public float fireForce = 10f;
    public Vector2 randomForce = Vector2.zero;
    public float initialDelay;
    public AudioClip fireClip;
    public float volume = 1f;
    public float pitch = 1f;

    public float overrideScale;

    GameObject ball;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    public void FireCannonball() {
        if (projType == ProjectileType.Cannonball) {
            ball = gm.cannonballPool.GetFreeObject();
        }
        else if (projType == ProjectileType.Boulder) {
            ball = gm.boulderPool.GetFreeObject();
        }

        // An exhausted pool returns null, so the shot is skipped with only a log message.
        if (!ball) {
            Debug.Log("No Free Cannon Balls");
            return;
        }

        Rigidbody ballRB = ball.GetComponent<Rigidbody>();

        ballRB.useGravity = useGravity;

        // A zero overrideScale means no override. The scale is reset to one because a pooled ball
        // may still have a scale set by another cannon.
        if (overrideScale != 0) {
            ball.transform.localScale = new Vector3(overrideScale, overrideScale, overrideScale);
        }
        else {
            ball.transform.localScale = Vector3.one;
        }

        ball.transform.position = spawnPoint.position;
        
        
        // Activation comes after positioning, so the object never appears at its old location.
        ball.SetActive(true);

        // The speed gets a random bonus; for example, randomForce (2,5) with fireForce 10 gives a
        // launch speed between 12 and 15 along transform.up.
        if (randomForce != Vector2.zero) {
            ballRB.velocity = transform.up * (fireForce + Random.Range(randomForce.x,randomForce.y));
        }
        else {
            ballRB.velocity = transform.up * fireForce;
        }


        if (fireClip) {
            gm.audioManager.PlayPositioned(fireClip,transform.position,volume,pitch);
        }
    }
}
