using DG.Tweening;
using InControl;
using TheFirstPerson;
using UnityEngine;

// Token: 0x02000057 RID: 87
public class ThirdPersonCameraController : MonoBehaviour
{
    // Token: 0x06000196 RID: 406 RVA: 0x0000AA6E File Offset: 0x00008C6E
    private void Start()
    {
        this.gm = GameManager.Instance;
    }

    // Token: 0x06000197 RID: 407 RVA: 0x0000AA7C File Offset: 0x00008C7C
    private void Update()
    {
        // While canInput is false all motion stops, though LateUpdate collision still runs.
        if (this.gm.canInput)
        {
            // Measured before FollowPlayer moves the pivot this frame; FollowPlayer relies on this
            // value.
            this.currentDistance = Vector3.Distance(base.transform.position, this.player.position);
            if (this.gm.characterActions.AimCamera.WasPressed)
            {
                // Recentre starts only if no tween is already running on this transform, the
                // player is alive and movement is enabled. Repeated presses mid-recentre are
                // ignored.
                if (!DOTween.IsTweening(base.transform, false) && !this.gm.playerManager._isDead)
                {
                    if (this.gm.playerManager._isMovementEnabled)
                    {
                        this.RecenterCamera();
                    }
                }
            }
            if (DOTween.IsTweening(base.transform, false))
            {
                // While a recentre tween runs, it owns the rotation. Yaw is read back and pitch
                // reset to 0, so manual rotation resumes from the tweened heading without a jump.
                this.currentAngles.x = base.transform.eulerAngles.y;
                this.currentAngles.y = 0f;
            }
            else if (this.gm.playerManager._isMovementEnabled || !this.gm.playerManager._isPaused)
            {
                // Rotation is blocked only when movement is disabled and the game is paused at the
                // same time.
                this.RotateCamera();
            }
            this.FollowPlayer();
        }
    }

    // Token: 0x06000198 RID: 408 RVA: 0x0000AB9D File Offset: 0x00008D9D
    private void LateUpdate()
    {
        this.CameraCollision();
    }

    // Token: 0x06000199 RID: 409 RVA: 0x0000ABB0 File Offset: 0x00008DB0
    private void FollowPlayer()
    {
        // The pivot follows only beyond maxCamDistance, and the pull grows with the overshoot.
        // With followSpeed 2, 1.5 over and a 0.02 s frame, it closes 0.06 of the gap per frame;
        // factors above 1 clamp, so it lands on the player.
        if (this.currentDistance > this.maxCamDistance)
        {
            base.transform.position = Vector3.Lerp(base.transform.position, this.player.position, this.followSpeed * (this.currentDistance - this.maxCamDistance) * Time.deltaTime);
        }
    }

    // Token: 0x0600019A RID: 410 RVA: 0x0000AC10 File Offset: 0x00008E10
    private void RotateCamera()
    {
        if (this.gm.characterActions.MoveX2 || this.gm.characterActions.MoveY2 || this.gm.characterActions.MouseX || this.gm.characterActions.MouseY)
        {
            // Mouse delta is scaled by camRotSpeed only. Stick input also gets 100 ×
            // deltaTime and lookSensitivity.
            this.currentAngles.x = this.currentAngles.x + this.gm.characterActions.MouseX * this.camRotSpeed + this.gm.characterActions.MoveX2 * this.camRotSpeed * 100f * Time.deltaTime * this.gm.lookSensitivity;
            // invertY false adds vertical input to pitch; true subtracts it.
            if (!this.gm.invertY)
            {
                this.currentAngles.y = this.currentAngles.y + this.gm.characterActions.MouseY * this.camRotSpeed + this.gm.characterActions.MoveY2 * this.camRotSpeed * 100f * Time.deltaTime * this.gm.lookSensitivity;
            }
            else
            {
                this.currentAngles.y = this.currentAngles.y - this.gm.characterActions.MouseY * this.camRotSpeed - this.gm.characterActions.MoveY2 * this.camRotSpeed * 100f * Time.deltaTime * this.gm.lookSensitivity;
            }
            this.rotatingCam = true;
        }
        else
        {
            float autoRotate;
            // With no look input, yaw drifts toward the side of the screen the player is on: left
            // gives a negative value, right a positive one.
            if (Mathf.Sign(Camera.main.WorldToScreenPoint(this.player.position).x - Screen.width * 0.5f) < 0f)
            {
                // 0 at screen centre, 1 at the edge, then remapped so nothing below
                // minAutoRotDistance counts. With 0.2 and the player 0.6 of the way to the left
                // edge: -0.5, which is -1° per frame at speed 1 and a 0.02 s frame.
                autoRotate = Mathf.InverseLerp(Screen.width * 0.5f, 0f, Camera.main.WorldToScreenPoint(this.player.position).x);
                autoRotate = -Mathf.InverseLerp(this.minAutoRotDistance, 1f, autoRotate);
            }
            else
            {
                autoRotate = Mathf.InverseLerp(Screen.width * 0.5f, Screen.width, Camera.main.WorldToScreenPoint(this.player.position).x);
                autoRotate = Mathf.InverseLerp(this.minAutoRotDistance, 1f, autoRotate);
            }
            this.currentAngles.x = this.currentAngles.x + autoRotate * this.autoRotateSpeed * 100f * Time.deltaTime;
            this.rotatingCam = false;
        }
        // currentAngles.x is yaw and .y is pitch, hence the swap below. Only pitch is clamped,
        // between clampAngles.x and clampAngles.y.
        this.currentAngles.y = Mathf.Clamp(this.currentAngles.y, this.clampAngles.x, this.clampAngles.y);
        base.transform.eulerAngles = new Vector3(this.currentAngles.y, this.currentAngles.x, 0f);
    }

    // Token: 0x0600019B RID: 411 RVA: 0x0000AF60 File Offset: 0x00009160
    private void CameraCollision()
    {
        Debug.DrawRay(base.transform.position, this.camTarget.position - base.transform.position, Color.red);
        Debug.DrawRay(this.camTarget.position, base.transform.position - this.camTarget.position, Color.blue);
        // Outward runs from the pivot toward the desired camera spot, inward runs back the other
        // way. Both are limited to the player-to-camTarget distance.
        this.outwardCamRay = new Ray(base.transform.position, this.camTarget.position - base.transform.position);
        this.inwardCamRay = new Ray(this.camTarget.position, base.transform.position - this.camTarget.position);
        float rayLength = Vector3.Distance(this.player.position, this.camTarget.position);
        RaycastHit raycastHit;
        bool outwardHit = Physics.Raycast(this.outwardCamRay, out raycastHit, rayLength, this.camCollisionLayers, QueryTriggerInteraction.UseGlobal);
        // The camera is pulled in only when the outward ray hits and the inward ray does not; if
        // both hit, it stays at camTarget.
        if (outwardHit && !Physics.Raycast(this.inwardCamRay, rayLength, this.camCollisionLayers, QueryTriggerInteraction.UseGlobal))
        {
            // Placed at the hit point, then moved collisionOffset along its own forward.
            this.cam.position = raycastHit.point + this.cam.forward * this.collisionOffset;
        }
        else
        {
            // Otherwise it snaps back to camTarget each frame with no smoothing.
            this.cam.position = this.camTarget.position;
        }
    }

    // Token: 0x0600019C RID: 412 RVA: 0x0000B096 File Offset: 0x00009296
    public void RecenterCamera()
    {
        // Turns to face the player's yaw + 180 and moves the pivot onto the player over
        // camCenterSpeed seconds. Update detects these tweens to pause manual rotation.
        base.transform.DORotate(this.player.eulerAngles + new Vector3(0f, 180f, 0f), this.camCenterSpeed, RotateMode.Fast);
        base.transform.DOMove(this.player.position, this.camCenterSpeed, false);
        this.gm.audioManager.PlayLocal(this.recenterClip, this.volume, this.pitch);
    }

    // Token: 0x0600019D RID: 413 RVA: 0x0000B0D9 File Offset: 0x000092D9
    public void RecenterCameraQuiet()
    {
        // Same as RecenterCamera, without sound and at half the duration.
        base.transform.DORotate(this.player.eulerAngles + new Vector3(0f, 180f, 0f), this.camCenterSpeed * 0.5f, RotateMode.Fast);
        base.transform.DOMove(this.player.position, this.camCenterSpeed * 0.5f, false);
    }

    // Token: 0x040001D7 RID: 471
    public Transform player;

    // Token: 0x040001D8 RID: 472
    public Transform camTarget;

    // Token: 0x040001D9 RID: 473
    public Transform cam;

    // Token: 0x040001DA RID: 474
    public FPSController fpsController;

    // Token: 0x040001DB RID: 475
    public LayerMask camCollisionLayers;

    // Token: 0x040001DC RID: 476
    public Vector2 currentAngles;

    // Token: 0x040001DD RID: 477
    public Vector2 clampAngles;

    // Token: 0x040001DE RID: 478
    public float collisionOffset;

    // Token: 0x040001DF RID: 479
    public float currentDistance;

    // Token: 0x040001E0 RID: 480
    public float maxCamDistance;

    // Token: 0x040001E1 RID: 481
    public float minAutoRotDistance;

    // Token: 0x040001E2 RID: 482
    public float followSpeed;

    // Token: 0x040001E3 RID: 483
    public float camRotSpeed;

    // Token: 0x040001E4 RID: 484
    public float camCenterSpeed;

    // Token: 0x040001E5 RID: 485
    public float autoRotateSpeed = 1f;

    // Token: 0x040001E6 RID: 486
    [Header("Audio")]
    public AudioClip recenterClip;

    // Token: 0x040001E7 RID: 487
    public float volume = 0.5f;

    // Token: 0x040001E8 RID: 488
    public float pitch = 1f;

    // Token: 0x040001E9 RID: 489
    private bool rotatingCam;

    // Token: 0x040001EA RID: 490
    private Vector3 camDir;

    // Token: 0x040001EB RID: 491
    private Ray outwardCamRay;

    // Token: 0x040001EC RID: 492
    private Ray inwardCamRay;

    // Token: 0x040001ED RID: 493
    private GameManager gm;
}
