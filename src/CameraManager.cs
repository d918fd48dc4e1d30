using System;
using Cinemachine;
using TheFirstPerson;
using UnityEngine;

// Token: 0x02000052 RID: 82
public class CameraManager : MonoBehaviour
{
    // Token: 0x06000181 RID: 385 RVA: 0x0000A31A File Offset: 0x0000851A
    private void Start()
    {
        this.gliderMixCam = this.gliderCam.GetComponent<CinemachineMixingCamera>();
    }

    // Token: 0x06000182 RID: 386 RVA: 0x0000A330 File Offset: 0x00008530
    public void LockInputDirection()
    {
        // Freezes the movement reference. A new object copies the current camera pose and replaces
        // controller.cam, so input direction holds while the real camera moves.
        this.tempCam = new GameObject("TempCam");
        this.prevCam = this.controller.cam;
        this.tempCam.transform.SetPositionAndRotation(this.prevCam.position, this.prevCam.rotation);
        this.controller.cam = this.tempCam.transform;
        this.inputLocked = true;
    }

    // Token: 0x06000183 RID: 387 RVA: 0x0000A39F File Offset: 0x0000859F
    public void UnlockInputDirection()
    {
        // Restores the saved camera and destroys the temporary one. inputLocked is cleared by
        // Update, not here.
        this.controller.cam = this.prevCam;
        UnityEngine.Object.Destroy(this.tempCam);
    }

    // Token: 0x06000184 RID: 388 RVA: 0x0000A3BC File Offset: 0x000085BC
    private void Update()
    {
        // Unlocks only once both axes read exactly zero, so held input keeps the old direction
        // until released.
        if (this.inputLocked && Input.GetAxis("Horizontal") == 0f && Input.GetAxis("Vertical") == 0f)
        {
            this.UnlockInputDirection();
            this.inputLocked = false;
        }
    }

    // Token: 0x04000178 RID: 376
    public FPSController controller;

    // Token: 0x04000179 RID: 377
    public GameObject gliderCam;

    // Token: 0x0400017A RID: 378
    private GameObject tempCam;

    // Token: 0x0400017B RID: 379
    private Transform prevCam;

    // Token: 0x0400017C RID: 380
    [SerializeField]
    private bool inputLocked;

    // Token: 0x0400017D RID: 381
    private CinemachineMixingCamera gliderMixCam;
}
