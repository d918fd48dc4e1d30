/*
 * Records the player's displacement over each frame. When applyMomentum is set from outside, it
 * adds that displacement, scaled by momentumMult, to the next move once. Until the controller
 * reports grounded again, the controller's air move speed follows the current move's magnitude,
 * and it is then restored to 6.
 */
using UnityEngine;
using ConditionalExpression;
using TheFirstPerson;

public class TFP_Momentum : TFPExtension
{
    public Vector3 momentumVector;
    private Vector3 appliedVector;
    public Vector3 lastPosition;
    public Vector3 currentPosition;
    public bool applyMomentum;
    public float momentumMult = 10;
    private bool landed = true;
    public bool gravity = true;

    GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        gm = GameManager.Instance;
    }

    // Update is called once per frame
    void Update()
    {
    }

    public override void ExPreMove(ref TFPData data, TFPInfo info)
    {
        if(applyMomentum)
        {
            // For example, a frame displacement of (0.05, 0, 0) with a multiplier of 10 adds (0.5,
            // 0, 0). ExPostMove overwrites momentumVector every frame, so the scaling does not
            // compound.
            momentumVector = momentumVector * momentumMult;
            data.currentMove += momentumVector;
            applyMomentum = false;
            landed = false;
            Debug.Log("Applied: " +momentumVector);
            appliedVector = momentumVector;
        }

        if(!landed)
        {
            // While airborne after a push, air speed matches the move so that the extra momentum
            // is not cut back.
            gm.playerManager.playerController.airMoveSpeed = data.currentMove.magnitude;
            if (gm.playerManager.playerController.grounded)
            {
                landed = true;
                gm.playerManager.playerController.airMoveSpeed = 6;
            }
        }
    }

    public override void ExPostMove(ref TFPData data, TFPInfo info)
    {
        if(lastPosition == Vector3.zero)
        {
            lastPosition = currentPosition;
        }
        currentPosition = transform.position;
        // This is the displacement over the last frame, which the next pre-move pass uses if
        // applyMomentum is set.
        momentumVector = currentPosition - lastPosition;
        lastPosition = currentPosition;
    }
}
