using UnityEngine;

// Token: 0x02000054 RID: 84
public class CameraSetPos : MonoBehaviour
{
    // Token: 0x0600018B RID: 395 RVA: 0x0000A508 File Offset: 0x00008708
    public void SetPos()
    {
        // Copies position only; rotation is left unchanged.
        base.transform.position = this.target.position;
    }

    // Token: 0x040001C5 RID: 453
    public Transform target;
}
