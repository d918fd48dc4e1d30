using Cinemachine;
using EvnoTra;
using UnityEngine;

// Token: 0x02000051 RID: 81
public class CameraControllerScript : MonoBehaviour
{
    // Token: 0x0600017E RID: 382 RVA: 0x0000A2D0 File Offset: 0x000084D0
    private void Start()
    {
    }

    // Token: 0x0600017F RID: 383 RVA: 0x0000A2D4 File Offset: 0x000084D4
    private void Update()
    {
        // An exact zero test: any movement at all gives moveCam priority 10 so Cinemachine prefers
        // it, and at rest it drops to 0.
        if (RushController.current.movement.magnitude == 0f)
        {
            this.moveCam.Priority = 0;
        }
        else
        {
            this.moveCam.Priority = 10;
        }
    }

    // Token: 0x040000D2 RID: 210
    public CinemachineVirtualCamera moveCam;

    // Token: 0x040000D3 RID: 211
    public CinemachineVirtualCamera transitionCam;
}
