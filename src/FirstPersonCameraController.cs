using InControl;
using UnityEngine;

// Token: 0x02000055 RID: 85
public class FirstPersonCameraController : MonoBehaviour
{
    // Token: 0x0600018E RID: 398 RVA: 0x0000A530 File Offset: 0x00008730
    private void Start()
    {
        this.gm = GameManager.Instance;
    }

    // Token: 0x0600018F RID: 399 RVA: 0x0000A53E File Offset: 0x0000873E
    private void OnEnable()
    {
        // Seeding from the look pose on every enable keeps the view direction when switching into
        // first person. Pitch is read as -180..180, so a slight upward look stays within the clamp.
        this.currentAngleX = Mathf.DeltaAngle(0f, this.firstPersonLookPos.eulerAngles.x);
        this.currentAngleY = this.firstPersonLookPos.eulerAngles.y;
    }

    // Token: 0x06000190 RID: 400 RVA: 0x0000A574 File Offset: 0x00008774
    private void Update()
    {
        // Stick input is scaled by 100 × deltaTime (2 at a 0.02 s frame) and added to the mouse
        // delta before sensitivity is applied.
        float pitchInput = (this.gm.characterActions.MoveY2.Value * 100f * Time.deltaTime + this.gm.characterActions.MouseY) * this.gm.lookSensitivity;
        float yawInput = (this.gm.characterActions.MoveX2.Value * 100f * Time.deltaTime + this.gm.characterActions.MouseX) * this.gm.lookSensitivity;
        // Pitch is subtracted so that upward input looks up. Pitch is clamped to ±angleClamp; yaw
        // is unbounded.
        this.currentAngleX -= pitchInput;
        this.currentAngleY += yawInput;
        this.currentAngleX = Mathf.Clamp(this.currentAngleX, -this.angleClamp, this.angleClamp);
        base.transform.eulerAngles = new Vector3(this.currentAngleX, this.currentAngleY, 0f);
    }

    // Token: 0x040001C6 RID: 454
    public Transform firstPersonLookPos;

    // Token: 0x040001C7 RID: 455
    public float angleClamp;

    // Token: 0x040001C8 RID: 456
    private float currentAngleX;

    // Token: 0x040001C9 RID: 457
    private float currentAngleY;

    // Token: 0x040001CA RID: 458
    private GameManager gm;
}
