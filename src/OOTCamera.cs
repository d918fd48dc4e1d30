/*
 * Keeps a rigidbody camera rig near the player each physics step, chasing at two speeds once it
 * drifts past distance, snapping behind the player when far off, and orbiting on right-stick
 * input. Update only latches an AimCamera press into z. FixedUpdate then glides the rig behind the
 * player and clears z on arrival. rotatingCam stays set while the stick is held and blocks both
 * the chase and a new aim press.
 */
using InControl;
using UnityEngine;

// Token: 0x02000056 RID: 86
public class OOTCamera : MonoBehaviour
{
    // Token: 0x06000192 RID: 402 RVA: 0x0000A6C1 File Offset: 0x000088C1
    private void Start()
    {
        this.cam = Camera.main;
        this.gm = GameManager.Instance;
        this.rb = base.GetComponent<Rigidbody>();
    }

    // Token: 0x06000193 RID: 403 RVA: 0x0000A6E9 File Offset: 0x000088E9
    private void Update()
    {
        // A press is ignored while a glide is already under way or while the stick is orbiting the
        // rig.
        if (!this.z && !this.rotatingCam && this.gm.characterActions.AimCamera.WasPressed)
        {
            this.z = true;
        }
    }

    // Token: 0x06000194 RID: 404 RVA: 0x0000A720 File Offset: 0x00008920
    private void FixedUpdate()
    {
        base.transform.rotation = this.cam.transform.rotation;
        Vector3 cameraPosition = base.transform.position;
        Vector3 playerPosition = this.player.transform.position;
        float playerDistance = Vector3.Distance(playerPosition, cameraPosition);
        // The point lies distance back along the player's forward x and z. Its height is player y
        // minus forward y plus yOffset, so the y part is not scaled by distance.
        Vector3 behindPoint = playerPosition - new Vector3(this.player.transform.forward.x * this.distance, this.player.transform.forward.y - this.yOffset, this.player.transform.forward.z * this.distance);
        if (this.z)
        {
            // In FixedUpdate deltaTime is the fixed step, so at 0.02 s the rig covers 4 units per
            // step. MoveTowards lands exactly on the target, which lets the equality below end the
            // glide.
            cameraPosition = Vector3.MoveTowards(cameraPosition, behindPoint, 200f * Time.deltaTime);
            Debug.Log("Camera Z Press");
            if (cameraPosition == behindPoint)
            {
                this.z = false;
            }
        }
        else
        {
            if (!this.rotatingCam)
            {
                if (playerDistance < this.distance)
                {
                    cameraPosition = base.transform.position;
                }
                else
                {
                    // With distance 4, a player 5 away is chased at speed and one 7 away at three
                    // times speed. Beyond 12 the snap below overrides both.
                    if (playerDistance > this.distance * 1.5)
                    {
                        cameraPosition = Vector3.MoveTowards(cameraPosition, new Vector3(playerPosition.x, playerPosition.y + this.yOffset, playerPosition.z), this.speed * 3f * Time.deltaTime);
                    }
                    else
                    {
                        if (playerDistance < this.distance * 1.5 && playerDistance > this.distance)
                        {
                            cameraPosition = Vector3.MoveTowards(cameraPosition, new Vector3(playerPosition.x, playerPosition.y + this.yOffset, playerPosition.z), this.speed * Time.deltaTime);
                        }
                    }
                }
                if (playerDistance > this.distance * 3f)
                {
                    cameraPosition = behindPoint;
                }
            }
        }
        base.transform.position = cameraPosition;
        this.currentDistance = playerDistance;
        if (!this.z)
        {
            if (this.gm.characterActions.MoveX2 || this.gm.characterActions.MoveY2)
            {
                // The rig orbits only within 1.25 × distance. Farther out, the stick still pulls
                // the rig back onto the distance sphere.
                if (playerDistance <= this.distance * 1.25f)
                {
                    base.transform.RotateAround(playerPosition, Vector3.up, this.gm.characterActions.MoveX2 * this.lookSpeed * 100f * Time.fixedDeltaTime);
                    base.transform.RotateAround(playerPosition, base.transform.right, -this.gm.characterActions.MoveY2 * this.lookSpeed * 100f * Time.fixedDeltaTime);
                }
                this.rotatingCam = true;
                Vector3 orbitOffset = base.transform.position - playerPosition;
                // This puts the rig exactly distance from the player along the orbit direction.
                // The early return skips clearing rotatingCam.
                this.rb.MovePosition(playerPosition + orbitOffset.normalized * this.distance);
                return;
            }
        }
        // rotatingCam is cleared only once both stick axes are idle, and only then can the chase
        // and aim resume.
        if (!this.gm.characterActions.MoveX2 && !this.gm.characterActions.MoveY2)
        {
            this.rotatingCam = false;
        }
    }

    // Token: 0x040001CB RID: 459
    public GameObject player;

    // Token: 0x040001CC RID: 460
    public float distance;

    // Token: 0x040001CD RID: 461
    public float speed;

    // Token: 0x040001CE RID: 462
    public float yOffset;

    // Token: 0x040001CF RID: 463
    public Camera cam;

    // Token: 0x040001D0 RID: 464
    private GameManager gm;

    // Token: 0x040001D1 RID: 465
    private Rigidbody rb;

    // Token: 0x040001D2 RID: 466
    private float cameraVertAngle;

    // Token: 0x040001D3 RID: 467
    public float lookSpeed = 1f;

    // Token: 0x040001D4 RID: 468
    private bool z;

    // Token: 0x040001D5 RID: 469
    private bool rotatingCam;

    // Token: 0x040001D6 RID: 470
    [Header("Debug")]
    public float currentDistance;
}
