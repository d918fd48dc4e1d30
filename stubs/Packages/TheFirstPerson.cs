// Working replacement for TheFirstPerson's controller, written from the game's extensions: FPSController
// runs its extension hooks around the move it works out (input, acceleration, jump, gravity) and the
// CharacterController.Move that carries it out. Also the ConditionalExpression namespace it brings.
using System.Collections.Generic;
using UnityEngine;

namespace ConditionalExpression { internal static class Marker { } }

/// <summary>Input asset the controller reads; the game's TFPInputInControl implements it.</summary>
public abstract class TFPInput : ScriptableObject
{
    public abstract float XAxis();
    public abstract float YAxis();
    public abstract float XMouse();
    public abstract float YMouse();
    public abstract bool CrouchPressed();
    public abstract bool CrouchHeld();
    public abstract bool RunPressed();
    public abstract bool RunHeld();
    public abstract bool JumpHeld();
    public abstract bool JumpPressed();
    public abstract bool UnlockMouseButton();
}

namespace TheFirstPerson
{
    /// <summary>The controller's state, kept across frames and handed to every extension.</summary>
    public struct TFPData
    {
        public Vector3 currentMove, externalForce, moveDelta, hitPoint, hitNormal, lastMove;
        public float yVel, gravMult, timeSinceGrounded, groundAngle, xIn, yIn, jumpPressed;
        public bool grounded, jumping, moving, movementEnabled, slide, crouching, running, jumpHeld;
    }

    /// <summary>The controller's settings as the extensions see them.</summary>
    public class TFPInfo
    {
        public FPSController controller;
        public CharacterController characterController;
        public float gravity, baseGroundForce, moveSpeed, airMoveSpeed, jumpSpeed, maxJumpHeight;
    }

    /// <summary>Hooks that FPSController calls, in this order, each frame.</summary>
    public abstract class TFPExtension : MonoBehaviour
    {
        public virtual void ExPreUpdate(ref TFPData data, TFPInfo info) { }
        public virtual void ExPreMoveCalc(ref TFPData data, TFPInfo info) { }
        public virtual void ExPreMove(ref TFPData data, TFPInfo info) { }
        public virtual void ExPostMove(ref TFPData data, TFPInfo info) { }
        public virtual void ExPostUpdate(ref TFPData data, TFPInfo info) { }
    }

    [RequireComponent(typeof(CharacterController))]
    public class FPSController : MonoBehaviour
    {
        public Transform cam;
        public TFPInput customInputSystem;
        public bool movementEnabled = true, disableTurning, moving, grounded;
        public float moveSpeed = 6.5f, airMoveSpeed = 6f, acceleration = 50f, deceleration = 40f;
        public float jumpSpeed = 9f, maxJumpHeight = 2f, gravity = 16f, gravityMult = 1f, baseGroundForce = 10f;
        public float turnSpeed = 720f;
        TFPData data;
        CharacterController cc;
        readonly TFPInfo info = new TFPInfo();

        /// <summary>(host) The state the controller keeps across frames.</summary>
        public TFPData Data => data;

        void Awake()
        {
            cc = GetComponent<CharacterController>();
            data.gravMult = gravityMult;
            data.movementEnabled = movementEnabled;
        }

        /// <summary>Stops all movement: horizontal move, vertical speed and a pending jump.</summary>
        public void ClearMovement()
        {
            data.currentMove = Vector3.zero;
            data.yVel = 0;
            data.jumpPressed = 0;
            data.externalForce = Vector3.zero;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            info.controller = this; info.characterController = cc;
            info.gravity = gravity; info.baseGroundForce = baseGroundForce;
            info.moveSpeed = moveSpeed; info.airMoveSpeed = airMoveSpeed; info.jumpSpeed = jumpSpeed; info.maxJumpHeight = maxJumpHeight;
            data.movementEnabled = movementEnabled;
            data.grounded = grounded;
            var exts = GetComponents<TFPExtension>();

            foreach (var e in exts) if (e.enabled) e.ExPreUpdate(ref data, info);
            ReadInput();
            foreach (var e in exts) if (e.enabled) e.ExPreMoveCalc(ref data, info);
            MoveCalc(dt);
            foreach (var e in exts) if (e.enabled) e.ExPreMove(ref data, info);

            Vector3 before = transform.position;
            if (cc.enabled) cc.Move((data.currentMove + data.externalForce + Vector3.up * data.yVel) * dt);
            data.moveDelta = transform.position - before;
            grounded = data.grounded = cc.enabled && cc.isGrounded;
            if ((cc.collisionFlags & CollisionFlags.Above) != 0 && data.yVel > 0) data.yVel = 0;
            if (grounded) { data.timeSinceGrounded = 0; if (data.yVel <= 0) data.jumping = false; }
            else data.timeSinceGrounded += dt;
            moving = data.moving = new Vector3(data.moveDelta.x, 0, data.moveDelta.z).sqrMagnitude > 1e-8f;
            Probe();

            foreach (var e in exts) if (e.enabled) e.ExPostMove(ref data, info);
            foreach (var e in exts) if (e.enabled) e.ExPostUpdate(ref data, info);
            movementEnabled = data.movementEnabled;
        }

        void ReadInput()
        {
            if (customInputSystem != null)
            {
                data.xIn = customInputSystem.XAxis();
                data.yIn = customInputSystem.YAxis();
                if (customInputSystem.JumpPressed()) data.jumpPressed = 1;
                data.jumpHeld = customInputSystem.JumpHeld();
                data.running = customInputSystem.RunHeld();
                data.crouching = customInputSystem.CrouchHeld();
            }
            else
            {
                data.xIn = Input.GetAxis("Horizontal");
                data.yIn = Input.GetAxis("Vertical");
                if (Input.GetKeyDown(KeyCode.Space)) data.jumpPressed = 1;
            }
        }

        void MoveCalc(float dt)
        {
            Vector3 wish = Vector3.zero;
            if (data.movementEnabled)
            {
                float yaw = cam != null ? cam.eulerAngles.y : transform.eulerAngles.y;
                wish = Quaternion.Euler(0, yaw, 0) * Vector3.ClampMagnitude(new Vector3(data.xIn, 0, data.yIn), 1f);
            }
            Vector3 target = wish * (data.grounded ? moveSpeed : airMoveSpeed);
            Vector3 flat = new Vector3(data.currentMove.x, 0, data.currentMove.z);
            flat = Vector3.MoveTowards(flat, target, (wish.sqrMagnitude > 0 ? acceleration : deceleration) * dt);
            data.lastMove = data.currentMove;
            data.currentMove = flat;
            if (!disableTurning && wish.sqrMagnitude > 1e-6f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(wish), turnSpeed * dt);

            if (data.jumpPressed > 0 && data.grounded && data.movementEnabled)
            {
                data.yVel = Mathf.Min(jumpSpeed, Mathf.Sqrt(2f * Mathf.Max(gravity, 0.01f) * Mathf.Max(maxJumpHeight, 0f)));
                data.jumping = true;
                data.grounded = false;
            }
            data.jumpPressed = 0;
            if (!data.grounded) data.yVel -= gravity * data.gravMult * dt;
            else data.yVel = -baseGroundForce;
        }

        void Probe()
        {
            Vector3 origin = transform.TransformPoint(cc.center);
            int mask = Physics.DefaultRaycastLayers;
            if (Physics.Raycast(origin, Vector3.down, out RaycastHit hit, cc.height, mask, QueryTriggerInteraction.Ignore)
                || Physics.SphereCast(origin, cc.radius * 0.9f, Vector3.down, out hit, cc.height, mask, QueryTriggerInteraction.Ignore))
            {
                data.hitPoint = hit.point;
                data.hitNormal = hit.normal;
                data.groundAngle = Vector3.Angle(hit.normal, Vector3.up);
            }
            else
            {
                data.hitNormal = Vector3.up;
                data.groundAngle = 0;
            }
            data.slide = data.grounded && data.groundAngle > cc.slopeLimit;
        }
    }
}
