/*
 * A cannon that aims at the player. FireCannonball computes how far fireForce can reach for the
 * height difference. When the player is out of reach, it aims at defaultTarget instead, or at the
 * cannon's own position. It takes a pooled projectile, optionally jitters the aim point, and
 * solves a ballistic arc with the fts helpers, optionally leading the player by a velocity derived
 * from the momentum component. The chosen low or high arc becomes the projectile's velocity. The
 * player transform and momentum script are cached in Start, so the player must exist by then.
 */
using UnityEngine;

public class Obstacle_Cannon_Ballistic : MonoBehaviour
{
    private GameManager gm;
    private TFP_Momentum momentumScript;

    public enum ProjectileType { Cannonball, Boulder };
    public ProjectileType projType;

    public Transform spawnPoint;
    public float fireRate = 1f;
    public float fireForce = 10f;
    public Vector2 randomForce = Vector2.zero;
    public float initialDelay;
    public AudioClip fireClip;
    public float volume = 1f;
    public float pitch = 1f;

    [Header("Target Settings")]
    //Player Targeting Variables
    Transform playerTransform;
    public Transform defaultTarget;
    public Vector3 aimVariance;

    [Tooltip("False = Low, True = Hi")]
    public bool fireAngleSwitch;
    public bool leadTarget;
    

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
        playerTransform = gm.playerManager.playerObject.transform;
        momentumScript = gm.playerManager.playerController.GetComponent<TFP_Momentum>();
    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void FireCannonball() {

        Vector3 startPosition = spawnPoint.position;
        Vector3 targetPos = playerTransform.position;

        float maxRange = 0;

        // Physics.gravity.y is negative, so it is negated to pass gravity as a positive magnitude.
        maxRange = fts.ballistic_range(fireForce, -Physics.gravity.y, startPosition.y - targetPos.y);
        // The range check uses straight-line distance and takes place before the aim jitter, so
        // the jitter can still push the aim point past reach.
        if (Vector3.Distance(startPosition, targetPos) > maxRange) {
            if (defaultTarget) {
                targetPos = defaultTarget.position;
            }
            else {
                targetPos = transform.position;
            }
        }



        GameObject ball = gm.cannonballPool.GetFreeObject();

        if (projType == ProjectileType.Cannonball) {
            ball = gm.cannonballPool.GetFreeObject();
        }
        else if (projType == ProjectileType.Boulder) {
            ball = gm.boulderPool.GetFreeObject();
        }

        if (!ball) {
            Debug.Log("No Free Cannon Balls");
            return;
        }

        Rigidbody ballRB = ball.GetComponent<Rigidbody>();
        // The arc is solved under gravity; a pooled ball may come from a cannon that turned it off.
        ballRB.useGravity = true;

        ball.transform.position = spawnPoint.position;


        ball.SetActive(true);

        // Both arcs start at zero. When the lead branch skips the solver because deltaTime is
        // zero, for example while time is paused, the ball launches with zero velocity and simply
        // falls.
        Vector3 arcLow = Vector3.zero;
        Vector3 arcHigh = Vector3.zero;

        //Add error offset
        if (aimVariance != Vector3.zero) {
            // Each axis is offset uniformly within plus or minus its variance. For example,
            // aimVariance (1,0,2) moves the aim up to 1 unit in x and 2 units in z, and not at all
            // in y.
            targetPos += new Vector3(Random.Range(-aimVariance.x, aimVariance.x), Random.Range(-aimVariance.y, aimVariance.y), Random.Range(-aimVariance.z, aimVariance.z));
        }


        //Are we leading the target?
        if (!leadTarget) {
            fts.solve_ballistic_arc(startPosition, fireForce, targetPos, -Physics.gravity.y, out arcLow, out arcHigh);
        }
        else { //Yes
            if (Time.deltaTime > 0) {
                // Dividing momentumVector by the frame time gives the target velocity handed to
                // the solver. The deltaTime guard above keeps this division away from zero.
                fts.solve_ballistic_arc(startPosition, fireForce, targetPos, momentumScript.momentumVector / Time.deltaTime, -Physics.gravity.y, out arcLow, out arcHigh);
            }
        }

        // fireAngleSwitch picks the arc: false the low one, true the high one.
        ballRB.velocity = fireAngleSwitch ? arcHigh : arcLow;


        //Sound
        if (fireClip) {
            gm.audioManager.PlayPositioned(fireClip, transform.position, volume, pitch);
        }
    }
}
