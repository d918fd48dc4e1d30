/*
 * Pushes the player sideways with an external force that eases toward a target set from outside,
 * and eases back to zero once decay is started. On each pre-move pass it steps the current force
 * toward the target and overrides the controller's gravity with the target's vertical part. It
 * then writes only the scaled horizontal part into the move data.
 */
using UnityEngine;
using ConditionalExpression;
using TheFirstPerson;

public class TFP_AirLift : TFPExtension
{
    [Header("Settings")]
    public float externalForceSpeed = 1;
    public float externalForceDecay = 0.1f;
    public float externalForceMult = 1;
    public bool airLifting;

    [Header("Current Stats")]
    public Vector3 targetExternalForce;
    public Vector3 currentExternalForce;
    public bool startExternalForceDecay;

    private bool gliderHasClosed;
    private bool glideStarted;
    private bool canEnableTurning;

    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    public override void ExPreMove(ref TFPData data, TFPInfo info)
    {
        float timeTime = Time.deltaTime;
        Vector3 v3Move = data.currentMove;

        // External Force

        if (targetExternalForce.magnitude > 0)
        {
            // The force moves at most externalForceSpeed per second. For example, speed 1 at 60
            // frames per second covers about 0.017 per frame.
            currentExternalForce = Vector3.MoveTowards(currentExternalForce, targetExternalForce, externalForceSpeed * timeTime);

            // A target y of 3 sets gravity to -3. Targets within ±0.1 of zero leave gravity
            // unchanged.
            if(targetExternalForce.y >= 0.1f || targetExternalForce.y <= -0.1f)
            {
                gm.playerManager.playerController.gravity = -targetExternalForce.y;
            }
        }

        if (startExternalForceDecay)
        {
            currentExternalForce = Vector3.MoveTowards(currentExternalForce, Vector3.zero, externalForceDecay * timeTime);
            // While decay runs, gravity returns to 16 on every pass.
            gm.playerManager.playerController.gravity = 16;
        }

        if (currentExternalForce.magnitude <= 0)
        {
            currentExternalForce = Vector3.zero;
        }

        // The y component is dropped here because vertical lift is applied through gravity
        // instead.
        v3Move = new Vector3(currentExternalForce.x, 0, currentExternalForce.z)
            * externalForceMult;

        data.externalForce = v3Move;
    }

    /// <summary>
    /// The target is zeroed, so the next pass skips the target step and only decays.
    /// </summary>
    public void ResetForce()
    {
        targetExternalForce = Vector3.zero;
        currentExternalForce = Vector3.zero;
        startExternalForceDecay = true;
    }
}
