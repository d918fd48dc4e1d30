/*
 * Detects walls ahead and chooses between a small hop, a jump toward a ledge and an animated
 * climb. The result is fed back as the controller's jump request. A request arrives through
 * tryClimb, which is set from outside or by autoClimb when the low ray hits while moving, and the
 * post-move pass runs TryClimb on it. While climbing, the pre-update pass disables movement and
 * holds the player grounded. While jumping to a ledge, it disables turning and strips horizontal
 * input. Coroutines retry the climb mid-jump, move the player onto the ledge after the animation,
 * and keep grounding forced briefly afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ConditionalExpression;
using TheFirstPerson;

public class TFP_LedgeClimb : TFPExtension
{
    public bool autoClimb;
    public bool tryClimb;
    public bool climbing;
    public bool jumpingToLedge;

    public float speedThreshold = .5f;
    [Header("Controls")]
    [SerializeField] private float currentSpeed;
    private bool grounded;
    [Tooltip("The time controller grounded state is forced true after finishing a climb")]
    public float groundTime = .1f;
    public bool stayGrounded;
    /// <summary>
    /// climbAnimType is 0 for a standing climb and 1 for a hanging one. It is sent to the animator
    /// and picks which height limits the downward rays.
    /// </summary>
    private float climbAnimType;

    public float hopStrength;
    /// <summary>
    /// This is the controller's maxJumpHeight captured at Start. It is restored after every attempt
    /// that is not a hop.
    /// </summary>
    private float defaultJumpStrength;

    public FPSController fpsController;
    private CharacterController characterCon;
    /// <summary>
    /// Set only by TryClimb's hop branch, and cleared after each attempt.
    /// </summary>
    private bool hasHopped;

    public GameObject camClimb;

    /// <summary>
    /// These flags mark that movement or turning was disabled here, so each is re-enabled exactly
    /// once.
    /// </summary>
    bool canEnableMovement;
    bool canEnableRotation;

    public float rayDistance = .5f;
    [Header("Raycast Settings")]
    public LayerMask mask;
    public Transform minHopHeight;
    public Transform maxHopHeight;
    public Transform climbHeight;
    public Transform hangClimbHeight;
    public Transform climbPos;
    public Transform standingClimbHeight;
    public float facingAngleThreshold = 20;
    /// <summary>
    /// The y value that MovePlayerToClimbPosition moves the player to when the climb animation
    /// begins.
    /// </summary>
    public Vector3 lastDownHitPoint;

    [Header("Animation")]
    public Animator playerAnim;
    private Vector3 originalRigPos;

    // Start is called before the first frame update
    void Start()
    {
        // The rig's starting local offset is stored so it can be restored after the climb
        // animation moves the rig.
        originalRigPos = playerAnim.transform.localPosition;
        // Missing height markers fall back to this transform. climbHeight then falls back to
        // maxHopHeight.
        if(maxHopHeight == null)
        {
            maxHopHeight = transform;
        }
        if(climbHeight == null)
        {
            climbHeight = maxHopHeight;
        }
        if(fpsController == null)
        {
            fpsController = GetComponent<FPSController>();
        }
        characterCon = GetComponent<CharacterController>();
        defaultJumpStrength = fpsController.maxJumpHeight;
    }

    public override void ExPreUpdate(ref TFPData data, TFPInfo info)
    {
        // The controller's own grounding is cached before the climbing override below, so TryClimb
        // and JumpToLedge see real ground contact.
        grounded = data.grounded;

        if(autoClimb)
        {
            if(data.moving && !climbing && !jumpingToLedge)
            {
                if (Physics.Raycast(minHopHeight.position, minHopHeight.forward, rayDistance, mask))
                {
                    tryClimb = true;
                }
            }
        }

        if(climbing)
        {
            camClimb.SetActive(true);
            canEnableMovement = true;
            data.movementEnabled = false;
            // Forcing grounded with zero vertical velocity keeps gravity from pulling the player
            // while the animation plays.
            data.grounded = true;
            data.yVel = 0;
            data.moving = false;
        }
        else
        {
            if(canEnableMovement)
            {
                camClimb.SetActive(false);
                canEnableMovement = false;
                data.movementEnabled = true;
            }
        }

        if(jumpingToLedge)
        {
            canEnableRotation = true;
            fpsController.disableTurning = true;
            return;
        }
        else
        {
            if(canEnableRotation)
            {
                canEnableRotation = false;
                fpsController.disableTurning = false;
            }
        }

    }

    public override void ExPreMove(ref TFPData data, TFPInfo info)
    {
        base.ExPreMove(ref data, info);
        if(jumpingToLedge)
        {
            // x and z become zero and y takes moveDelta.y, so no horizontal input is applied
            // during the jump.
            data.currentMove = new Vector3(0, data.moveDelta.y);
        }
    }

    public override void ExPostMove(ref TFPData data, TFPInfo info)
    {
        if (tryClimb)
        {
            float v_jumpPressed = 0;

            // The request is cleared before it is handled, so each request runs TryClimb once.
            tryClimb = false;

            v_jumpPressed = TryClimb();
            // The hop height applies only to the jump this attempt asked for. Every other outcome
            // restores the default height.
            if(hasHopped)
            {
                fpsController.maxJumpHeight = hopStrength;
            }
            else
            {
                fpsController.maxJumpHeight = defaultJumpStrength;
            }

            data.jumpPressed = v_jumpPressed;
            hasHopped = false;
        }

        // stayGrounded is set when a climb starts and cleared by KeepGrounded groundTime after the
        // climb ends.
        if(stayGrounded)
        {
            data.grounded = true;
        }
    }

    /// <summary>
    /// Reports whether ground lies below climbPos within the gap from climbHeight down to the
    /// standing or hanging height. For example, climbHeight at local y 2 and standingClimbHeight at
    /// 1.2 give a 0.8 ray. A hit leads TryClimb to jump toward the ledge, and a miss starts the
    /// climb.
    /// </summary>
    bool CastRayDown()
    {
        RaycastHit hit;
        if(climbAnimType < 1)
        {
            if(Physics.Raycast(climbPos.position, Vector3.down, out hit, 
                climbHeight.localPosition.y - standingClimbHeight.localPosition.y, mask))
            {
                Debug.DrawRay(climbPos.position, Vector3.down * hit.distance, Color.magenta, 5);
                return true;
            }
        }
        else
        {
            if (Physics.Raycast(climbPos.position, Vector3.down, out hit, 
                climbHeight.localPosition.y - hangClimbHeight.localPosition.y, mask))
            {
                Debug.DrawRay(climbPos.position, Vector3.down * hit.distance, Color.magenta, 5);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Casts up to 10 units down and stores the hit lowered by the standing or hanging height.
    /// Without a hit, the previous point is kept.
    /// </summary>
    void CastRayDownHitPoint()
    {
        RaycastHit hit;
        if(climbAnimType < 1)
        {
            if (Physics.Raycast(climbPos.position, Vector3.down, out hit, 10, mask))
            {
                Debug.DrawRay(climbPos.position, Vector3.down * hit.distance, Color.magenta, 5);
                lastDownHitPoint = new Vector3(hit.point.x, hit.point.y - standingClimbHeight.localPosition.y, hit.point.z);
            }
        }
        else
        {
            if (Physics.Raycast(climbPos.position, Vector3.down, out hit, 10, mask))
            {
                Debug.DrawRay(climbPos.position, Vector3.down * hit.distance, Color.magenta, 5);
                lastDownHitPoint = new Vector3(hit.point.x, hit.point.y - hangClimbHeight.localPosition.y, hit.point.z);
            }
        }
    }

    /// <summary>
    /// Returns 1 to request a jump and 0 otherwise. If the upper ray hits, the wall must be faced
    /// and vertical, the climbHeight ray at twice the range must miss, and then CastRayDown picks a
    /// jump or a climb. If the upper ray misses, a faced wall hit by the lower ray gives a hop.
    /// </summary>
    float TryClimb()
    {
        var outputJump = 0f;

        RaycastHit hit;
        bool facingCorrect;

        Debug.DrawRay(maxHopHeight.position, maxHopHeight.forward * rayDistance, Color.yellow, 5);
        Debug.Log("Climb: Start");

        if(Physics.Raycast(maxHopHeight.position, maxHopHeight.forward, out hit, rayDistance, mask))
        {
            // The negated normal points into the wall. Facing it head-on gives 0°, so with a
            // threshold of 20 an approach at 30° is rejected.
            facingCorrect = CheckFacingAngle(-hit.normal);
            Debug.Log("Wall Normal: "+ hit.normal);

            if(!facingCorrect)
            {
                Debug.Log("Climb: Not facing wall");
                return outputJump;
            }

            // Any normal y beyond ±0.001 fails here, so even a slight slope such as 0.01 is
            // rejected.
            if (hit.normal.y >= 0.001f || hit.normal.y <= -0.001f)
            {
                Debug.Log("Climb: Wall not vertical");
                return outputJump;
            }

            Debug.DrawRay(climbHeight.position, climbHeight.forward * rayDistance, Color.red, 5);
            Debug.Log("Climb: Too High for hop");
            if (Physics.Raycast(climbHeight.position, climbHeight.forward, out hit, rayDistance * 2, mask))
            {
                Debug.Log("Climb: Wall too high");
                return outputJump;
            }
            else
            {
                if (CastRayDown())
                {
                    // A ledge jump starts only from the ground. Retries from JumpToLedge return 0
                    // here while the coroutine keeps polling.
                    if (!jumpingToLedge && !climbing && grounded)
                    {
                        Debug.Log("Climb: Jump to Ledge");
                        outputJump = 1;
                        jumpingToLedge = true;
                        StartCoroutine(JumpToLedge());
                    }
                    return outputJump;
                }
                else if(!climbing)
                {
                    Debug.Log("Climb: Climb Ledge");
                    // Resetting the trigger before setting it clears any pending Climb trigger, so
                    // the animation is triggered once.
                    playerAnim.SetFloat("ClimbState", climbAnimType);
                    playerAnim.ResetTrigger("Climb");
                    playerAnim.SetTrigger("Climb");
                    climbing = true;
                    jumpingToLedge = false;
                    outputJump = 0;
                    // This runs with the current climbAnimType, which is 1 when the call comes
                    // from JumpToLedge.
                    CastRayDownHitPoint();
                    stayGrounded = true;
                    StartCoroutine(MovePlayerToClimbPosition());
                    return outputJump;
                }
            }
        }
        else
        {
            if(Physics.Raycast(minHopHeight.position, minHopHeight.forward, out hit, rayDistance, mask))
            {
                facingCorrect = CheckFacingAngle(-hit.normal);

                if(!facingCorrect)
                {
                    Debug.Log("Climb: Not facing wall");
                    return outputJump;
                }

                Debug.Log("Climb: Hop");
                hasHopped = true;
                outputJump = 1;
                return outputJump;
            }
        }
        return outputJump;
    }

    /// <summary>
    /// Retries every 0.05 s with the hanging type until a climb starts or the jump lands without
    /// one, then restores the standing type.
    /// </summary>
    IEnumerator JumpToLedge()
    {
        while (!climbing && jumpingToLedge) {
            yield return new WaitForSeconds(0.05f);
            climbAnimType = 1;
            TryClimb();
            if (grounded) jumpingToLedge = false;
        }
        climbAnimType = 0;
    }

    /// <summary>
    /// Waits for layer 0 to enter "Climbing" and drops the player to the stored ledge height. It
    /// then waits for the state to end, moves the root to the rig's world position and resets the
    /// rig, so the animated displacement becomes the player's real position.
    /// </summary>
    IEnumerator MovePlayerToClimbPosition()
    {
        yield return new WaitUntil(() => playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Climbing"));
        transform.position = new Vector3(transform.position.x, lastDownHitPoint.y, transform.position.z);
        yield return new WaitWhile(() => playerAnim.GetCurrentAnimatorStateInfo(0).IsName("Climbing"));
        // KeepGrounded starts before climbing is cleared, so grounding stays forced for groundTime
        // after the climb.
        StartCoroutine(KeepGrounded());
        // The CharacterController is disabled while the position is set, so it does not override
        // the teleport.
        characterCon.enabled = false;
        transform.position = playerAnim.transform.position;
        playerAnim.transform.localPosition = originalRigPos;
        characterCon.enabled = true;
        climbing = false;
        Debug.Log("Climb: Position Changed");
    }

    bool CheckFacingAngle(Vector3 hitNormal)
    {
        var returnValue = false;

        if(Vector3.Angle(transform.forward, hitNormal) <= facingAngleThreshold)
        {
            returnValue = true;
        }

        return returnValue;
    }

    IEnumerator KeepGrounded()
    {
        yield return new WaitForSeconds(groundTime);
        stayGrounded = false;
        yield return null;
    }

    bool CheckVerticalFace(RaycastHit ray)
    {
        return false;
    }
}
