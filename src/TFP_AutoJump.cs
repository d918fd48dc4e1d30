/*
 * Tracks ground under the player with a downward ray, and publishes grounding, the footstep
 * surface and normalized speed to the player manager. It plays a landing sound once per landing.
 * It also turns the jump action into a jump request. The pre-move pass handles grounding and
 * landing. The post-move pass reads the finished move for speed and checks for a jump press while
 * grounded and movable.
 */
using UnityEngine;
using ConditionalExpression;
using InControl;
using TheFirstPerson;
using HauntedPSX.RenderPipelines.PSX.Runtime;

public class TFP_AutoJump : TFPExtension
{
    [Header("JumpSFX")]
    public AudioSource src;
    public AudioClip sound;
    public AudioClip landSound;

    public float speedThreshold = .5f;
    [Header("Controls")]
    public float currentSpeed;
    public float normalizedSpeed;

    public float rayDistance = 2;
    [Header("Raycast Settings")]
    public LayerMask mask;
    public Transform rayOrigin;

    bool canEnableRotation;
    bool localGrounded;
    bool landed;

    FPSController controller;
    GameManager gm;

    public void Start()
    {
        controller = GetComponent<FPSController>();
        gm = GameManager.Instance;
    }

    public override void ExPreMove(ref TFPData data, TFPInfo info)
    {
        if(!data.movementEnabled)
        {
            // When movement is disabled, leftover movement is cleared before anything else runs.
            controller.ClearMovement();
        }

        RaycastHit hitInfo;

        if (Physics.Raycast(rayOrigin.position, Vector3.down, out hitInfo, rayDistance, mask))
        {
            localGrounded = true;

            var footStep = hitInfo.collider.GetComponent<FootstepSurface>();
            if(footStep)
            {
                gm.playerManager.currentSurfaceIndex = footStep.surfaceIndex;
            }
            else
            {
                // Ground without a FootstepSurface uses surface index 0.
                gm.playerManager.currentSurfaceIndex = 0;
            }

            if (!landed)
            {
                landed = true;
            }
        }
        else
        {
            localGrounded = false;
            landed = false;
            gm.playerManager.currentSurfaceIndex = 0;
        }
        gm.playerManager._localGrounded = localGrounded;

        // The landing check runs only after a frame where both the controller and the ray report
        // no ground. canEnableRotation records that frame.
        if(!data.grounded && !gm.playerManager._localGrounded)
        {
            canEnableRotation = true;
            return;
        }
        else
        {
            // canEnableRotation is cleared here, so each landing plays its sound once.
            if(canEnableRotation && data.grounded)
            {
                canEnableRotation = false;
                gm.audioManager.PlayPositioned(landSound, transform.position, 0.2f, 0.7f);
            }
        }
    }

    public override void ExPostMove(ref TFPData data, TFPInfo info)
    {
        Vector3 v3Move = data.currentMove;
        // Only horizontal speed counts. Falling does not raise it.
        currentSpeed = new Vector3(v3Move.x, 0, v3Move.z).magnitude;
        // NormalizeValue.Normalize is called with bounds 0 and 6.5.
        normalizedSpeed = NormalizeValue.Normalize(currentSpeed, 0, 6.5f);
        gm.playerManager.playerSpeedNormalized = normalizedSpeed;

        if(gm.characterActions.Jump.WasPressed && data.grounded && data.movementEnabled)
        {
            // A jumpPressed of 1 makes the controller perform a jump on this pass.
            data.jumpPressed = 1;
            gm.audioManager.PlayPositioned(sound, transform.position, 0.4f);
        }
    }
}
