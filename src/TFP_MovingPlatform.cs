/*
 * Attaches the player to platforms it stands on and detaches it when it leaves them.
 * OnControllerColliderHit records the latest contact, and the next pre-move pass checks it. A
 * "Moving" tag parents the player to the hit transform, while "Shrinking" only registers the
 * player. Both notify the PlatformBase found on the hit object or its parents. While the player is
 * on a platform, a jump or more than two frames without grounding restores the original parent.
 * When the platform rises, vertical velocity is pushed downward to keep the player pressed onto
 * it.
 */
using UnityEngine;
using ConditionalExpression;
using TheFirstPerson;

public class TFP_MovingPlatform : TFPExtension
{
    public TFP_Momentum momentumScript;
    public PlatformBase currentMovingPlat;
    public bool onMoving;
    public bool onFalling;
    private Transform defaultParent;
    private Vector3 lastPos;
    private Vector3 deltaPos;
    public float detectOffset = 0.2f;
    /// <summary>
    /// hitLast marks a contact that has not been handled yet, so each contact is checked once.
    /// </summary>
    bool hitLast;
    public bool drawDebug;

    ControllerColliderHit lastHit = new ControllerColliderHit();

    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        defaultParent = transform.parent;
        lastPos = transform.position;
        gm = GameManager.Instance;
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        hitLast = true;
        lastHit = hit;
    }

    public override void ExPreMove(ref TFPData data, TFPInfo info)
    {
        // This is the player's own movement since the last pass, including any carried by a parent
        // platform.
        deltaPos = transform.position - lastPos;
        lastPos = transform.position;

        if (hitLast && lastHit.collider != null)
        {
            // Only contacts near or below the player count. With an offset of 0.2 and the player
            // at y 1.0, a hit at 1.1 passes (0.9 ≤ 1.0), while a side hit at 1.5 fails (1.3 >
            // 1.0).
            if (lastHit.point.y - detectOffset <= transform.position.y)
            {
                switch (lastHit.collider.tag)
                {
                    case "Moving":
                        transform.parent = lastHit.transform;
                        currentMovingPlat = lastHit.transform.GetComponentInParent<PlatformBase>();
                        onMoving = true;
                        currentMovingPlat.PlatformEnter();
                        break;
                    case "Shrinking":
                        currentMovingPlat = lastHit.transform.GetComponentInParent<PlatformBase>();
                        onMoving = true;
                        currentMovingPlat.PlatformEnter();
                        break;
                    default:
                        break;
                }
            }
            hitLast = false;
        }

        if (onMoving)
        {
            currentMovingPlat.UpdateDeltaPosition();
            // At 60 frames per second, about 0.033 seconds without grounding counts as leaving.
            // The slack stops a single ungrounded frame from detaching the player.
            if (data.timeSinceGrounded > Time.deltaTime * 2f || data.jumping)
            {
                transform.parent = defaultParent;
                onMoving = false;
                currentMovingPlat.PlatformLeave();
                return;
            }

            if (currentMovingPlat.deltaPosition.y > 0)
            {
                // For example, baseGroundForce 2 and a movement of 0.1 give a yVel of -0.4.
                data.yVel = -(info.baseGroundForce * deltaPos.magnitude) * 2;
                if (drawDebug)
                {
                    Debug.DrawLine(transform.position, transform.position + (Vector3.up * data.yVel), Color.green);
                }
            }
            else if (drawDebug)
            {
                Debug.DrawLine(transform.position, transform.position + (Vector3.up * data.yVel), Color.red);
            }
        }
    }
}
